namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Renderer for horizontal track bars.
	/// </summary>
	public interface IHTrackBarRenderer : ITrackBarRenderer
	{
	}
}
