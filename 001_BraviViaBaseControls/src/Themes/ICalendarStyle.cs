/*
 * Groups what a calendar style provides: image renderers for the backgrounds and the cell
 * selection, and text renderers for the header caption and the cells.
 */
using System.Design;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel;

namespace BraviVia.BaseControls.Themes
{
	#region ICalendarStyle
	/// <summary>
	/// Interface of calendar styles.
	/// </summary>
	public interface ICalendarStyle
	{
		IImageRenderer Background { get; }

		IImageRenderer HeaderBackground { get; }
		ITextRenderer HeaderCaption { get; }
		/// <summary>
		/// Weekday and weekend header text have separate renderers, so each can be styled on its
		/// own.
		/// </summary>
		ITextRenderer HeaderWeekdayText { get; }
		ITextRenderer HeaderWeekendText { get; }

		IImageRenderer CellSelection { get; }
		IImageRenderer CellBackground { get; }
		/// <summary>
		/// Marked cells have their own background and text renderer pair, next to the regular cell
		/// pair.
		/// </summary>
		IImageRenderer CellMarkedBackground { get; }
		ITextRenderer CellText { get; }
		ITextRenderer CellMarkedText { get; }
	}
	#endregion
} // namespace BraviVia.BaseControls.Themes
