namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// The possible modi for drawing in images.
	/// </summary>
	public enum ImageDrawMode
	{
		/// <summary>
		/// How images are drawn.
		/// </summary>
		Normal,
		Tile,
		Stretch
	}
}
