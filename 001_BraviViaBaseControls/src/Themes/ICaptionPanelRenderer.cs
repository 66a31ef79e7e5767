namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Renderer for the caption panel of an application form.
	/// </summary>
	public interface ICaptionPanelRenderer : IPanelRenderer
	{
	}
}
