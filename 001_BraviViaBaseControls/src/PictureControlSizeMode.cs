namespace BraviVia.BaseControls
{
	/// <summary>
	/// The possible SizeModes for the PictureControl.
	/// </summary>
	public enum PictureControlSizeMode
	{
		/// <summary>
		/// Display modes for the picture.
		/// </summary>
		NormalSize,
		Fill,
		FillWithRatio
	};
}
