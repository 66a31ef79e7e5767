namespace BraviVia.BaseControls
{
	/// <summary>
	/// The possible cornermode for the left bottom corner of the ScrollContainer.
	/// </summary>
	public enum ScrollContainerCornermode
	{
		/// <summary>
		/// How the corner between the scroll bars is filled.
		/// </summary>
		NoFill,
		FillWithVScrollBar,
		FillWithHScrollBar
	};
}
