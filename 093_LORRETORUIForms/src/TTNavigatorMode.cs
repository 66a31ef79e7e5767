namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Teletext page modes.
	/// </summary>
	public enum TTNavigatorMode
	{
		/// <summary>
		/// Whether a teletext page table is available for navigation.
		/// </summary>
		WithTOP,
		WithoutTOP,
	}
}
