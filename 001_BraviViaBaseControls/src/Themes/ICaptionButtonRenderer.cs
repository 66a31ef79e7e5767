namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Renderer for the buttons of a caption panel.
	/// </summary>
	public interface ICaptionButtonRenderer : IButtonRenderer
	{
	}
}
