/*
 * Implements the shared behaviour of the table views. It sizes the scroll area from the column
 * layout, RowCount and the header and cell heights, and maps client points to positions and back.
 * It paints header, rows and fill areas through each cell's Visual, and routes mouse and key input
 * to the cell under the press or to the focus cell. Derived views supply cells through GetCell and
 * set the current heights, grid lines and sort state. The focus position, row selection and press
 * position are shared state: SetFocusCell is the only path that moves the focus, and every change
 * ends in an invalidation of the affected rows or header. Column layouts are kept per list name as
 * text for GetSettings and RestoreSettings.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BraviVia.BaseControls.TableView;
using BraviVia.Misc.Util;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// A scrolling table of Columns and RowCount rows under a header row. Cells come from
	/// GetCell, one cell object per column; the view lays them out, draws them with their Visuals,
	/// keeps a focus cell and a selection of whole rows, and hands mouse and keys to the cells.
	/// Positions are (row, column index in Columns); display positions count the columns in their
	/// display order instead. Row -1 is the header; int.MinValue marks the fill areas.
	/// </summary>
	public abstract class TableViewBase : GalrozaScrollContainer, ITableView
	{
		public event PositionEventHandler CellGotFocus;
		public event SortingEventHandler Sorting;
		public event PositionCancelEventHandler EditStarting;
		public event PositionCancelEventHandler EditEnded;
		public event PositionToolTipEventHandler CellToolTip;

		protected TableViewBase()
		{
			// UserPaint with AllPaintingInWmPaint and DoubleBuffer lets OnPaint draw everything
			// without a separate background erase. ResizeRedraw repaints on every size change, and
			// Selectable lets the view take keyboard focus.
			SetStyle(ControlStyles.Selectable | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
			// Maximum follows RowCount, which stays zero until a derived view sets it.
			m_Selection.AllowMultipleSelection = true;
			m_Selection.Maximum = 0;
			// A selection change repaints the data rows; a column layout change resizes the scroll
			// area.
			m_Selection.Changed += new EventHandler(OnSelectionChanged);
			m_Columns.ColumnLayoutChanged += new EventHandler(OnColumnLayoutChanged);
			m_AttachedControls = new AttachedControlsList(this);
			ContextMenu = new DataViewContextMenu(this);
			m_ToolTip = new ToolTip();
		}

		#region Table layout

		public ColumnInfoCollection Columns
		{
			get { return m_Columns; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int RowCount
		{
			get { return m_RowCount; }
			set
			{
				// Negative counts are clamped to zero, and the selection limit follows. A focus
				// row that no longer exists is dropped without any focus events.
				m_RowCount = Math.Max(0, value);
				m_Selection.Maximum = m_RowCount;
				if (m_FocusCellPosition.Row >= m_RowCount)
					m_FocusCellPosition = Position.Empty;
				UpdateScrollArea();
				Invalidate();
			}
		}

		protected int CurrentHeaderHeight
		{
			get { return m_HeaderHeight; }
			set
			{
				// Zero hides the header; the scroll area and hit tests follow the new height.
				m_HeaderHeight = Math.Max(0, value);
				UpdateScrollArea();
				Invalidate();
			}
		}

		protected int CurrentCellHeight
		{
			get { return m_CellHeight; }
			set
			{
				// At least 1, because the row height is a divisor in hit testing, painting and
				// page moves.
				m_CellHeight = Math.Max(1, value);
				UpdateScrollArea();
				Invalidate();
			}
		}

		protected Color CurrentTableGridLineColor
		{
			get { return m_GridLineColor; }
			set { m_GridLineColor = value; Invalidate(); }
		}

		protected TableGridLineStyle CurrentTableGridLineStyle
		{
			get { return m_GridLineStyle; }
			set { m_GridLineStyle = value; Invalidate(); }
		}

		protected bool CurrentDrawHeaderGridLine
		{
			get { return m_DrawHeaderGridLine; }
			set { m_DrawHeaderGridLine = value; Invalidate(); }
		}

		/// <summary>
		/// The focus cell is drawn in the focus colours; otherwise its row shows as selected.
		/// </summary>
		public virtual bool DrawFocusCellStyle
		{
			get { return m_DrawFocusCellStyle; }
			set { m_DrawFocusCellStyle = value; Invalidate(); }
		}

		#endregion

		#region Cells

		/// <summary>
		/// The cell that shows (Row, Column); see the class for the special rows and columns.
		/// </summary>
		public abstract ICell GetCell(int Row, int Column);

		public ICell GetCell(Position Pos)
		{
			return GetCell(Pos.Row, Pos.Column);
		}

		/// <summary>
		/// The cell drawn unselected into an image of its column's width and the row height.
		/// </summary>
		public Image GetCellImage(Position Pos)
		{
			// Columns outside Columns, such as the fill column, get a 1 pixel wide image. A header
			// position uses the header height, kept at least 1 so a hidden header still gives a
			// valid bitmap; the caller owns the bitmap.
			int width = (Pos.Column >= 0 && Pos.Column < m_Columns.Count) ? m_Columns[Pos.Column].Width : 1;
			Bitmap bmp = new Bitmap(Math.Max(1, width), (Pos.Row < 0) ? Math.Max(1, m_HeaderHeight) : m_CellHeight);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				Rectangle rc = new Rectangle(0, 0, bmp.Width, bmp.Height);
				ICell cell = GetCell(Pos);
				if (cell != null && cell.Visual != null)
					cell.Visual.DrawCell(cell, Pos, DrawCellStatus.Normal, new PaintEventArgs(g, rc), rc);
			}
			return bmp;
		}

		#endregion

		#region Coordinates (IDataView)

		public Point PointClientToAbsolute(Point Relativ)
		{
			// ScrollPosition holds the negated scroll distance (ShowRow sets -top to bring a row
			// to the top), so subtracting it turns a window point into a table point. With the
			// table scrolled 40 down, y 10 becomes y 50.
			return new Point(Relativ.X - ScrollPosition.X, Relativ.Y - ScrollPosition.Y);
		}

		public Position DisplayPositionFromPosition(Position Pos)
		{
			// Header, fill and other out-of-range columns keep their value, so special positions
			// pass through unchanged.
			if (Pos.Column < 0 || Pos.Column >= m_Columns.Count)
				return Pos;
			return new Position(Pos.Row, m_Columns.DisplayPosition(m_Columns[Pos.Column]));
		}

		public Position PositionFromDisplayPosition(Position DisplayPos)
		{
			ColumnInfo ci = m_Columns.GetDisplayColumn(DisplayPos.Column);
			// When no column sits at that display place, the number is passed through as it is.
			return new Position(DisplayPos.Row, (ci != null) ? ci.Index : DisplayPos.Column);
		}

		/// <summary>
		/// The header keeps its place when the rows scroll vertically.
		/// </summary>
		public Position DisplayPositionAtPoint(Point ClientPoint)
		{
			Rectangle display = DisplayRectangle;
			if (!display.Contains(ClientPoint))
				return Position.Empty;
			// x is corrected for the horizontal scroll, but y is not yet, because the header does
			// not scroll vertically.
			int x = ClientPoint.X - display.Left - ScrollPosition.X;
			int y = ClientPoint.Y - display.Top;
			int col = m_Columns.ColumnAtPosition(x);
			int row;
			if (y < m_HeaderHeight)
				row = -1;
			else
			{
				// With a header of 20, row height 16, ScrollPosition.Y of -32 and y of 40, the
				// result is (40 - 20 + 32) / 16 = 3, the fourth row. Points below the last row map
				// to the fill row int.MinValue.
				row = (y - m_HeaderHeight - ScrollPosition.Y) / m_CellHeight;
				if (row >= m_RowCount)
					row = int.MinValue;
			}
			return new Position(row, col);
		}

		public Rectangle DisplayPositionToDisplayRect(Position Pos)
		{
			Rectangle display = DisplayRectangle;
			ColumnInfo ci = m_Columns.GetDisplayColumn(Pos.Column);
			// There is no rectangle for a missing display column or for the fill row.
			if (ci == null || Pos.Row == int.MinValue)
				return Rectangle.Empty;
			int x = display.Left + ScrollPosition.X + ci.Left;
			// The header rectangle ignores the vertical scroll, matching DisplayPositionAtPoint.
			if (Pos.Row < 0)
				return new Rectangle(x, display.Top, ci.Width, m_HeaderHeight);
			return new Rectangle(x, display.Top + m_HeaderHeight + ScrollPosition.Y + Pos.Row * m_CellHeight, ci.Width, m_CellHeight);
		}

		#endregion

		#region Focus and selection (IDataView)

		public ISelection Selection
		{
			get { return m_Selection; }
		}

		public AttachedControlsList AttachedControls
		{
			get { return m_AttachedControls; }
		}

		public Position MouseDownPosition
		{
			get { return m_MouseDownPosition; }
		}

		public Position FocusCellPosition
		{
			get { return m_FocusCellPosition; }
		}

		public bool SetFocusCell(Position FocusPos)
		{
			return SetFocusCell(FocusPos, true);
		}

		/// <summary>
		/// Moves the focus to the cell, unless the focus cell refuses to let it go or the new cell
		/// cannot take it; with ResetSelection only the new cell's row stays selected. Empty takes
		/// the focus away.
		/// </summary>
		public bool SetFocusCell(Position FocusPos, bool ResetSelection)
		{
			if (FocusPos == m_FocusCellPosition)
				return true;

			// An empty target needs no cell. Any other target must be a data row in range whose
			// cell accepts focus.
			ICell newCell = FocusPos.IsEmpty ? null : GetCell(FocusPos);
			if (!FocusPos.IsEmpty && (newCell == null || FocusPos.Row < 0 || FocusPos.Row >= m_RowCount || !newCell.CanReceiveFocus))
				return false;

			// Each step below can refuse: the old cell must end its edit and not cancel
			// OnFocusLeaving, then the new cell must not cancel OnFocusEntering. Until all agree,
			// focus and selection stay unchanged.
			ICell oldCell = m_FocusCellPosition.IsEmpty ? null : GetCell(m_FocusCellPosition);
			if (oldCell != null)
			{
				if (!oldCell.EndEdit(false))
					return false;
				PositionCancelEventArgs leaving = new PositionCancelEventArgs(m_FocusCellPosition, oldCell);
				oldCell.OnFocusLeaving(leaving);
				if (leaving.Cancel)
					return false;
			}
			if (newCell != null)
			{
				PositionCancelEventArgs entering = new PositionCancelEventArgs(FocusPos, newCell);
				newCell.OnFocusEntering(entering);
				if (entering.Cancel)
					return false;
			}

			// Only now is the state changed. OnFocusLeft runs after the new position is stored, so
			// its handlers already see the new focus cell.
			Position old = m_FocusCellPosition;
			m_FocusCellPosition = FocusPos;
			if (oldCell != null)
			{
				oldCell.OnFocusLeft(new PositionEventArgs(old, oldCell));
				InvalidateRow(old.Row);
			}
			// Without ResetSelection the selection is left to the caller, as the Ctrl and Shift
			// handling does.
			if (ResetSelection)
			{
				if (newCell != null)
					m_Selection.Set(FocusPos.Row);
				else
					m_Selection.Clear();
			}
			if (newCell != null)
			{
				PositionEventArgs e = new PositionEventArgs(FocusPos, newCell);
				newCell.OnFocusEntered(e);
				// The row is scrolled into view before OnCellGotFocus, so subscribers see the
				// final scroll position.
				ShowRow(FocusPos.Row);
				InvalidateRow(FocusPos.Row);
				OnCellGotFocus(e);
			}
			return true;
		}

		public bool SetFocusOnCells()
		{
			Focus();
			// Reports whether the control actually got the keyboard focus.
			return Focused;
		}

		protected virtual void OnCellGotFocus(PositionEventArgs e)
		{
			if (CellGotFocus != null)
				CellGotFocus(this, e);
		}

		/// <summary>
		/// Scrolls the row fully into the display.
		/// </summary>
		public void ShowRow(int Row)
		{
			if (Row < 0 || Row >= m_RowCount)
				return;
			int top = Row * m_CellHeight;
			// Only the area below the header can show rows.
			int visible = DisplayRectangle.Height - m_HeaderHeight;
			Point pos = ScrollPosition;
			// For row 10, row height 16, 100 visible pixels and no scroll, top is 160 and 160 + 16
			// > 100, so the scroll becomes 100 - 160 - 16 = -76 and the row ends at the bottom
			// edge. A row above the visible part is scrolled to the top instead.
			if (top + pos.Y < 0)
				pos.Y = -top;
			else if (top + m_CellHeight + pos.Y > visible)
				pos.Y = visible - top - m_CellHeight;
			ScrollPosition = pos;
		}

		#endregion

		#region Invalidation (IDataView)

		public void InvalidateHeader()
		{
			Rectangle display = DisplayRectangle;
			// The header strip at the top of the display, whatever the vertical scroll.
			Invalidate(new Rectangle(display.Left, display.Top, display.Width, m_HeaderHeight));
		}

		public void InvalidateDataRows()
		{
			Rectangle display = DisplayRectangle;
			// Everything below the header. The height is clamped so a header taller than the
			// display gives an empty area.
			Invalidate(new Rectangle(display.Left, display.Top + m_HeaderHeight, display.Width, Math.Max(0, display.Height - m_HeaderHeight)));
		}

		public void InvalidateCell(Position DisplayPosition)
		{
			// Takes a display position. A missing column or the fill row yields an empty
			// rectangle, and nothing is invalidated.
			Rectangle rc = DisplayPositionToDisplayRect(DisplayPosition);
			if (!rc.IsEmpty)
				Invalidate(rc);
		}

		private void InvalidateRow(int Row)
		{
			// The header row and out-of-range rows are ignored.
			if (Row < 0 || Row >= m_RowCount)
				return;
			Rectangle display = DisplayRectangle;
			Invalidate(new Rectangle(display.Left, display.Top + m_HeaderHeight + ScrollPosition.Y + Row * m_CellHeight, display.Width, m_CellHeight));
		}

		#endregion

		#region Sorting (ITableView)

		public int SortingColumn
		{
			get { return m_SortingColumn; }
		}

		public ListSortDirection SortDirection
		{
			get { return m_SortDirection; }
		}

		public void SetSorting(int Column, ListSortDirection SortDirection)
		{
			// No rows are reordered here; the view only stores the column and direction, repaints
			// the header and raises Sorting.
			OnSortingChanged(new SortingEventArgs(Column, SortDirection));
		}

		/// <summary>
		/// Marks the sorted column in the header; -1 means no sorting.
		/// </summary>
		protected virtual void OnSortingChanged(SortingEventArgs e)
		{
			// Stored before the header repaint, so GetStatus draws the sort mark from the new
			// values.
			m_SortingColumn = e.Column;
			m_SortDirection = e.SortDirection;
			InvalidateHeader();
			if (Sorting != null)
				Sorting(this, e);
		}

		#endregion

		#region Columns (ITableView)

		/// <summary>
		/// Sets every displayed column with an AutoSizeMode to the width its content needs.
		/// </summary>
		public void AutoSizeDisplayColumns()
		{
			// Layout is suspended so all width changes apply as one layout update instead of one
			// per column.
			m_Columns.SuspendLayout();
			for (int i = 0; i < m_Columns.DisplayCount; i++)
				AutoSizeDisplayColumn(i);
			m_Columns.ResumeLayout();
		}

		public void AutoSizeDisplayColumn(int DisplayColumn)
		{
			ColumnInfo ci = m_Columns.GetDisplayColumn(DisplayColumn);
			if (ci == null || ci.AutoSizeMode == TableView.AutoSizeMode.Off)
				return;
			// The width is the largest required width of the header cell and, when the mode asks
			// for it, of every row's cell, which visits all RowCount rows.
			int width = 0;
			using (Graphics g = CreateGraphics())
			{
				// The header counts only while it is shown.
				if ((ci.AutoSizeMode & TableView.AutoSizeMode.Header) != 0 && m_HeaderHeight > 0)
				{
					ICell header = GetCell(-1, ci.Index);
					if (header != null)
						width = Math.Max(width, header.GetRequiredSize(new Position(-1, ci.Index), g).Width);
				}
				if ((ci.AutoSizeMode & TableView.AutoSizeMode.Cell) != 0)
				{
					for (int row = 0; row < m_RowCount; row++)
					{
						ICell cell = GetCell(row, ci.Index);
						if (cell != null)
							width = Math.Max(width, cell.GetRequiredSize(new Position(row, ci.Index), g).Width);
					}
				}
			}
			ci.Width = width;
		}

		/// <summary>
		/// One checked item per hideable column; choosing an item shows or hides its column.
		/// </summary>
		public GalrozaMenuItemList GetShowHideColumnMenu()
		{
			GalrozaMenuItemList items = new GalrozaMenuItemList();
			foreach (ColumnInfo ci in m_Columns)
			{
				// Columns that are not Hideable never appear in the menu.
				if (!ci.Hideable)
					continue;
				ICell header = GetCell(-1, ci.Index);
				// The header cell's text names the item; without a header cell, the column ID is
				// used.
				string text = (header != null) ? header.GetDisplayText(new Position(-1, ci.Index)) : ci.ID;
				GalrozaMenuItem item = new GalrozaMenuItem(text, new EventHandler(OnShowHideColumn));
				item.Checked = ci.Visible;
				// The ColumnInfo is carried in Tag so OnShowHideColumn can toggle the right
				// column.
				item.Tag = ci;
				items.Add(item);
			}
			return items;
		}

		private void OnShowHideColumn(object sender, EventArgs e)
		{
			ColumnInfo ci = (ColumnInfo)((GalrozaMenuItem)sender).Tag;
			ci.Visible = !ci.Visible;
		}

		private void OnColumnLayoutChanged(object sender, EventArgs e)
		{
			// Column widths, order or visibility changed, so the scrollable width and the painted
			// cells change too.
			UpdateScrollArea();
			Invalidate();
		}

		private void UpdateScrollArea()
		{
			// The width is the right edge of the last column, and the height is the header plus
			// all rows, e.g. 20 + 50 × 16 = 820 for 50 rows.
			ScrollAreaSize = new Size(m_Columns.Right, m_HeaderHeight + m_RowCount * m_CellHeight);
		}

		#endregion

		#region Editing

		/// <summary>
		/// Drops the edit going on in the focus cell.
		/// </summary>
		public void CancelEdit()
		{
			if (m_FocusCellPosition.IsEmpty)
				return;
			ICell cell = GetCell(m_FocusCellPosition);
			if (cell != null)
				cell.EndEdit(true);
		}

		public void OnEditStarting(PositionCancelEventArgs e)
		{
			if (EditStarting != null)
				EditStarting(this, e);
		}

		public void OnEditEnded(PositionCancelEventArgs e)
		{
			if (EditEnded != null)
				EditEnded(this, e);
		}

		#endregion

		#region Context menu and tooltip (IDataView)

		/// <summary>
		/// The items the cell under the last mouse press adds through its behaviors.
		/// </summary>
		public GalrozaMenuItemList GetDataViewContextMenus()
		{
			GalrozaMenuItemList items = new GalrozaMenuItemList();
			// If the press hit no cell, the menu is empty.
			ICell cell = m_MouseDownPosition.IsEmpty ? null : GetCell(m_MouseDownPosition);
			if (cell != null)
			{
				PositionContextMenuEventArgs e = new PositionContextMenuEventArgs(m_MouseDownPosition, cell, items);
				cell.OnContextMenuPopUp(e);
				// The cell may replace the list outright through e.ContextMenu; otherwise the list
				// it filled is used.
				if (e.ContextMenu != null)
					items = e.ContextMenu;
			}
			return items;
		}

		public string ToolTipText
		{
			// Write-only; sets the one ToolTip that the view shows for the whole control.
			set { m_ToolTip.SetToolTip(this, value); }
		}

		public void OnGetToolTipText(PositionToolTipEventArgs Args)
		{
			if (CellToolTip != null)
				CellToolTip(this, Args);
		}

		#endregion

		#region Settings

		/// <summary>
		/// The remembered column layouts of every list as one string for RestoreSettings.
		/// </summary>
		public virtual string GetSettings()
		{
			StringBuilder sb = new StringBuilder();
			// Each list becomes one line, name then tab then layout, ended by a newline.
			// RestoreSettings splits each line at its first tab.
			foreach (DictionaryEntry e in m_ListSettings)
				sb.Append((string)e.Key).Append('\t').Append((string)e.Value).Append('\n');
			return sb.ToString();
		}

		public virtual void RestoreSettings(string Settings)
		{
			// Old layouts are dropped first, so a null or empty string leaves none.
			m_ListSettings.Clear();
			if (Settings == null)
				return;
			foreach (string line in Settings.Split('\n'))
			{
				int tab = line.IndexOf('\t');
				// Lines without a tab, or with it at the start, such as the empty piece after the
				// last newline, are skipped. A repeated name keeps its last layout.
				if (tab > 0)
					m_ListSettings[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}

		/// <summary>
		/// Remembers width, display place and visibility of each column of the list.
		/// </summary>
		protected void RememberListSetting(string ListName, ColumnInfoCollection Columns)
		{
			// Nothing is stored without a name or without columns.
			if (ListName == null || Columns.Count == 0)
				return;
			StringBuilder sb = new StringBuilder();
			foreach (ColumnInfo ci in Columns)
			{
				// Columns without an ID cannot be matched later, so they are left out.
				if (ci.ID == null)
					continue;
				// Each column becomes ID|Width|DisplayIndex|Visible; with every '|' and ';'
				// removed from the ID so the separators stay unambiguous. An ID Name, width 120,
				// first place, visible, gives Name|120|0|1;.
				sb.Append(ci.ID.Replace("|", "").Replace(";", "")).Append('|').Append(ci.Width).Append('|')
					.Append(ci.DisplayIndex).Append('|').Append(ci.Visible ? 1 : 0).Append(';');
			}
			m_ListSettings[ListName] = sb.ToString();
		}

		/// <summary>
		/// Gives the columns of the list the layout remembered for them.
		/// </summary>
		protected void RestoreListSetting(string ListName, ColumnInfoCollection Columns)
		{
			// The Hashtable indexer gives null for an unknown name, so a list never remembered
			// keeps its layout.
			string setting = (ListName != null) ? m_ListSettings[ListName] as string : null;
			if (setting == null)
				return;
			// Suspended so widths, places and visibilities apply as one layout change.
			Columns.SuspendLayout();
			foreach (string entry in setting.Split(';'))
			{
				string[] f = entry.Split('|');
				// Pieces without exactly four fields, such as the empty one after the final ';',
				// are skipped.
				if (f.Length != 4)
					continue;
				foreach (ColumnInfo ci in Columns)
				{
					// IDs are compared after the same stripping used when remembering, so a stored
					// entry finds its column again. Entries for columns no longer present are
					// ignored.
					if (ci.ID != null && ci.ID.Replace("|", "").Replace(";", "") == f[0])
					{
						ci.Width = int.Parse(f[1]);
						ci.DisplayIndex = int.Parse(f[2]);
						ci.Visible = f[3] == "1";
					}
				}
			}
			Columns.ResumeLayout();
		}

		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle display = DisplayRectangle;
			Graphics g = e.Graphics;
			// The paint call's clip is saved so rows and header can each be clipped to their own
			// band and then restored.
			Region clip = g.Clip;
			int xOrigin = display.Left + ScrollPosition.X;
			// Horizontal grid lines stop at the right end of the last column or at the display
			// edge.
			int right = xOrigin + m_Columns.Right;

			// rows
			g.SetClip(Rectangle.FromLTRB(display.Left, display.Top + m_HeaderHeight, display.Right, display.Bottom), System.Drawing.Drawing2D.CombineMode.Intersect);
			// Rows are clipped to the area below the header, so a row scrolled partly under it is
			// cut off. Scrolled 40 down with row height 16, the first row is 40 / 16 = 2, drawn
			// starting 8 pixels above the data area.
			int first = Math.Max(0, -ScrollPosition.Y / m_CellHeight);
			int y = display.Top + m_HeaderHeight + ScrollPosition.Y + first * m_CellHeight;
			// Stops at RowCount or at the bottom edge, whichever comes first.
			for (int row = first; row < m_RowCount && y < display.Bottom; row++, y += m_CellHeight)
			{
				DrawRow(e, row, xOrigin, y, m_CellHeight, display.Right);
				if ((m_GridLineStyle & TableGridLineStyle.Horizontal) != 0)
					using (Pen pen = new Pen(m_GridLineColor))
						g.DrawLine(pen, display.Left, y + m_CellHeight - 1, Math.Min(right, display.Right), y + m_CellHeight - 1);
			}
			// The space below the last row is drawn by the cell that GetCell returns for
			// (int.MinValue, int.MinValue).
			if (y < display.Bottom)
				DrawCell(e, GetCell(int.MinValue, int.MinValue), new Position(int.MinValue, int.MinValue), DrawCellStatus.Normal,
					Rectangle.FromLTRB(display.Left, y, display.Right, display.Bottom));
			// Vertical lines run only down to the last drawn row, not through the empty area
			// below.
			if ((m_GridLineStyle & TableGridLineStyle.Vertical) != 0)
				DrawVerticalLines(g, xOrigin, display.Top + m_HeaderHeight, Math.Min(y, display.Bottom));

			// header
			g.Clip = clip;
			// The header is drawn after the rows in its own clip band, so it always lies over rows
			// scrolled under it.
			if (m_HeaderHeight > 0)
			{
				g.SetClip(new Rectangle(display.Left, display.Top, display.Width, m_HeaderHeight), System.Drawing.Drawing2D.CombineMode.Intersect);
				DrawRow(e, -1, xOrigin, display.Top, m_HeaderHeight, display.Right);
				if (m_DrawHeaderGridLine)
					DrawVerticalLines(g, xOrigin, display.Top, display.Top + m_HeaderHeight);
				g.Clip = clip;
			}
		}

		private void DrawRow(PaintEventArgs e, int Row, int X, int Y, int Height, int Right)
		{
			int x = X;
			for (int i = 0; i < m_Columns.DisplayCount; i++)
			{
				ColumnInfo ci = m_Columns.GetDisplayColumn(i);
				Rectangle rc = new Rectangle(X + ci.Left, Y, ci.Width, Height);
				// x advances before the clip test, so the fill area still starts after the last
				// column when that column lies outside the repaint area.
				x = rc.Right;
				// Columns outside the area being repainted are skipped.
				if (rc.Right < e.ClipRectangle.Left || rc.Left > e.ClipRectangle.Right)
					continue;
				Position pos = new Position(Row, ci.Index);
				DrawCell(e, GetCell(pos), pos, GetStatus(pos), rc);
			}
			// The space right of the last column is drawn by the row's fill cell. Data rows give
			// it their selection status, while the header row draws it Normal.
			if (x < Right)
			{
				Position fill = new Position(Row, int.MinValue);
				DrawCell(e, GetCell(fill), fill, (Row >= 0) ? GetStatus(fill) : DrawCellStatus.Normal, Rectangle.FromLTRB(x, Y, Right, Y + Height));
			}
		}

		private void DrawCell(PaintEventArgs e, ICell Cell, Position Pos, DrawCellStatus Status, Rectangle Rect)
		{
			if (Cell == null || Cell.Visual == null || Rect.Width <= 0 || Rect.Height <= 0)
				return;
			// A data cell being edited is drawn Normal, so no selection look shows behind the
			// edit, unless its Data asks for DrawCellOnEdit.
			if (Pos.Row >= 0 && Pos.Column >= 0 && Cell.IsEditing(Pos) && (Cell.Data == null || !Cell.Data.DrawCellOnEdit))
				Status = DrawCellStatus.Normal;
			Cell.Visual.DrawCell(Cell, Pos, Status, e, Rect);
		}

		private DrawCellStatus GetStatus(Position Pos)
		{
			DrawCellStatus status = DrawCellStatus.Normal;
			// Header cells only show sorting: the sorted column gets SortingAsc or SortingDesc,
			// the rest Normal.
			if (Pos.Row < 0)
			{
				if (Pos.Column == m_SortingColumn && Pos.Column >= 0)
					status = (m_SortDirection == ListSortDirection.Ascending) ? DrawCellStatus.SortingAsc : DrawCellStatus.SortingDesc;
				return status;
			}
			// The focus look replaces the selection look, and only while DrawFocusCellStyle is on.
			if (m_DrawFocusCellStyle && Pos == m_FocusCellPosition)
				status = DrawCellStatus.Focus;
			else if (m_Selection.Contains(Pos.Row))
				status = DrawCellStatus.Selected;
			// When the view does not contain the keyboard focus, a focus or selection status also
			// carries Inactive.
			if (status != DrawCellStatus.Normal && !ContainsFocus)
				status |= DrawCellStatus.Inactive;
			return status;
		}

		private void DrawVerticalLines(Graphics g, int X, int Top, int Bottom)
		{
			using (Pen pen = new Pen(m_GridLineColor))
			{
				for (int i = 0; i < m_Columns.DisplayCount; i++)
				{
					// One line on the last pixel of each displayed column.
					int x = X + m_Columns.GetDisplayColumn(i).Right - 1;
					g.DrawLine(pen, x, Top, x, Bottom);
				}
			}
		}

		#endregion

		#region Mouse and keys

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			Position dp = DisplayPositionAtPoint(new Point(e.X, e.Y));
			// Stored as a column-index position. MouseUp, Click, DoubleClick and the context menu
			// all use this press position.
			m_MouseDownPosition = dp.IsEmpty ? Position.Empty : PositionFromDisplayPosition(dp);
			// The header is repainted on every press and release.
			InvalidateHeader();
			ICell cell = CellAt(m_MouseDownPosition);
			if (cell == null)
				return;
			PositionMouseEventArgs args = new PositionMouseEventArgs(m_MouseDownPosition, cell, e);
			// The cell sees the press before any selection change.
			cell.OnMouseDown(args);

			int row = m_MouseDownPosition.Row;
			// Only data cells in real columns change focus or selection. Presses on the header,
			// the fill areas or below the rows stop here.
			if (row < 0 || row >= m_RowCount || m_MouseDownPosition.Column < 0)
				return;
			// Ctrl toggles the row and keeps the rest of the selection.
			if ((ModifierKeys & Keys.Control) != 0 && m_Selection.AllowMultipleSelection)
			{
				if (m_Selection.Contains(row))
					m_Selection.Remove(row);
				else
					m_Selection.Add(row);
				SetFocusCell(m_MouseDownPosition, false);
			}
			else if ((ModifierKeys & Keys.Shift) != 0 && m_Selection.AllowMultipleSelection && m_FocusCellPosition.Row >= 0)
			{
				// Shift selects from the current focus row through the pressed row, inclusive.
				m_Selection.Set(RowRange(m_FocusCellPosition.Row, row));
				SetFocusCell(m_MouseDownPosition, false);
			}
			else if (!(args.SkipDeselect && m_Selection.Contains(row)))
			{
				// A plain press selects only this row. The exception is a cell that set
				// SkipDeselect on a row already selected, which leaves a multi-row selection
				// intact.
				SetFocusCell(m_MouseDownPosition, true);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// The release goes to the cell where the press happened, not to the one under the
			// pointer.
			ICell cell = CellAt(m_MouseDownPosition);
			if (cell != null)
				cell.OnMouseUp(new PositionMouseEventArgs(m_MouseDownPosition, cell, e));
			InvalidateHeader();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Position dp = DisplayPositionAtPoint(new Point(e.X, e.Y));
			Position pos = dp.IsEmpty ? Position.Empty : PositionFromDisplayPosition(dp);
			ICell cell = CellAt(pos);
			// Enter and leave fire only when the pointer crosses into another position.
			if (pos != m_MouseOverPosition)
			{
				ICell old = CellAt(m_MouseOverPosition);
				if (old != null)
					old.OnMouseLeave(new PositionEventArgs(m_MouseOverPosition, old));
				m_MouseOverPosition = pos;
				if (cell != null)
				{
					cell.OnMouseEnter(new PositionEventArgs(pos, cell));
					ICellToolTip tt = cell as ICellToolTip;
					// A cell implementing ICellToolTip gives text per position, and any other cell
					// uses its ToolTipText. The CellToolTip event may change the text before it is
					// set.
					PositionToolTipEventArgs args = new PositionToolTipEventArgs(pos, cell, (tt != null) ? tt.GetToolTipText(pos) : cell.ToolTipText);
					OnGetToolTipText(args);
					ToolTipText = args.ToolTipText;
				}
			}
			if (cell != null)
			{
				cell.OnMouseMove(new PositionMouseEventArgs(pos, cell, e));
				ICellCursor cc = cell as ICellCursor;
				// Cells without ICellCursor get the default cursor. Over positions that have no
				// cell, the cursor is left unchanged.
				Cursor = (cc != null) ? cc.GetCursor(pos) : Cursors.Default;
			}
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			ICell cell = CellAt(m_MouseDownPosition);
			if (cell != null)
				cell.OnClick(new PositionEventArgs(m_MouseDownPosition, cell));
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			ICell cell = CellAt(m_MouseDownPosition);
			if (cell == null)
				return;
			cell.OnDoubleClick(new PositionEventArgs(m_MouseDownPosition, cell));
			// Editing by double click needs the DoubleClick flag in the cell's StartEditMode and a
			// data row.
			if (cell.Data != null && (cell.Data.StartEditMode & StartEditMode.DoubleClick) != 0 && m_MouseDownPosition.Row >= 0)
				cell.StartEdit(m_MouseDownPosition, null);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Arrow and paging keys are claimed as input keys; otherwise Windows Forms uses them
			// for dialog navigation and they never reach OnKeyDown.
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
				case Keys.PageUp: case Keys.PageDown: case Keys.Home: case Keys.End:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// Up, Down, Page Up/Down, Home and End move the focus row (Shift extends the selection);
		/// F2 starts editing the focus cell.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			ICell cell = CellAt(m_FocusCellPosition);
			if (cell != null)
			{
				// The focus cell sees every key first; if it sets Handled, the view does nothing
				// more.
				cell.OnKeyDown(new PositionKeyEventArgs(m_FocusCellPosition, cell, e));
				if (e.Handled)
					return;
				if (e.KeyCode == Keys.F2 && cell.Data != null && (cell.Data.StartEditMode & StartEditMode.F2Key) != 0)
				{
					cell.StartEdit(m_FocusCellPosition, null);
					e.Handled = true;
					return;
				}
			}
			if (m_RowCount == 0)
				return;

			int row = m_FocusCellPosition.Row;
			// A page is the number of whole rows below the header, at least 1; 100 visible pixels
			// with row height 16 give 6.
			int page = Math.Max(1, (DisplayRectangle.Height - m_HeaderHeight) / m_CellHeight);
			switch (e.KeyCode)
			{
				case Keys.Up: row--; break;
				case Keys.Down: row++; break;
				case Keys.PageUp: row -= page; break;
				case Keys.PageDown: row += page; break;
				case Keys.Home: row = 0; break;
				case Keys.End: row = m_RowCount - 1; break;
				// Left, Right and all other keys are left to the cell and the base control.
				default: return;
			}
			// Clamped to 0 through RowCount-1, so Page Up on row 2 lands on row 0.
			row = Math.Max(0, Math.Min(m_RowCount - 1, row));
			// The focus column is kept. With no focus column, the first displayed column is used,
			// or 0 when none is displayed.
			int col = (m_FocusCellPosition.Column >= 0) ? m_FocusCellPosition.Column
				: ((m_Columns.DisplayCount > 0) ? m_Columns.GetDisplayColumn(0).Index : 0);
			if (e.Shift && m_Selection.AllowMultipleSelection && m_FocusCellPosition.Row >= 0)
			{
				// The anchor is set on the first Shift move and kept until a move without Shift.
				// With focus on row 3, Shift+Down twice selects rows 3 to 5.
				if (m_ShiftAnchor < 0)
					m_ShiftAnchor = m_FocusCellPosition.Row;
				// Focus moves without a reset, and then the range replaces the selection.
				SetFocusCell(new Position(row, col), false);
				m_Selection.Set(RowRange(m_ShiftAnchor, row));
			}
			else
			{
				// A move without Shift forgets the anchor and selects only the new row.
				m_ShiftAnchor = -1;
				SetFocusCell(new Position(row, col), true);
			}
			e.Handled = true;
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			ICell cell = CellAt(m_FocusCellPosition);
			if (cell != null)
				cell.OnKeyUp(new PositionKeyEventArgs(m_FocusCellPosition, cell, e));
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			ICell cell = CellAt(m_FocusCellPosition);
			if (cell != null)
				cell.OnKeyPress(new PositionKeyPressEventArgs(m_FocusCellPosition, cell, e));
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// Repaint, because GetStatus adds Inactive whenever the view lacks focus.
			Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Invalidate();
		}

		private ICell CellAt(Position Pos)
		{
			// There is no cell for an empty position, the fill column, or rows past RowCount. The
			// header row and the fill row int.MinValue still get their cell.
			if (Pos.IsEmpty || Pos.Column == int.MinValue || (Pos.Row >= m_RowCount && Pos.Row != int.MinValue))
				return null;
			return GetCell(Pos);
		}

		private static int[] RowRange(int From, int To)
		{
			// The range is inclusive in either order: (5, 2) gives 2, 3, 4, 5.
			int start = Math.Min(From, To);
			int[] rows = new int[Math.Abs(To - From) + 1];
			for (int i = 0; i < rows.Length; i++)
				rows[i] = start + i;
			return rows;
		}

		private void OnSelectionChanged(object sender, EventArgs e)
		{
			InvalidateDataRows();
		}

		#endregion

		#region Fields

		private ColumnInfoCollection m_Columns = new ColumnInfoCollection();
		private SelectionBase m_Selection = new SelectionBase();
		private AttachedControlsList m_AttachedControls;
		private ToolTip m_ToolTip;
		/// <summary>
		/// Maps a list name to the column layout string written by RememberListSetting.
		/// </summary>
		private Hashtable m_ListSettings = new Hashtable();
		private int m_RowCount;
		private int m_HeaderHeight = 20;
		private int m_CellHeight = 16;
		private Color m_GridLineColor = SystemColors.Control;
		private TableGridLineStyle m_GridLineStyle = TableGridLineStyle.Grid;
		private bool m_DrawHeaderGridLine;
		private bool m_DrawFocusCellStyle;
		private Position m_FocusCellPosition = Position.Empty;
		private Position m_MouseDownPosition = Position.Empty;
		private Position m_MouseOverPosition = Position.Empty;
		/// <summary>
		/// -1 means no Shift anchor is set.
		/// </summary>
		private int m_ShiftAnchor = -1;
		/// <summary>
		/// -1 means no column is sorted.
		/// </summary>
		protected int m_SortingColumn = -1;
		protected ListSortDirection m_SortDirection = ListSortDirection.Ascending;

		#endregion
	}
}
