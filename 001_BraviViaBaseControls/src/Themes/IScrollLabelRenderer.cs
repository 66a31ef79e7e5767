/*
 * Declares a text renderer for labels that scroll or switch between several texts. It exposes the
 * switch and scroll intervals. UpdateContent returns, through an out parameter, the text for an
 * index in a list. UpdateValues rewrites a scroll position passed by reference and reports the
 * measured text width.
 */
using System;
using System.Collections;
using System.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel;

namespace BraviVia.BaseControls.Themes
{
	#region ScrollLabelScrollMode
	public enum ScrollLabelScrollMode
	{
		None,
		HScroll,
		HScrollLeftRight,
		HScrollAlways,
	}
	#endregion

	#region ScrollLabelDisplayMode
	/// <summary>
	/// Display modes are flags and can be combined; for example, TimedSwitch | Concatenate =
	/// 0x0003.
	/// </summary>
	[Flags]
	public enum ScrollLabelDisplayMode
	{
		Normal					= 0x0000,
		TimedSwitch				= 0x0001,
		Concatenate				= 0x0002,
		MultiLine				= 0x0004
	}
	#endregion

	#region IScrollLabelRenderer
	/// <summary>
	/// Summary description for IScrollLabelRenderer.
	/// </summary>
	public interface IScrollLabelRenderer : ITextRenderer, IRenderer
	{
		/// <summary>
		/// nTicks is passed to each draw call, so the caller supplies the time count.
		/// </summary>
		void Draw( PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity, string text, int nTicks );
		int SwitchInterval { get; }		
		int ScrollInterval { get; }
		void UpdateContent( Graphics gr, Rectangle rc, IList texts, int nIndex, out string text );
		/// <summary>
		/// nPos is passed by ref, so one call both reads and updates the position.
		/// </summary>
		void UpdateValues( Graphics gr, Rectangle rc, string text, ref int nPos, out int nTextWidth );
	}
	#endregion
} // namespace BraviVia.BaseControls.Themes
