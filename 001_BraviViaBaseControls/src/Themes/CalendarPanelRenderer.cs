/*
 * Calendar panel renderer registered under ICalendarPanelRenderer; draws as a plain ImageRenderer.
 */
using System.Windows.Forms;

namespace BraviVia.BaseControls.Themes 
{	
	[ThemeType(typeof(ICalendarPanelRenderer))]
	public class CalendarPanelRenderer : ImageRenderer, ICalendarPanelRenderer
	{
	}
}
