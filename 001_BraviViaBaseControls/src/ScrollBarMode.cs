namespace BraviVia.BaseControls
{
	/// <summary>
	/// The possible ScrollBarModes.
	/// </summary>
	public enum ScrollBarMode
	{
		/// <summary>
		/// When the scroll bar is shown.
		/// </summary>
		Always,
		Never,
		Automatic
	};
}
