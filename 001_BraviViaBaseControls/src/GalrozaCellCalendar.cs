/*
 * Shows one month as a seven-column grid of day cells, built on the grouped cell view. The data
 * source is a list of ints: one 0 for each leading blank cell needed to line day 1 up under its
 * weekday, then the day numbers 1 to N. A cell index is therefore the day offset from the 1st plus
 * the blank count. Selection and Marks hold cell indexes, and helpers convert them to and from
 * dates. Setting Month shifts the marks, updates the header and rebuilds the list. Drawing uses a
 * calendar style taken from the global theme, which is reloaded when the theme changes.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;

using BraviVia.Misc.Util;
using BraviVia.BaseControls.Themes;
using BraviVia.BaseControls.GCellView;

namespace BraviVia.BaseControls
{
	public class GalrozaCellCalendar : GalrozaGroupCellView
	{
		/// <summary>
		/// The int list bound as DataSource: 0 for a blank leading cell, otherwise the day of the
		/// month.
		/// </summary>
		internal ArrayList m_Dates = new ArrayList();

		public GalrozaCellCalendar()
		{
			HeaderCell = new CalendarMonthHeaderCell(this);
			DataCell = new CalendarDayCell(this);

			FixedColumns = 7;
			DynamicCellWidth = true;
			DataCellDistance = new Size(0, 0);
			
			EnableGrouping = true;

			// Setting Month here builds the day list and DataSource through OnMonthChanged before
			// Marks is assigned.
			Month = DateTime.Now;
			Marks = new SelectionBase();
			Background = null;

			// The global theme holds this handler until Dispose removes it.
			Theme.GlobalInstance.ThemeChanged += new ThemeChangedHandler(OnThemeChanged);
		}

		#region public properties

		/// <summary>
		/// a collection of selected dates
		/// </summary>
		public DateTimeRange[] SelectedDates
		{
			get { return GetDateRanges(Selection); }
			set { SetDateRanges(Selection, value); }
		}

		/// <summary>
		/// The month we're currently viewing
		/// </summary>
		public DateTime Month
		{
			get { return m_Month; }
			set
			{
				DateTime OldMonth = m_Month;
				int nOldDummies = GetNumOfDummies();

				// Only year and month are kept; the stored value is always the 1st at midnight.
				m_Month = new DateTime(value.Year, value.Month, 1);

				// Marks are kept as cell indices, so move them to where their dates fall now.
				int nShift = (OldMonth - m_Month).Days + GetNumOfDummies() - nOldDummies;
				// Example: moving from February (28 days) to March makes (Feb 1 - Mar 1).Days =
				// -28, so an index that meant Mar 5 under February, 32 + old blanks, becomes 4 +
				// new blanks.
				ISelection MarkSel = Marks;
				if (MarkSel != null && nShift != 0) {
					// Starts and ends are copied out before Clear so the ranges survive it; empty
					// ranges are dropped.
					ArrayList Starts = new ArrayList();
					ArrayList Ends = new ArrayList();
					foreach (IRange r in MarkSel.Ranges) {
						if (!r.IsEmpty) { Starts.Add(r.Start); Ends.Add(r.End); }
					}
					MarkSel.Clear();
					for (int i = 0; i < Starts.Count; i++) {
						MarkSel.Add(new Range((int) Starts[i] + nShift, (int) Ends[i] + nShift)); }
				}

				// The header's DisplayDate setter also reloads the culture's weekday names.
				CalendarMonthHeaderCell MonthHeader = HeaderCell as CalendarMonthHeaderCell;
				if (MonthHeader != null) {
					MonthHeader.DisplayDate = m_Month; }

				// Runs last, after the marks have been shifted, and rebuilds the cell list for the
				// new month.
				OnMonthChanged();
			}
		}

		#endregion

		#region protected properties

		/// <summary>
		/// Resolved lazily from the theme on first use, so drawing code always gets a style.
		/// </summary>
		protected virtual ICalendarStyle CalendarStyle
		{
			get
			{
				if (m_CalendarStyle == null) {
					ResetRenderer(); }

				return m_CalendarStyle;
			}
			set { m_CalendarStyle = value; }
		}

		#endregion

		#region Overrides

		/// <summary>
		/// the calendar uses a CalendarStyle
		/// </summary>
		public override Type RendererType
		{
			get { return typeof(CalendarStyle); }
		}

		/// <summary>
		/// Blank leading cells hold 0, so only real days can be selected.
		/// </summary>
		public override bool IsSelectableIndex(int Index)
		{
			return Index >= 0 && Index < List.Count && (int) List[Index] != 0;
		}

		/// <summary>
		/// whether the day is marked or not
		/// </summary>
		public bool IsMarked(DateTime d)
		{
			// Marks store cell indexes; a date outside the current month maps to an index outside
			// the day cells.
			return Marks.Contains(GetIndexFromDate(d));
		}

		public void SetMark(DateTime d)
		{
			Marks.Add(GetIndexFromDate(d));
		}

		public void RemoveMark(DateTime d)
		{
			Marks.Remove(GetIndexFromDate(d));
		}

		/// <summary>
		/// get the date from the given cell index
		/// </summary>
		public DateTime GetDateFromIndex(int nIndex)
		{
			// Blank cells and indexes outside the list throw instead of returning a date.
			if (nIndex >= 0 && nIndex < List.Count){
				int Date = (int) List[nIndex];
				if (Date > 0){
					return new DateTime(m_Month.Year, m_Month.Month, Date); }
			}

			throw new ArgumentException("Invalid argument value", "nIndex");
		}

		/// <summary>
		/// get the date from the point
		/// </summary>
		public int GetDateIndexFromPoint(int x, int y)
		{
			HitTestInfo Info = HitTest(new Point(x, y));

			// Returns -1 for headers, empty space and blank cells.
			return Info.IsDataCell && IsSelectableIndex(Info.Index) ? Info.Index : -1;
		}

		/// <summary>
		/// get the cell index from a given date
		/// </summary>
		public int GetIndexFromDate(DateTime date)
		{
			// Example: with 2 blank cells, the 5th of the month is 4 days after the 1st and gives
			// index 6; out-of-month dates are not rejected and can give negative or too-large
			// indexes.
			return date.Subtract(m_Month).Days + GetNumOfDummies();
		}

		public override bool EnableGrouping
		{
			get { return base.EnableGrouping; }
			// Grouping cannot be turned off: any assigned value is replaced by true.
			set { base.EnableGrouping = true; }
		}

		/// <summary>
		/// reset to default calendar style
		/// </summary>
		public override void ResetRenderer()
		{
			// Looks up the style by renderer type and this control's theme item ID, falls back to
			// the shared default, then repaints.
			m_CalendarStyle = Theme.GlobalInstance.GetObject(RendererType, ThemeItemID) as CalendarStyle;

			if (m_CalendarStyle == null) {
				InitializeDefaultRenderer(); }

			Invalidate();
		}

		#endregion

		#region Event Handlers

		protected override void OnPaint(PaintEventArgs e)
		{
			// The calendar background is drawn first so that base.OnPaint draws the cells on top
			// of it.
			CalendarStyle.Background.Draw(e, ClientRectangle, ControlsHelper.GetState(this), Opacity);

			base.OnPaint(e);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			if (HeaderCell != null) {
				HeaderCell.Size = new Size(ClientSize.Width, HeaderCell.Size.Height);}

			if (DataCell != null) {
				// Each day cell is one seventh of the client width, e.g. 350 pixels gives 50-pixel
				// cells.
				DataCell.Size = new Size(ClientSize.Width / 7, DataCell.Size.Height); }
		}

		internal void SetFocusIndex(int nIndex)
		{
			SetFocusIndex(nIndex, false);
		}

		public delegate void LayoutGetNextHandler(GalrozaCellCalendar sender, Movement Move, int nOldIndex, ref int nNewIndex);

		protected override int OnLayoutGetNext(int Index, Movement Move)
		{
			// Handlers of LayoutGetNext may replace the index computed by the base through the ref
			// argument.
			int nNewIndex = base.OnLayoutGetNext(Index, Move);

			if (LayoutGetNext != null) {
				LayoutGetNext(this, Move, Index, ref nNewIndex); }

			return nNewIndex;
		}

		public event LayoutGetNextHandler LayoutGetNext;

		protected virtual void OnMonthChanged()
		{
			// The list is detached while it is rebuilt and attached again once complete, e.g. 2
			// blank cells plus 31 days gives 33 entries.
			DataSource = null;
			m_Dates.Clear();

			int nOffset = GetNumOfDummies(), k;

			for (k = 0; k < nOffset; k++){
				m_Dates.Add(0); }

			int nDaysInMonth = DateTime.DaysInMonth(m_Month.Year, m_Month.Month);

			for (k = 1; k <= nDaysInMonth; k++){
				m_Dates.Add(k); }

			DataSource = m_Dates;
		}
		#endregion

		#region private members

		/// <summary>
		/// Draws the month caption plus a row of weekday names at the bottom of the header, lined
		/// up with the day columns.
		/// </summary>
		private class CalendarMonthHeaderCell : GHeaderCell
		{
			private GalrozaCellCalendar m_Parent;
			private DateTime m_DisplayDate;
			private string[] m_DaysOfWeek = new string[7];
			private bool[] m_IsWeekend = new bool[7];

			public CalendarMonthHeaderCell(GalrozaCellCalendar parent)
			{
				m_Parent = parent;
				Size = new Size(250, 32);
				TextAlignment = ContentAlignment.TopCenter;
			}

			public DateTime DisplayDate
			{
				get { return m_DisplayDate; }
				set 
				{
					m_DisplayDate = value;
					Setup();
				}
			}

			protected override string GetDisplayText(int Index)
			{
				return m_DisplayDate.ToString("MMMM yyyy");
			}

			protected override void OnDrawBackground(PaintEventArgs e, int Index, DrawState DrawState, Rectangle rc)
			{
				ICalendarStyle CalendarStyle = m_Parent.CalendarStyle;
				double CellOpacity = m_Parent.Opacity;
				ControlState State = ControlsHelper.GetState(m_Parent);

				CalendarStyle.HeaderBackground.Draw(e, rc, State, CellOpacity);
				CalendarStyle.HeaderCaption.Draw(e, rc, State, CellOpacity, GetDisplayText(Index));

				Margins Margins = m_Parent.DataCellAreaMargins;
				// Uses the same margins as the data cell area, so each weekday name sits above its
				// day column.
				int Width = (rc.Width - Margins.Left - Margins.Right) / 7;
				// The row height is the height of one line of weekday text plus 2 pixels.
				int Height = CalendarStyle.HeaderWeekdayText.GetTextSize(e.Graphics, "X").Height + 2;

				Rectangle rcDayOfWeek = new Rectangle(0, rc.Bottom - Height, Width, Height);
					
				for (int i = 0; i < 7; i++){
					rcDayOfWeek.X = Margins.Left + Width * i;
					if (m_IsWeekend[i]){
						CalendarStyle.HeaderWeekendText.Draw(e, rcDayOfWeek, State, CellOpacity, m_DaysOfWeek[i]); 
					}else{
						CalendarStyle.HeaderWeekdayText.Draw(e, rcDayOfWeek, State, CellOpacity, m_DaysOfWeek[i]); 
					}
				}
			}

			protected override void OnDrawForeground(PaintEventArgs e, int Index, DrawState DrawState, Rectangle rc)
			{
			}

			/// <summary>
			/// Rotates the culture's abbreviated day names so that column 0 is the culture's first
			/// weekday; e.g. with Monday first, column 6 is (1+6)%7 = Sunday and is flagged as
			/// weekend.
			/// </summary>
			protected void Setup()
			{
				string[] ShortDayNames = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
				DayOfWeek FirstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;

				for (int i = 0; i < 7; i++){
					DayOfWeek d = (DayOfWeek) (((int)FirstDayOfWeek + i) % 7);
					m_DaysOfWeek[i] = ShortDayNames[(int)d];
					m_IsWeekend[i] = d == DayOfWeek.Saturday || d == DayOfWeek.Sunday;
				}
			}
		}

		/// <summary>
		/// Draws one day: a plain or marked background, a selection overlay, then the day number.
		/// </summary>
		private class CalendarDayCell : GCell
		{
			private GalrozaCellCalendar m_Parent;

			public CalendarDayCell(GalrozaCellCalendar parent)
			{
				m_Parent = parent;
				Size = new Size(20, 20);

				// Cell borders are made transparent so that the style's CellSelection alone shows
				// selection and focus.
				SelectionBorderColor = Color.Transparent;
				FocusBorderColor = Color.Transparent;
				InactiveSelectionBorderColor = Color.Transparent;
			}

			public override Size MinimumSize
			{
				get { return new Size(16, 16); }
			}

			protected override string GetDisplayText(int Index)
			{
				int Date = (int) List[Index];
				return Date != 0 ? Date.ToString() : null;
			}

			protected override void OnDrawBackground(PaintEventArgs e, int iDay, DrawState drawState, Rectangle rc)
			{
				ICalendarStyle CalendarStyle = m_Parent.CalendarStyle;
				ControlState State = ControlsHelper.GetState(m_Parent);
				double CellOpacity = m_Parent.Opacity;

				bool bIsMarked = (drawState & DrawState.Marked) != 0;

				if (bIsMarked){
					CalendarStyle.CellMarkedBackground.Draw(e, rc, State, CellOpacity);
				}else{
					CalendarStyle.CellBackground.Draw(e, rc, State, CellOpacity);}

				if ((drawState
						& (DrawState.Selected | DrawState.Focused | DrawState.InactiveSelected))
						!= 0){

					CalendarStyle.CellSelection.Draw(e, rc, State, CellOpacity);}

				// Blank cells have no text, so only their background is drawn.
				string Text = GetDisplayText(iDay);

				if (Text == null || Text == string.Empty) {
					return; }

				e.Graphics.TextRenderingHint = TextAntialias;

				if (bIsMarked){
					CalendarStyle.CellMarkedText.Draw(e, rc, State, CellOpacity, Text);
				}else{
					CalendarStyle.CellText.Draw(e, rc, State, CellOpacity, Text); }
			}

			protected override void OnDrawForeground(PaintEventArgs e, int iDay, DrawState drawState, Rectangle rc)
			{
			}
		}
		#endregion

		#region Helper Functions

		/// <summary>
		/// convert a given cell selection to a day selection
		/// </summary>
		private DateTimeRange[] GetDateRanges(ISelection sel)
		{
			// Each non-empty range becomes a date range; a range that touches a blank cell makes
			// GetDateFromIndex throw.
			ArrayList al = new ArrayList();

			foreach (IRange r in sel.Ranges){
				if (!r.IsEmpty){
					al.Add(new DateTimeRange(GetDateFromIndex(r.Start), GetDateFromIndex(r.End)));
				}
			}

			return (DateTimeRange[]) al.ToArray(typeof(DateTimeRange));
		}

		/// <summary>
		/// create a cell selection from a given day selection
		/// </summary>
		private void SetDateRanges(ISelection sel, DateTimeRange[] value)
		{
			// The selection is always cleared, so null leaves nothing selected; each range is
			// clipped to the current month, and ranges outside it are dropped.
			sel.Clear();

			if (value == null){
				return;}

			int nDaysInMonth = DateTime.DaysInMonth(m_Month.Year, m_Month.Month);
			DateTime End = new DateTime(m_Month.Year, m_Month.Month, nDaysInMonth);

			DateTimeRange ThisMonth = new DateTimeRange(m_Month, End);

			foreach (DateTimeRange r in value){
				DateTimeRange Overlap = r.Intersect(ThisMonth);

				if (!Overlap.IsEmpty){
					sel.Add(new Range(GetIndexFromDate(Overlap.Start), GetIndexFromDate(Overlap.End))); }
			}
		}
		#endregion

		#region Fields

		private ICalendarStyle m_CalendarStyle = null;
		private DateTime m_Month;

		#endregion

		#region Internal Functions

		private void OnThemeChanged(object sender, ThemeChangedEventArgs e)
		{
			// A null type means every renderer type changed.
			if (e.Type != null && e.Type != RendererType){ return; }

			ResetRenderer();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				// The handler is removed so the global theme no longer holds this control after
				// disposal.
				Theme.GlobalInstance.ThemeChanged -= new ThemeChangedHandler(OnThemeChanged); }

			base.Dispose(disposing);
		}

		//we want our day 1 to begin with the correct weekday
		//create a set of dummy (0) entries for the first x fields in the DataSource
		//so that the date comes out correctly in some future column
		private int GetNumOfDummies()
		{
			DayOfWeek nFirstDay = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			DayOfWeek nMonthFirstDay = new DateTime(m_Month.Year, m_Month.Month, 1).DayOfWeek;

			// Counts the weekdays between the culture's first weekday and the 1st of the month,
			// e.g. with Monday (1) first and the month starting on Wednesday (3), (3+7-1)%7 = 2
			// blank cells.
			return ((int)nMonthFirstDay + 7 - (int)nFirstDay) % 7;
		}

		protected override void InitializeDefaultRenderer()
		{
			const string KeyDefault = "Default";
			ITheme t = Theme.GlobalInstance;
			Type rt = RendererType;

			// A single CalendarStyle is created on first need and stored in the theme under the
			// default key, so later calendars reuse it.
			m_CalendarStyle = (ICalendarStyle) t.GetObject(rt, KeyDefault);
			if (m_CalendarStyle == null){
				m_CalendarStyle = new CalendarStyle();
				t.SetObject(rt, KeyDefault, m_CalendarStyle);
			}
		}
		protected override void SyncPosition()
		{
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Right-button presses skip the base handling.
			if (e.Button != MouseButtons.Right){
				base.OnMouseDown(e); }
		}
		#endregion
	}
}
