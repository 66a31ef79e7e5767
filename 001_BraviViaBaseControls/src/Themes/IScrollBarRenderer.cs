/*
 * Defines the shared scrollbar drawing call and the arrow placement options. The caller supplies
 * the rectangle of every part, so the renderer only paints.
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
	#region ScrollBarLayout
	/// <summary>
	/// Chooses where the arrow buttons are placed relative to the track.
	/// </summary>
	public enum ScrollBarLayout
	{
		Normal,
		ArrowsBeforeBar,
		ArrowsAfterBar,
	}
	#endregion

	#region IScrollBarRenderer
	/// <summary>
	/// Base interface for all scrollbar renderers
	/// </summary>
	public interface IScrollBarRenderer : IRenderer
	{
		/// <summary>
		/// ase gives the active track element, or None. layout gives the arrow placement that the
		/// rectangles passed in already reflect.
		/// </summary>
		void Draw( PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity, Rectangle rcBtnMin, Rectangle rcBtnMax, Rectangle rcAreaMin, Rectangle rcAreaMax, Rectangle rcThumb, ActiveTrackElement ase, ScrollBarLayout layout );
	}
	#endregion
} // namespace BraviVia.BaseControls.Themes
