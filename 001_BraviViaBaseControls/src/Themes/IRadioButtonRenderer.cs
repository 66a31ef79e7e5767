namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Renderer for radio buttons.
	/// </summary>
	public interface IRadioButtonRenderer : IButtonRenderer
	{
	}
}
