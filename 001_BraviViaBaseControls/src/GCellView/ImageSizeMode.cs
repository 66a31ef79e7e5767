namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// The possible SizeModes for image cells
	/// </summary>
	public enum ImageSizeMode
	{
		/// <summary>
		/// How an image is fitted into a cell.
		/// </summary>
		NormalSize,
		Fill,
		FillWithRatio
	};
}
