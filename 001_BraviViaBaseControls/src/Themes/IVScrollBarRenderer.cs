/*
 * The vertical counterpart of the horizontal scrollbar renderer. It gives the arrow height and the
 * minimum thumb height for layout.
 */
using System.Design;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel;

namespace BraviVia.BaseControls.Themes
{
	#region IVScrollBarRenderer
	/// <summary>
	/// Renderer for vertical scrollbars.
	/// </summary>
	public interface IVScrollBarRenderer : IScrollBarRenderer, IRenderer
	{
		int ArrowHeight { get; }
		int MinimumThumbHeight { get; }
	}
	#endregion
} // namespace BraviVia.BaseControls.Themes
