namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// Represents the possible relation between the positions of the Text and the image
	/// </summary>
	public enum TextImageRelation
	{
		/// <summary>
		/// Placement of text relative to image.
		/// </summary>
		Overlay,
		TextAboveImage,
		ImageAboveText,
		ImageBeforeText,
		TextBeforeImage
	}
}
