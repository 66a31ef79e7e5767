/*
 * Adds the horizontal sizes a scrollbar layout needs to the shared scrollbar renderer: the arrow
 * width and the smallest width the thumb may take.
 */
using System.Design;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel;

namespace BraviVia.BaseControls.Themes
{
	#region IHScrollBarRenderer
	/// <summary>
	/// Renderer for horizontal scrollbars.
	/// </summary>
	public interface IHScrollBarRenderer : IScrollBarRenderer, IRenderer
	{
		int ArrowWidth { get; }
		int MinimumThumbWidth { get; }
	}	
	#endregion
} // namespace BraviVia.BaseControls.Themes
