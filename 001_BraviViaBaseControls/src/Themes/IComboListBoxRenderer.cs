namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Renderer for the drop-down list of a combo box.
	/// </summary>
	public interface IComboListBoxRenderer : IListBoxRenderer
	{
	}
}
