namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Renderer for check boxes.
	/// </summary>
	public interface ICheckBoxRenderer : IButtonRenderer
	{
	}
}
