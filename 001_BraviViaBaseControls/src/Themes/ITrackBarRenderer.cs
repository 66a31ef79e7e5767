/*
 * Declares a track bar renderer. The caller lays out the bar and slider rectangles and passes the
 * orientation and tick settings.
 */
using System.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel;

namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Renderer for track bars.
	/// </summary>
	public interface ITrackBarRenderer : IRenderer
	{
		void Draw( PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity, Rectangle rcBar, Rectangle rcSlider, Orientation o, TickStyle tickStyle, int tickCount );
		/// <summary>
		/// Returns the slider size, which the caller can use when it computes rcSlider for Draw.
		/// </summary>
		Size GetSliderSize();
	}
}
