namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Renderer for panels.
	/// </summary>
	public interface IPanelRenderer : IImageRenderer
	{
	}
}
