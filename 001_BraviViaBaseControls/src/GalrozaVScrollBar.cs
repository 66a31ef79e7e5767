/*
 * Vertical form of the shared scroll bar base: it reports vertical orientation, measures mouse
 * travel along Y from the current cursor position, and builds a default renderer from bundled
 * bitmaps for the arrows, track, grip and thumb.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using BraviVia.BaseControls.Themes;

namespace BraviVia.BaseControls
{
public class GalrozaVScrollBar : GalrozaScrollBarBase
{
	public override System.Type RendererType
	{
		get { return typeof(BraviVia.BaseControls.Themes.IVScrollBarRenderer); }
	}

	protected override int GetMouseDiff(Point pt)
	{
		// Positive when the cursor has moved down from pt, since screen Y grows downward.
		return Cursor.Position.Y - pt.Y;
	}

	protected override Orientation Orientation
	{
		get { return Orientation.Vertical; }
	}

	protected override Size DefaultSize
	{
		get { return new Size(16, 80); }
	}

	protected override IRenderer OnCreateDefaultRenderer()
	{
		VScrollBarRenderer iRenderer = new VScrollBarRenderer();
		iRenderer.MinArrow.Image = ControlsHelper.LoadBitmap("scrollbarArrow.png");
		iRenderer.MaxArrow.Image = ControlsHelper.LoadBitmap("scrollbarArrowDown.png");
		System.Drawing.Image bgImage = ControlsHelper.LoadBitmap("scrollbar.png");
		iRenderer.Background.Image = bgImage;
		iRenderer.Grip.Image = ControlsHelper.LoadBitmap("ScrollBarGrip.png");
		iRenderer.Thumb.Image  = ControlsHelper.LoadBitmap("scrollbarKnob.png");
		// The track background is also used as the thumb image when disabled.
		iRenderer.Thumb.ImageDisabled = bgImage;
		iRenderer.Thumb.Margins = new Margins(0, 0, 15, 15);
		return iRenderer;
	}

}
} // BraviVia.BaseControls
