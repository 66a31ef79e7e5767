/*
 * Declares a renderer that draws a progress bar from its range and current value, with optional
 * text.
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
	/// Renderer for progress bars.
	/// </summary>
	public interface IProgressBarRenderer : IRenderer
	{
		/// <summary>
		/// min, max and val are passed unchanged; how val maps onto the bar is left to the
		/// implementation.
		/// </summary>
		void Draw( PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity, int min, int max, int val, string text );
	}
} // namespace BraviVia.BaseControls.Themes
