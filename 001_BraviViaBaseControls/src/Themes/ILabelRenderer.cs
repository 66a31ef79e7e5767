/*
 * Declares a label renderer that draws text in a rectangle with a StringFormat supplied by the
 * caller, and keeps its own border margins.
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
	#region ILabelRenderer
	/// <summary>
	/// Renders a textual label.
	/// </summary>
	public interface ILabelRenderer : IRenderer
	{
		Margins MarginsBorder { get; set; }
		/// <summary>
		/// fmt is a System.Drawing StringFormat, so alignment, trimming and wrapping are chosen by
		/// the caller, not the renderer.
		/// </summary>
		void Draw( PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity, string text, StringFormat fmt );
	}
	#endregion
} // namespace BraviVia.BaseControls.Themes
