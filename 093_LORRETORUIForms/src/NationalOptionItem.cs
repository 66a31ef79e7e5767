using LORRETOR.Typedefs;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Class used in order to display national options
	/// in a user-friendly manner
	/// </summary>
	internal class NationalOptionItem
	{
    /// <summary>
    /// Pairs a national option with the text shown for it, so a list control can display the name
    /// and hand back the option.
    /// </summary>
    public NationalOptionItem(string displayName,
      NationalOption nationalOption)
	  {
      this.displayName = displayName;
      this.nationalOption = nationalOption;
	  }

    public NationalOption NationalOption
    {
      get{ return nationalOption; }
    }

    /// <summary>
    /// List controls call this for the item's caption, so the display name is what the viewer sees.
    /// </summary>
    public override string ToString()
    {
      return displayName;
    }

    private NationalOption nationalOption;
    private string displayName;
	}
}
