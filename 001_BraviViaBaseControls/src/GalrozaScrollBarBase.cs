/*
 * Holds scroll-bar logic for both orientations. GetElementData turns the client size, the
 * renderer's arrow and minimum-thumb sizes and the value range into rectangles for the arrows,
 * page areas and thumb. It stores them in m_ElementData, where the track base uses them for hit
 * testing. OnPaint refreshes that layout and then hands it to an IScrollBarRenderer, or draws with
 * ControlPaint when the renderer is not one. With AutoSize on, an AutoSizeHelper built from the
 * renderer's original size corrects the bounds on every SetBoundsCore call and after each renderer
 * reset.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using BraviVia.BaseControls.Themes;

namespace BraviVia.BaseControls
{
  /// <summary>
  /// This class should be the base of all other ScrollBar classes. It includes all common routines and renderer
  /// routines. Please use HScrollBar and VScrollBar instead.
  /// </summary>
  [Designer(typeof(GalrozaDesigner))]
  public abstract class GalrozaScrollBarBase : GalrozaTrackControlBase, IAutoSize
  {
    [DefaultValue(false)]
    public bool AutoSize
    {
      get { return m_bAutoSize; }
      set
      {
        m_bAutoSize = value;
        // ResetRenderer also applies the auto-size correction when the flag is now on.
        this.ResetRenderer();
      }
    }
    bool m_bAutoSize = false;

    public AutoSizeHelper AutoSizeHelper
    {
      get
      {
        bool bWidth = Orientation == Orientation.Horizontal;
        // A new helper is built on every read from the current renderer's OriginalSize; its two
        // flags are opposites chosen by orientation.
        return new AutoSizeHelper(Renderer.OriginalSize, !bWidth, bWidth);
      }
    }

    public GalrozaScrollBarBase()
      : base(0, 100, 0, 1, 10)
    {
    }

    [Category("Behavior")]
    [Description("Determines the location of the arrows.")]
    public ScrollBarLayout ScrollBarLayout
    {
      get { return m_Layout; }
      set
      {
        m_Layout = value;
        ResetRenderer();
      }
    }
    private ScrollBarLayout m_Layout = ScrollBarLayout.Normal;

    public override void ResetRenderer()
    {
      base.ResetRenderer ();

      // This runs after the base reset, so the helper reads the new renderer's OriginalSize.
      if (m_bAutoSize)
        AutoSizeHelper.AdjustSize(this);
    }

    /// <summary>
    /// With the defaults (Maximum 100, LargeChange 10), the highest reachable value is 100-10+1 =
    /// 91.
    /// </summary>
    protected override int AllowedMaximumValue
    {
      // the maximum value is stored like this:
      //
      // BEGIN -- thumbwidth -- END
      //              ^ = maximum value
      //
      // so the maximum value is always max-largechange+1
      //
      get { return Maximum-LargeChange+1; }
    }

    /// <summary>
    /// actually calls the renderer for drawing the scrollbar.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        // The layout is recomputed on every paint, so the rectangles used for hit testing match
        // the last painted size and value.
        this.GetElementData(ref m_ElementData);
      try
      {
        IScrollBarRenderer scrbar = Renderer as IScrollBarRenderer;
        if (scrbar != null)
        {
          scrbar.Draw(e, this.ClientRectangle, State, Opacity,
                m_ElementData.m_rcMinArrow, m_ElementData.m_rcMaxArrow, 
                m_ElementData.m_rcMinArea, m_ElementData.m_rcMaxArea, m_ElementData.m_rcThumb,
                this.ActiveElement, m_Layout);
        }
        else
        {
          // This fallback runs when the renderer is not an IScrollBarRenderer. It draws
          // system-style arrow buttons, a hatched track across both page areas and a plain button
          // for the thumb.
          Graphics g = e.Graphics;
          bool bEnabled = Enabled;
          ButtonState stEnabled = bEnabled ? ButtonState.Normal : ButtonState.Inactive;
          // Arrows with zero width or height are skipped; a bar only a few pixels long can clip
          // the arrow size to 0.
          if(m_ElementData.m_rcMinArrow.Width > 0 && m_ElementData.m_rcMinArrow.Height>0)
            ControlPaint.DrawScrollButton(g, m_ElementData.m_rcMinArrow, m_ElementData.m_btnMin, 
              ActiveElement==ActiveTrackElement.MinArrow ? ButtonState.Pushed : stEnabled);

          if(m_ElementData.m_rcMaxArrow.Width > 0 && m_ElementData.m_rcMaxArrow.Height>0)
            ControlPaint.DrawScrollButton(g, m_ElementData.m_rcMaxArrow, m_ElementData.m_btnMax, 
              ActiveElement==ActiveTrackElement.MaxArrow ? ButtonState.Pushed : stEnabled);

          e.Graphics.FillRectangle(BackgroundBrush, Rectangle.Union(
            m_ElementData.m_rcMinArea, m_ElementData.m_rcMaxArea));

          // GetElementData already sets the thumb length to 0 when the control is disabled or
          // nothing can scroll, so those cases draw no thumb.
          if(bEnabled && m_ElementData.m_rcThumb.Width > 0 && m_ElementData.m_rcThumb.Height>0)
            ControlPaint.DrawButton(g, m_ElementData.m_rcThumb, ButtonState.Normal);
        }
      }
      catch
      {}
    }

    /// <summary>
    /// Controls the size of the control
    /// </summary>
    protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
    {
      // The correction happens here, so every bounds change, including layout and designer moves,
      // is held to the renderer's size.
      if (this.AutoSize)
        this.AutoSizeHelper.AdjustSize(ref width, ref height);

      base.SetBoundsCore (x, y, width, height, specified);
    }

    protected abstract Orientation Orientation
    {
      get;
    }

    /// <summary>
    /// Lays out arrows, page areas and thumb along the bar from the renderer's arrow and minimum
    /// thumb sizes; the thumb length follows LargeChange over the whole range.
    /// </summary>
    protected override void GetElementData(ref ElementData elem)
    {
      // The length is measured along the bar and the thickness across it, so one calculation
      // serves both orientations.
      bool bHorz = Orientation == Orientation.Horizontal;
      Rectangle rc = ClientRectangle;
      int nLen = bHorz ? rc.Width : rc.Height;
      int nThick = bHorz ? rc.Height : rc.Width;
      int nArrow, nMinThumb;
      IHScrollBarRenderer hr = Renderer as IHScrollBarRenderer;
      IVScrollBarRenderer vr = Renderer as IVScrollBarRenderer;
      if (bHorz && hr != null) { nArrow = hr.ArrowWidth; nMinThumb = hr.MinimumThumbWidth; }
      else if (!bHorz && vr != null) { nArrow = vr.ArrowHeight; nMinThumb = vr.MinimumThumbHeight; }
      else { nArrow = bHorz ? SystemInformation.HorizontalScrollBarArrowWidth : SystemInformation.VerticalScrollBarArrowHeight; nMinThumb = 8; }
      // An arrow never takes more than half the length, so both arrows always fit; a 20-pixel bar
      // with 16-pixel arrows gets 10-pixel arrows and an empty track.
      nArrow = System.Math.Min(nArrow, nLen / 2);

      int nBarStart, nMinArrow, nMaxArrow;
      switch (m_Layout)
      {
        // ArrowsBeforeBar puts both arrows at the start with the track after them, ArrowsAfterBar
        // puts the track first and both arrows at the end, and the default puts one arrow at each
        // end.
        case ScrollBarLayout.ArrowsBeforeBar: nMinArrow = 0; nMaxArrow = nArrow; nBarStart = 2 * nArrow; break;
        case ScrollBarLayout.ArrowsAfterBar: nMinArrow = nLen - 2 * nArrow; nMaxArrow = nLen - nArrow; nBarStart = 0; break;
        default: nMinArrow = 0; nMaxArrow = nLen - nArrow; nBarStart = nArrow; break;
      }
      int nBar = System.Math.Max(0, nLen - 2 * nArrow);
      int nRange = Maximum - Minimum + 1;
      // The thumb length is the LargeChange share of the track, but no less than the minimum.
      // Example: length 100, arrows 16, min thumb 8, range 0..100: nBar=68, 68*10/101=6, raised to
      // 8.
      int nThumb = (nRange > 0) ? System.Math.Max(nMinThumb, (int)((long)nBar * LargeChange / nRange)) : nBar;
      // The thumb is capped at the track length, so a large minimum thumb cannot overflow a short
      // bar.
      nThumb = System.Math.Min(nThumb, nBar);
      int nPixels = nBar - nThumb;
      int nSteps = AllowedMaximumValue - Minimum;
      // Continuing the example: nPixels=60 and nSteps=91, so Value 45 puts the thumb at
      // 16+45*60/91 = 16+29 = 45. The long cast keeps the product from overflowing int.
      int nPos = nBarStart + ((nSteps > 0) ? (int)((long)(Value - Minimum) * nPixels / nSteps) : 0);
      // The thumb length drops to 0 when the control is disabled or LargeChange covers the whole
      // range; the page areas are still laid out around nPos.
      if (!Enabled || nSteps <= 0)
        nThumb = 0;

      // This is at least 1, so the drag scaling in OnMouseMove never divides by zero.
      elem.m_nRangeInPixels = System.Math.Max(1, nPixels);
      elem.m_rcMinArrow = Axis(bHorz, rc, nMinArrow, nArrow, nThick);
      elem.m_rcMaxArrow = Axis(bHorz, rc, nMaxArrow, nArrow, nThick);
      // The min area runs from the track start to the thumb and the max area from the thumb's end
      // to the track's end, so with the thumb they cover the whole track.
      elem.m_rcMinArea = Axis(bHorz, rc, nBarStart, nPos - nBarStart, nThick);
      elem.m_rcThumb = Axis(bHorz, rc, nPos, nThumb, nThick);
      elem.m_rcMaxArea = Axis(bHorz, rc, nPos + nThumb, nBarStart + nBar - nPos - nThumb, nThick);
      elem.m_btnMin = bHorz ? ScrollButton.Left : ScrollButton.Up;
      elem.m_btnMax = bHorz ? ScrollButton.Right : ScrollButton.Down;
    }

    /// <summary>
    /// Turns a start and length along the bar into a full-thickness rectangle, laid out
    /// horizontally or vertically.
    /// </summary>
    static Rectangle Axis(bool bHorz, Rectangle rc, int nStart, int nLen, int nThick)
    {
      return bHorz ? new Rectangle(rc.X + nStart, rc.Y, nLen, nThick) : new Rectangle(rc.X, rc.Y + nStart, nThick, nLen);
    }
  }
}
