namespace LORRETOR.UI.Forms
{
  /// <summary>
  /// Custom Label class for visual designer.
  /// </summary>
  public class WinLabel : System.Windows.Forms.Label
  {
    /// <summary>
    /// Control ID of label.
    /// </summary>
    string controlID;

    /// <summary>
    /// Control ID of label.
    /// </summary>
    public string ControlID
    {
      // An identifier for matching this label to skin settings, held as given.
      get
      {
        return controlID;
      }
      set
      {
        controlID = value;
      }
    }

  }
}
