namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Renderer for vertical split containers.
	/// </summary>
	public interface IVSplitContainerRenderer : IImageRenderer
	{
	}
}
