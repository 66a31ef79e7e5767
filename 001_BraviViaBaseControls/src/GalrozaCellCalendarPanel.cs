/*
 * Hosts a grid of month calendars between StartTime and EndTime and merges their per-month
 * selections into one selection set for the panel. UpdateCalendars rebuilds one child calendar per
 * month and hooks its mouse, keyboard-movement and selection events back into this panel. Mouse
 * drags and arrow-key moves are turned into date ranges and written back to every child through
 * SelectedDates. m_nSuspendCount is shared by the selection paths, so the change events from the
 * children are swallowed while a change is in progress and SelectionChanged is raised once at the
 * end.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;

using System.Windows.Forms;

using BraviVia.BaseControls.Themes;
using System.Runtime.CompilerServices;
using DateTimeRange = BraviVia.Misc.Util.DateTimeRange;

namespace BraviVia.BaseControls {
  public class GalrozaCellCalendarPanel : GalrozaScrollContainer {

    private const int WM_LBUTTONUP = 0x0202;

    /// <summary>
    /// Backing delegate for SelectionChanged; the Synchronized accessors lock on this instance
    /// while handlers are added or removed.
    /// </summary>
    private EventHandler amSelectionChangedEvent;
    public event EventHandler SelectionChanged {
      [ MethodImpl ( MethodImplOptions.Synchronized ) ]
      add {
        amSelectionChangedEvent += value;
      }
      [ MethodImpl ( MethodImplOptions.Synchronized ) ]
      remove {
        amSelectionChangedEvent -= value;
      }
    }

    public override Type RendererType {
      get { return typeof ( ICalendarPanelRenderer ); }
    }

    public DateTime StartTime {
      get { return m_StartTime; }
      // Setting a new value rebuilds every child calendar.
      set {
        if ( m_StartTime != value ) {
          m_StartTime = value;
          UpdateCalendars ();
        }
      }
    }
    private DateTime m_StartTime = DateTime.MinValue;

    public DateTime EndTime {
      get { return m_EndTime; }
      set {
        if ( m_EndTime != value ) {
          m_EndTime = value;
          UpdateCalendars ();
        }
      }
    }
    private DateTime m_EndTime = DateTime.MaxValue;

    /// <summary> Gets the selected dates for all calendars </summary>
    public DateTimeRange[] SelectedDates {
      // Collects the non-empty ranges from each child calendar in Controls order, so a selection
      // that spans months comes back as one range per calendar that holds part of it.
      get {
        ArrayList selectedDates = new ArrayList ();
        foreach ( Control control in Controls ) {
          GalrozaCellCalendar calendar = control as GalrozaCellCalendar;
          if ( calendar != null ) {
            foreach ( DateTimeRange range in calendar.SelectedDates )
              if ( !range.IsEmpty )
                selectedDates.Add ( range );
          }
        }
        return (DateTimeRange[])selectedDates.ToArray ( typeof ( DateTimeRange ) );
      }
      // Each calendar receives the same array. Their own change events are suppressed while the
      // count is raised, and a single SelectionChanged follows. That event is still swallowed if a
      // caller has already raised the count.
      set {
        m_nSuspendCount++;
        foreach ( Control control in Controls ) {
          GalrozaCellCalendar calendar = control as GalrozaCellCalendar;
          if ( calendar != null )
            calendar.SelectedDates = value;
        }
        m_nSuspendCount--;
        OnSelectionChanged ( this, EventArgs.Empty );
      }
    }
    private int m_nSuspendCount = 0;
    /// <summary>
    /// True between a left press on a selectable date and the next mouse-up; OnMouseMove only
    /// extends a drag while this is set.
    /// </summary>
    private bool m_bMouseDown;
    /// <summary>
    /// Anchor date for drags, Shift-clicks and Shift-arrow moves.
    /// </summary>
    private DateTime m_DragStartTime;
    /// <summary>
    /// Last date the drag touched; it is reset to MinValue on press so that the first move always
    /// applies.
    /// </summary>
    private DateTime m_DragCurrentTime;

    [ DefaultValue ( typeof ( Size ), "204,140" ) ]
    public Size CalendarSize {
      get { return m_CalendarSize; }
      set {
        if ( m_CalendarSize == value )
          return;
        m_CalendarSize = value;
        UpdateCalendarLocations ();
        Invalidate ();
      }
    }
    private Size m_CalendarSize = new Size ( 204, 140 );

    [ DefaultValue ( 2 ) ]
    public int HorizontalSpacing {
      get { return m_nHorizontalSpacing; }
      set {
        if ( m_nHorizontalSpacing == value )
          return;
        m_nHorizontalSpacing = value;
        UpdateCalendarLocations ();
        Invalidate ();
      }
    }
    private int m_nHorizontalSpacing = 2;

    [ DefaultValue ( 2 ) ]
    public int VerticalSpacing {
      get { return m_nVerticalSpacing; }
      set {
        if ( m_nVerticalSpacing == value )
          return;
        m_nVerticalSpacing = value;
        UpdateCalendarLocations ();
        Invalidate ();
      }
    }
    private int m_nVerticalSpacing = 2;

    [ DefaultValue ( 0 ) ]
    public int CalendarsPerRow {
      get { return m_nCalendarsPerRow; }
      set {
        if ( m_nCalendarsPerRow == value )
          return;

        m_nCalendarsPerRow = value;
        // ScrollAreaSize is cleared here, as UpdateCalendars does, before the calendars are laid
        // out again.
        ScrollAreaSize = Size.Empty;
        UpdateCalendarLocations ();
      }
    }
    private int m_nCalendarsPerRow = 0;

    [ DefaultValue ( 0 ) ]
    public int CalendarsPerColumn {
      get { return m_nCalendarsPerColumn; }
      set {
        if ( m_nCalendarsPerColumn == value )
          return;

        m_nCalendarsPerColumn = value;
        ScrollAreaSize = Size.Empty;
        UpdateCalendarLocations ();
      }
    }
    private int m_nCalendarsPerColumn = 0;

    public override double Opacity {
      get { return base.Opacity; }
      set {
        base.Opacity = value;
        // Pushes the value to each child that implements IPcleControl; calendars built later take
        // Opacity when they are created.
        foreach ( Control control in Controls ) {
          IPcleControl galrozaControl = control as IPcleControl;
          if ( galrozaControl != null )
            galrozaControl.Opacity = value;
        }
      }
    }

    /// <summary>
    /// Writes both fields before a single rebuild, so the calendars are not rebuilt twice and never
    /// built for a half-updated range.
    /// </summary>
    public void SetTimes ( DateTime startTime, DateTime endTime ) {
      m_StartTime = startTime;
      m_EndTime = endTime;
      UpdateCalendars ();
    }

    public GalrozaCellCalendar GetCalendar ( DateTime month ) {
      // Calendars store the first day of their month, so the argument is reduced to that day
      // before it is compared. A date outside every shown month gives null.
      month = new DateTime ( month.Year, month.Month, 1 );
      for ( int i = Controls.Count - 1; i >= 0; i-- ) {
        GalrozaCellCalendar cal = Controls[ i ] as GalrozaCellCalendar;
        if ( cal != null && cal.Month == month )
          return cal;
      }
      return null;
    }

    protected override void OnPaint ( PaintEventArgs e ) {
      ICalendarPanelRenderer renderer = Renderer as ICalendarPanelRenderer;
      if ( renderer != null ) {
        renderer.Draw ( e, ClientRectangle, ControlsHelper.GetState ( this ), Opacity );
      } else {
        base.OnPaint ( e );
      }
    }

    protected override void OnScrollPositionChanged ( ScrollPositionChangedEventArgs e ) {
      base.OnScrollPositionChanged ( e );
      // Refresh repaints at once, so the renderer's background follows the scroll immediately.
      Refresh ();
    }

    protected override void OnMouseMove ( MouseEventArgs e ) {
      base.OnMouseMove ( e );
      if ( m_bMouseDown ) {
        GalrozaCellCalendar calendar = GetChildAtPoint ( new Point ( e.X, e.Y ) ) as GalrozaCellCalendar;
        if ( calendar != null ) {
          // hittest it
          GCellView.HitTestInfo info = calendar.HitTest ( calendar.PointToClient ( PointToScreen ( new Point ( e.X, e.Y ) ) ) );

          if ( info.IsDataCell ) {
            // only allow select of enabled and visible dates
            if ( !calendar.IsSelectableIndex ( info.Index ) )
              return;

            DateTime time = calendar.GetDateFromIndex ( info.Index );
            if ( time != m_DragCurrentTime ) {
              m_DragCurrentTime = time;
              // With Ctrl held, each new cell that is reached puts another anchor-to-current range
              // in front of the existing ones rather than replacing them.
              if ( ModifierKeys == Keys.Control ) // extend selection mode
                AddSelectedDates ( m_DragStartTime, time );
              else // replace selection mode
                SetSelectedDates ( m_DragStartTime, time );
            }
          }
        }
      }
    }

    protected override void OnMouseUp ( MouseEventArgs e ) {
      base.OnMouseUp ( e );
      m_bMouseDown = false;
    }

    protected override IRenderer OnCreateDefaultRenderer () {
      CalendarPanelRenderer renderer = new CalendarPanelRenderer ();
      renderer.Color = Color.Black;
      return renderer;
    }

    [ Conditional ( "DEBUG" ) ]
    public void TraceSelection () {
      DateTimeRange[] ranges = SelectedDates;
      foreach ( DateTimeRange range in ranges ) {
        for ( DateTime t = range.Start; t <= range.End; t = t.AddDays ( 1 ) ) {
        }
      }
    }

    /// <summary>
    /// The month loop starts on the first of StartTime's month and runs while that date is not
    /// after EndTime. For example, a range from 15 Jan to 10 Mar gives three calendars: Jan, Feb
    /// and Mar, because 1 Mar is not after 10 Mar.
    /// </summary>
    private void UpdateCalendars () {
      SuspendLayout ();
      ScrollAreaSize = Size.Empty;

      for ( int i = Controls.Count - 1; i >= 0; i-- ) {
        if ( Controls[ i ] is GalrozaCellCalendar )
          Controls.RemoveAt ( i );
      }

      // When either count is zero, max is zero and the number of calendars is not limited.
      int max = m_nCalendarsPerRow * m_nCalendarsPerColumn;
      int count = 0;
      for ( DateTime t = new DateTime ( StartTime.Year, StartTime.Month, 1 );
        t <= EndTime; t = t.AddMonths ( 1 ) ) {
        if ( max != 0 && count >= max )
          break; // max calendars exceeded

        GalrozaCellCalendar calendar = new GalrozaCellCalendar ();
        // Scroll bars and rubber-band selection are turned off on each child; the panel scrolls as
        // a whole and does the range selection itself.
        calendar.HScrollBarMode = ScrollBarMode.Never;
        calendar.VScrollBarMode = ScrollBarMode.Never;
        calendar.Month = t;
        calendar.DynamicCellWidth = true;
        calendar.Size = m_CalendarSize;
        calendar.Text = t.ToString ( "MMMM yyyy" );
        calendar.RubberBandMode = GalrozaGCellView.RubberBandModes.None;
        calendar.Opacity = Opacity;

        Controls.Add ( calendar );
        AddAutoScrollControl ( calendar );

        calendar.MouseDown += new MouseEventHandler ( CalendarOnMouseDown );
        calendar.MouseWheel += new MouseEventHandler ( ScrollManager.HandleMouseWheel );
        calendar.Selection.Changed += new EventHandler ( OnSelectionChanged );
        // LayoutGetNext sends keyboard movement to OnLayoutGetNext, so arrow keys can cross from
        // one month's calendar to the next.
        calendar.LayoutGetNext += new GalrozaCellCalendar.LayoutGetNextHandler ( OnLayoutGetNext );
        count++;
      }

      UpdateCalendarLocations ();
      ResumeLayout ();
    }

    private void UpdateCalendarLocations () {
      int index = 0;
      Point scroll = ScrollPosition;
      foreach ( Control control in Controls ) {
        if ( control is GalrozaCellCalendar ) {
          Point location = GetCalendarLocation ( index++ );
          // The current scroll position is added so the slots stay in step with the scrolled
          // content when the calendars are re-laid out.
          location.Offset ( scroll.X, scroll.Y );
          control.Location = location;
        }
      }
    }

    /// <summary>
    /// With CalendarsPerRow at 0, every calendar goes in one row. For example, with width 204 and
    /// spacing 2, n=2 is placed at (412,0). With 3 per row and a 204x140 size, n=4 falls in column
    /// 1 and row 1, which is (206,142).
    /// </summary>
    private Point GetCalendarLocation ( int n ) {
      int width = m_CalendarSize.Width + m_nHorizontalSpacing;
      if ( m_nCalendarsPerRow == 0 )
        return new Point ( n * width, 0 );

      int height = m_CalendarSize.Height + m_nVerticalSpacing;
      return new Point ( n % m_nCalendarsPerRow * width, n / m_nCalendarsPerRow * height );
    }

    private void CalendarOnMouseDown ( object sender, MouseEventArgs e ) {
      if ( e.Button != MouseButtons.Left )
        return;

      GalrozaCellCalendar calendar = sender as GalrozaCellCalendar;
      if ( calendar != null ) {
        // forward click to calendar, so it thinks it has focus
        Misc.Windows.Messages.SendMessage ( calendar.Handle, WM_LBUTTONUP, IntPtr.Zero, (IntPtr)( e.X | ( e.Y << 16 ) ) );

        // The change events raised by clearing and re-anchoring are held back while the count is
        // above zero. One SelectionChanged is raised after the count drops, so a click reports a
        // single change.
        m_nSuspendCount++;
        // Without Ctrl, the old selection is cleared. The setter's own event is swallowed here
        // because the count is already above zero.
        if ( ModifierKeys != Keys.Control )
          SelectedDates = null;

        int index = calendar.GetDateIndexFromPoint ( e.X, e.Y );
        if ( index >= 0 ) {
          m_bMouseDown = true;
          m_DragCurrentTime = DateTime.MinValue;
          Capture = true;
          // A plain click sets a new anchor. Shift+click keeps the old anchor and selects from it
          // to the clicked date.
          if ( ModifierKeys != Keys.Shift ) // anchor selection start
            m_DragStartTime = calendar.GetDateFromIndex ( index );
          else // adjust selection
            SetSelectedDates ( m_DragStartTime, calendar.GetDateFromIndex ( index ) );
        }
        m_nSuspendCount--;
        // With Ctrl held, nothing was cleared or set, so no event is raised on the press.
        if ( ModifierKeys != Keys.Control )
          OnSelectionChanged ( this, EventArgs.Empty );
      }
    }

    private void OnLayoutGetNext ( GalrozaCellCalendar sender, GCellView.Movement Move, int nOldIndex, ref int nNewIndex ) {
      // we only want to handle if the movement is from a valid index in a calendar
      if ( nOldIndex < 0 )
        return;

      // prevent calendar from moving
      nNewIndex = -1;

      // move our selection
      DateTime newTime = sender.GetDateFromIndex ( nOldIndex );
      switch ( Move ) {
        case GCellView.Movement.Left : newTime = newTime.AddDays ( -1 ); break;
        case GCellView.Movement.Right: newTime = newTime.AddDays ( 1 ); break;
        case GCellView.Movement.Up: newTime = newTime.AddDays ( -7 ); break;
        case GCellView.Movement.Down: newTime = newTime.AddDays ( 7 ); break;
        case GCellView.Movement.PageUp: newTime = newTime.AddMonths ( -1 ); break;
        case GCellView.Movement.PageDown: newTime = newTime.AddMonths ( 1 ); break;
        // First and Last are set to the extreme dates and then pulled back to StartTime or EndTime
        // by the clamps below.
        case GCellView.Movement.First: newTime = DateTime.MinValue; break;
        case GCellView.Movement.Last: newTime = DateTime.MaxValue; break;
        default:
          return; // not handled
      }
      // For example, Left from the first shown day would go to the day before it; the clamp keeps
      // it at StartTime.
      if ( newTime < StartTime )
        newTime = StartTime;
      if ( newTime > EndTime )
        newTime = EndTime;

      // Without Shift, the target becomes a one-day selection and the new anchor. For example,
      // Right from 31 Jan selects 1 Feb in the February calendar. With Shift, the range runs from
      // the kept anchor to the target.
      if ( ModifierKeys != Keys.Shift ) {
        // select day
        m_DragStartTime = newTime;
        SetSelectedDates ( m_DragStartTime, m_DragStartTime );
      } else {
        // adjust selection
        SetSelectedDates ( m_DragStartTime, newTime );
      }
      // The owning calendar is scrolled into view and focused, and its focus cell is moved to the
      // date when that date has an index.
      SetFocusToDate ( newTime );
    }

    private void SetFocusToDate ( DateTime date ) {
      GalrozaCellCalendar calendar = GetCalendarControl ( date );
      if ( calendar != null ) {
        ScrollControlIntoView ( calendar );
        calendar.Focus ();
        int index = calendar.GetIndexFromDate ( date );
        if ( index >= 0 )
          calendar.SetFocusIndex ( index );
      }
    }

    private GalrozaCellCalendar GetCalendarControl ( DateTime date ) {
      foreach ( Control control in Controls ) {
        GalrozaCellCalendar calendar = control as GalrozaCellCalendar;
        if ( calendar != null && calendar.Month == new DateTime ( date.Year, date.Month, 1 ) ) {
          return calendar;
        }
      }
      return null;
    }

    private void AddSelectedDates ( DateTime d1, DateTime d2 ) {
      // The new range goes first, followed by the ranges already selected; assigning the result
      // sends the whole list to every calendar.
      DateTimeRange[] newRanges = new DateTimeRange[ 1 + SelectedDates.Length ];
      newRanges[ 0 ] = new DateTimeRange ( d1, d2 );
      SelectedDates.CopyTo ( newRanges, 1 );
      SelectedDates = newRanges;
    }
    private void SetSelectedDates ( DateTime d1, DateTime d2 ) {
      DateTimeRange[] newRanges = new DateTimeRange[ 1 ];
      newRanges[ 0 ] = new DateTimeRange ( d1, d2 );
      SelectedDates = newRanges;
    }

    /// <summary>
    /// Raised only when no selection change is in progress; events from the children and from the
    /// SelectedDates setter share this path.
    /// </summary>
    private void OnSelectionChanged ( Object sender, EventArgs e ) {
      if ( m_nSuspendCount == 0 && amSelectionChangedEvent != null )
        amSelectionChangedEvent ( this, e );
    }
  }
}
