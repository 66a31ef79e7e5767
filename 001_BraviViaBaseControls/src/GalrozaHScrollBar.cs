/*
 * Makes the shared scroll bar horizontal. It reports horizontal orientation and a horizontal
 * renderer type, measures thumb drags along the screen X axis, and builds its default renderer
 * from bundled bitmaps.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BraviVia.BaseControls.Themes;
using System.Drawing.Printing;

namespace BraviVia.BaseControls
{
  /// <summary>
  /// A horizontal scroll bar.
  /// </summary>
  public class GalrozaHScrollBar : GalrozaScrollBarBase
  {
    protected override int GetMouseDiff(Point pt)
    {
      // Current cursor X minus the drag start X. It is positive when the mouse moves right, and
      // the base adds it, scaled, to the starting value.
      return Cursor.Position.X - pt.X;
    }

    protected override Orientation Orientation
    {
      get { return Orientation.Horizontal; }
    }

    public override Type RendererType
    {
      get { return typeof(IHScrollBarRenderer); }
    }

    protected override Size DefaultSize
    {
      get { return new Size(80, 16); }
    }
    
    protected override IRenderer OnCreateDefaultRenderer()
    {
      HScrollBarRenderer rend = new HScrollBarRenderer();
      rend.MinArrow.Image = ControlsHelper.LoadBitmap("HScrollBarLeftArrow.png");
      rend.MaxArrow.Image = ControlsHelper.LoadBitmap("HScrollBarRightArrow.png");
      Image background = ControlsHelper.LoadBitmap("HScrollBar.png");
      rend.Background.Image = background;
      rend.Grip.Image = ControlsHelper.LoadBitmap("HScrollBarGrip.png");
      rend.Thumb.Image = ControlsHelper.LoadBitmap("HScrollBarKnob.png");
      // A disabled thumb is drawn with the same image as the track background.
      rend.Thumb.ImageDisabled = background;
      rend.Thumb.Margins = new Margins(15,15,8,8);
      return rend;
    }
  }
}
