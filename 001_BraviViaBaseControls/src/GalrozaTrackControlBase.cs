/*
 * Handles input for a value control with a draggable thumb. Mouse presses are hit-tested against
 * the rectangles a subclass writes into m_ElementData. A press becomes a small or large step,
 * repeated by a timer while held, or a thumb drag scaled through GetMouseDiff. Keyboard and wheel
 * input map to the same steps. Every change goes through SetValue, which clips the value and
 * raises Scroll, and mouse-up and key-up close a gesture with EndScroll. The hover and pressed
 * flags are added to State for renderers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using BraviVia.BaseControls.Themes;

namespace BraviVia.BaseControls
{
  public abstract class GalrozaTrackControlBase : GalrozaControlWithValue
  {
    [Category("Behavior")]
    [Description("The change in the position of the thumb when user clicks in the scroll bar area or uses PgUp/PgDn.")]
    public int LargeChange
    {
      // The value is capped at the range size: with range 0..100, a stored 500 reads as 101.
      get { return Math.Min(m_LargeChange, Maximum - Minimum + 1); }
      set
      {
        if (m_LargeChange != value)
        {
          m_LargeChange = value;
          Refresh();
        }
      }
    }

    [Category("Behavior")]
    [Description("The change in the position of the thumb when user clicks one of the arrows or uses an arrow key.")]
    public int SmallChange
    {
      // The value never exceeds LargeChange: SmallChange 20 with LargeChange 10 reads as 10.
      get { return Math.Min(LargeChange, m_SmallChange); }
      set
      {
        if (m_SmallChange != value)
        {
          m_SmallChange = value;
          Refresh();
        }
      }
    }

    protected abstract int GetMouseDiff(Point pt);

    [DefaultValue(false)]
    [Category("Behavior")]
    [Description("Indicates if mouse wheel messages are propatated to the parent control or if this control handles the message itself.")]
    public bool PropagateMouseWheel
    {
      get { return m_bPropagateMouseWheel; }
      set
      {
        m_bPropagateMouseWheel = value;
      }
    }
    bool m_bPropagateMouseWheel = false;

    [DefaultValue(false)]
    [Category("Behavior")]
    [Description("Inverts the mouse wheel's scroll direction.")]
    public bool InvertMouseWheel
    {
      // The factor is -1 by default or 1 when inverted, and OnMouseWheel multiplies it into the
      // wheel delta to flip the step direction.
      get { return m_nMouseWheelFactor == 1; }
      set
      {
        m_nMouseWheelFactor = value ? 1 : -1;
      }
    }
    private int m_nMouseWheelFactor = -1;

    private const int WM_MOUSEWHEEL = 0x020A;

    bool m_bKeyPressed = false;
    bool m_bMouseOver = false;
    bool m_bMouseDown = false;
    ActiveTrackElement m_ActiveElement      = ActiveTrackElement.None;
    /// <summary>
    /// Point.Empty means no drag is in progress; OnMouseMove tracks the thumb only while this
    /// differs from it.
    /// </summary>
    Point              m_ptDragStart        = Point.Empty;

    ScrollEventHandler m_ScrollHandler;

    public event ScrollEventHandler Scroll
    {
      // Synchronized accessors lock the instance while combining or removing delegates, so
      // concurrent subscribe and unsubscribe calls do not overwrite each other.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { m_ScrollHandler = (ScrollEventHandler)Delegate.Combine(m_ScrollHandler, value); }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { m_ScrollHandler = (ScrollEventHandler)Delegate.Remove(m_ScrollHandler, value); }
    }

    /// <summary>
    /// Timer intervals in milliseconds: the first repeat comes after 200, and later repeats come
    /// every 20.
    /// </summary>
    private int m_Delay = 200;
    private int m_RepeatRate = 20;

    private int m_LargeChange;
    private int m_SmallChange;

    private int m_valDragStart;

    private Timer m_timer;
    private EventHandler m_TickHandler;

    protected GalrozaTrackControlBase(int nMin, int nMax, int nVal, int nSmallChange, int nLargeChange):
      base(nMin, nMax, nVal)
    {
      m_SmallChange = nSmallChange;
      m_LargeChange = nLargeChange;

      // The tick handler is created once and attached to each timer that StartTimer creates.
      m_TickHandler = new EventHandler(OnTimer);
    }

    protected ActiveTrackElement ActiveElement
    {
      get { return m_ActiveElement; }
    }

    protected Brush BackgroundBrush
    {
      get
      {
        if (m_BackgroundBrush == null)
        {
          // The brush is created on first use and reused on later paints by the fallback painter.
          m_BackgroundBrush = new System.Drawing.Drawing2D.HatchBrush(
            System.Drawing.Drawing2D.HatchStyle.Percent50, Color.White, SystemColors.Control);
        }
        return m_BackgroundBrush;
      }
    }
    private Brush m_BackgroundBrush;

    public override ControlState State
    {
      get
      {
        ControlState state = base.State;
        if (m_bMouseDown)
          state |= ControlState.Down;
        if (m_bMouseOver)
          state |= ControlState.MouseOver;
        return state;
      }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      // This is set before hit testing, because GetActiveElement returns None unless m_bMouseDown
      // is true.
      m_bMouseDown=true;
      base.OnMouseDown (e);

      // The hit test uses m_ElementData from the last paint and the current cursor. The result is
      // kept so the timer and mouse-up know what was pressed.
      switch(m_ActiveElement = GetActiveElement())
      {
        case ActiveTrackElement.MinBar:
          AddValueRepeated(-LargeChange, ScrollEventType.LargeDecrement);
          break;

        case ActiveTrackElement.MaxBar:
          AddValueRepeated(LargeChange, ScrollEventType.LargeIncrement);
          break;

        case ActiveTrackElement.MaxArrow:
          AddValueRepeated(SmallChange, ScrollEventType.SmallIncrement);
          break;

        case ActiveTrackElement.MinArrow:
          AddValueRepeated(-SmallChange, ScrollEventType.SmallDecrement);
          break;

        case ActiveTrackElement.Thumb:
          // The screen position and starting value are saved; OnMouseMove measures movement from
          // this point.
          m_ptDragStart = Cursor.Position;
          m_valDragStart = Value;
          break;
      }

      this.Invalidate();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove (e);

      if(m_ptDragStart!=Point.Empty)
      {
        // The cursor offset is scaled from pixels to value units. Example: range 0..100, 60-pixel
        // range, start 45, cursor moved 12 px: 45+12*100/60 = 65.
        int nVal = (int)(m_valDragStart + (long)GetMouseDiff(m_ptDragStart) * (Maximum-Minimum) / m_ElementData.m_nRangeInPixels);
        SetValue(nVal, ScrollEventType.ThumbTrack);
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      m_bMouseDown=false;
      base.OnMouseUp (e);
      // The repeat timer is stopped and disposed before the closing events are raised.
      StopTimer();

      m_ptDragStart = Point.Empty;
      // A thumb drag reports ThumbPosition with the final value first; EndScroll follows on every
      // mouse-up, even when nothing was hit.
      if (m_ActiveElement == ActiveTrackElement.Thumb)
        OnScroll(new ScrollEventArgs(ScrollEventType.ThumbPosition, Value));
      m_ActiveElement = ActiveTrackElement.None;

      OnScroll(new ScrollEventArgs(ScrollEventType.EndScroll, Value));

      this.Refresh();
    }

    protected override void OnMouseEnter(EventArgs e)
    {
      base.OnMouseEnter (e);
      m_bMouseOver=true;
      this.Invalidate();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave (e);
      m_bMouseOver=false;
      this.Invalidate();
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
      base.OnMouseWheel (e);
      if (!m_bPropagateMouseWheel)
      {
        if (Control.ModifierKeys == Keys.None)
        {
          // Only the sign of Delta counts. Each wheel message moves MouseWheelScrollLines ×
          // SmallChange, e.g. 3 × 1 = 3, and with the default factor -1, rolling forward lowers
          // the value.
          int nDiff = Math.Sign(m_nMouseWheelFactor*e.Delta) * SystemInformation.MouseWheelScrollLines * SmallChange;
          AddValue(nDiff, ScrollEventType.SmallIncrement);
        }
      }
    }

    protected override bool IsInputKey(Keys keyData)
    {
      // Marking these keys as input keys stops them from moving focus, so OnKeyDown receives them.
      switch(keyData)
      {
        case Keys.Down:
        case Keys.Up:
        case Keys.Left:
        case Keys.Right:
        case Keys.Home:
        case Keys.End:
        case Keys.PageDown:
        case Keys.PageUp:
          return(true);
      }

      return base.IsInputKey (keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      // Marks a scroll key as pressed so OnKeyUp raises EndScroll; keys that are not handled clear
      // the flag again.
      m_bKeyPressed = true;
      switch(e.KeyData)
      {
        case Keys.Down:
        case Keys.Right:
          AddValue(SmallChange, ScrollEventType.SmallIncrement);
          break;

        case Keys.Up:
        case Keys.Left:
          AddValue(-SmallChange, ScrollEventType.SmallDecrement);
          break;

        case Keys.PageDown:
          AddValue(LargeChange, ScrollEventType.LargeIncrement);
          break;

        case Keys.PageUp:
          AddValue(-LargeChange, ScrollEventType.LargeDecrement);
          break;

        case Keys.Home:
          SetValue(0, ScrollEventType.First);
          break;

        case Keys.End:
          // End targets the same last reachable value as AllowedMaximumValue in the scroll bar:
          // Maximum-LargeChange+1.
          SetValue(Maximum-LargeChange+1, ScrollEventType.Last);
          break;
  
        default:
          base.OnKeyDown (e);
          m_bKeyPressed=false;
          break;
      }
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      if (m_bKeyPressed)
      {
        OnScroll(new ScrollEventArgs(ScrollEventType.EndScroll, Value));
        m_bKeyPressed=false;
      }

      base.OnKeyUp (e);
    }

    protected virtual void OnScroll(ScrollEventArgs sea)
    {
      if(m_ScrollHandler!=null)
        m_ScrollHandler(this, sea);
    }

    protected override void DefWndProc(ref Message m)
    {
      // With propagation off, unmodified wheel messages stop here and skip default processing,
      // which would pass them to the parent; OnMouseWheel has already handled them.
      if (!m_bPropagateMouseWheel && m.Msg == WM_MOUSEWHEEL && Control.ModifierKeys == Keys.None)
      {
        return ;
      }
      base.DefWndProc (ref m);
    }

    protected ActiveTrackElement GetActiveElement()
    {
      if (m_bMouseDown)
      {
        // Tests run in order and the first match wins, starting with the thumb.
        Point ptClient = this.PointToClient(Cursor.Position);
        if (m_ElementData.m_rcThumb.Contains(ptClient))
          return ActiveTrackElement.Thumb;

        if (m_ElementData.m_rcMaxArrow.Contains(ptClient))
          return ActiveTrackElement.MaxArrow;

        if (m_ElementData.m_rcMinArrow.Contains(ptClient))
          return ActiveTrackElement.MinArrow;

        if (m_ElementData.m_rcMinArea.Contains(ptClient))
          return ActiveTrackElement.MinBar;

        if (m_ElementData.m_rcMaxArea.Contains(ptClient))
          return ActiveTrackElement.MaxBar;
      }

      return ActiveTrackElement.None;
    }

    private void AddValueRepeated(int nDiff, ScrollEventType t)
    {
      AddValue(nDiff, t);
      // The first repeat waits m_Delay; OnTimer then shortens the interval to m_RepeatRate.
      StartTimer(m_Delay);
    }

    private void StartTimer(int nDelay)
    {
      if (m_timer == null)
      {
        m_timer = new Timer();
        m_timer.Tick+=m_TickHandler;
      }
      m_timer.Interval = nDelay;
      m_timer.Start();
    }
    private void StopTimer()
    {
      if (m_timer != null)
      {
        m_timer.Stop();
        // The timer is disposed, not kept, so StartTimer creates a fresh one on the next press.
        m_timer.Dispose();
        m_timer = null;
      }
    }

    private void AddValue(int nDiff, ScrollEventType t)
    {
      SetValue(Value + nDiff, t);
    }

    private void SetValue(int nValue, ScrollEventType t)
    {
      SetValueClip(nValue);

      this.OnScroll(new ScrollEventArgs(t, Value));
    }

    /// <summary>
    /// Page areas repeat only while the cursor stays over the same area, so paging stops once the
    /// thumb has moved under the cursor; arrows repeat until mouse-up.
    /// </summary>
    private void OnTimer(object sender, EventArgs e)
    {
      switch (m_ActiveElement)
      {
        case ActiveTrackElement.MinBar:
          if (this.GetActiveElement() == ActiveTrackElement.MinBar)
            AddValue(-LargeChange, ScrollEventType.LargeDecrement);
          else
            StopTimer();
          break;

        case ActiveTrackElement.MaxBar:
          if (this.GetActiveElement() == ActiveTrackElement.MaxBar)
            AddValue(LargeChange, ScrollEventType.LargeIncrement);
          else
            StopTimer();
          break;

        case ActiveTrackElement.MaxArrow:
          AddValue(SmallChange, ScrollEventType.SmallIncrement);
          break;

        case ActiveTrackElement.MinArrow:
          AddValue(-SmallChange, ScrollEventType.SmallDecrement);
          break;
      }

      // StopTimer may have set m_timer to null during this tick, so it is checked before the
      // interval is changed.
      if(m_timer!=null)
        m_timer.Interval = m_RepeatRate;
    }

    /// <summary>
    /// Subclasses fill in the arrow, area and thumb rectangles and the pixel range used for drag
    /// scaling.
    /// </summary>
    protected abstract void GetElementData(ref ElementData elem);

    /// <summary>
    /// The subclass fills this layout while painting, and hit testing and the drag math read it.
    /// </summary>
    protected ElementData m_ElementData;
  }
}
