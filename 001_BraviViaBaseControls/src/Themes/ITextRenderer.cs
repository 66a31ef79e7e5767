/*
 * Declares the basic text renderer: it draws text in a rectangle, switches multi-line mode on or
 * off, and measures text.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace BraviVia.BaseControls.Themes
{
	public interface ITextRenderer : IRenderer
	{
		void Draw( PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity, string text );
		bool MultiLine { get; set; }
		Size GetTextSize( Graphics gr, string text );
	}
}
