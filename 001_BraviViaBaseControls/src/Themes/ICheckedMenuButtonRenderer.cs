namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Renderer for checked menu buttons.
	/// </summary>
	public interface ICheckedMenuButtonRenderer : IButtonRenderer
	{
	}
}
