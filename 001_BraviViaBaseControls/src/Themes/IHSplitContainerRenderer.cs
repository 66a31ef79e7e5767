namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Renderer for horizontal split containers.
	/// </summary>
	public interface IHSplitContainerRenderer : IImageRenderer
	{
	}
}
