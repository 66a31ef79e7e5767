using System;
using System.Windows.Forms;

namespace LORRETOR.UI.Forms
{
  /// <summary>
  /// Custom ComboBox class for visual designer.
  /// </summary>
  public class WinComboBox : System.Windows.Forms.ComboBox
  {
    /// <summary>
    /// Control ID of combo box.
    /// </summary>
    string controlID;

    /// <summary>
    /// Control ID of combo box.
    /// </summary>
    public string ControlID
    {
      get
      {
        return controlID;
      }
      set
      {
        controlID = value;
      }
    }

    /// <summary>
    /// Selects specified index.
    /// </summary>
    /// <param name="anIndex">Index to select.</param>
    public void SelectIndex(int anIndex)
    {
      // Indexes outside the item range are ignored and the current selection stays.
      if (0 <= anIndex && anIndex < Items.Count)
      {
        SelectedIndex = anIndex;
      }
    }

    /// <summary>
    /// Gets selected index.
    /// </summary>
    /// <returns>Selected index or -1 if nothing selected.</returns>
    public int GetSelectedIndex()
    {
      // With no items, -1 is returned even if SelectedIndex holds something else.
      if (Items.Count > 0)
      {
        return SelectedIndex;
      }
      return -1;
    }
  }
}
