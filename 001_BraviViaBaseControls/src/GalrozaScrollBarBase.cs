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
        this.ResetRenderer();
      }
    }
    bool m_bAutoSize = false;

    public AutoSizeHelper AutoSizeHelper
    {
      get
      {
        // A horizontal bar gets its height fixed by the renderer's size, a vertical bar its width.
        bool bWidth = Orientation == Orientation.Horizontal;
        return new AutoSizeHelper(Renderer.OriginalSize, !bWidth, bWidth);
      }
    }

    /// <summary>
    /// Defaults: range 0..100, value 0, small change 1, large change 10.
    /// </summary>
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

    /// <summary>
    /// Layout and AutoSize changes land here, so the size is applied again after the renderer is
    /// rebuilt.
    /// </summary>
    public override void ResetRenderer()
    {
      base.ResetRenderer ();

      if (m_bAutoSize)
        AutoSizeHelper.AdjustSize(this);
    }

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
        // Element rectangles are computed on every paint, and mouse hit-tests use what the last
        // paint left.
        this.GetElementData(ref m_ElementData);
      try
      {
        // A themed scroll bar renderer draws everything; without one the system scroll bar look is
        // used.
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
          Graphics g = e.Graphics;
          bool bEnabled = Enabled;
          ButtonState stEnabled = bEnabled ? ButtonState.Normal : ButtonState.Inactive;
          // Arrows with an empty rectangle are not drawn.
          if(m_ElementData.m_rcMinArrow.Width > 0 && m_ElementData.m_rcMinArrow.Height>0)
            ControlPaint.DrawScrollButton(g, m_ElementData.m_rcMinArrow, m_ElementData.m_btnMin, 
              ActiveElement==ActiveTrackElement.MinArrow ? ButtonState.Pushed : stEnabled);

          if(m_ElementData.m_rcMaxArrow.Width > 0 && m_ElementData.m_rcMaxArrow.Height>0)
            ControlPaint.DrawScrollButton(g, m_ElementData.m_rcMaxArrow, m_ElementData.m_btnMax, 
              ActiveElement==ActiveTrackElement.MaxArrow ? ButtonState.Pushed : stEnabled);

          e.Graphics.FillRectangle(BackgroundBrush, Rectangle.Union(
            m_ElementData.m_rcMinArea, m_ElementData.m_rcMaxArea));

          // The thumb is hidden when disabled or when it has no room.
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
      // With AutoSize on, the fixed side is corrected before any bounds are set.
      if (this.AutoSize)
        this.AutoSizeHelper.AdjustSize(ref width, ref height);

      base.SetBoundsCore (x, y, width, height, specified);
    }

    protected abstract Orientation Orientation
    {
      get;
    }
  }
}
