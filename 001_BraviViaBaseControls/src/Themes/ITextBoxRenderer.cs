/*
 * Declares a renderer that draws a text box's contents, using the same state and opacity
 * parameters as the other renderers.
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
	public interface ITextBoxRenderer : IRenderer
	{
		void Draw( PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity, string text );
	}
}
