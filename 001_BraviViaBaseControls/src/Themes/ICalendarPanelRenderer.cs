namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Renderer for calendar panels.
	/// </summary>
	public interface ICalendarPanelRenderer : IImageRenderer
	{
	}
}
