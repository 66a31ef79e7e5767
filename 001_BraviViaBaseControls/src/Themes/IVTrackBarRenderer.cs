namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Renderer for vertical track bars.
	/// </summary>
	public interface IVTrackBarRenderer : ITrackBarRenderer
	{
	}
}
