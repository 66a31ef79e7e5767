/*
 * Provides an abstract, scrollable view of cells. Subclasses supply all geometry and drawing
 * through the OnLayout methods, while this class handles data binding, focus and selection, mouse
 * and keyboard input, in-place editing, context menus, tooltips and drag and drop. Data arrives
 * through DataSource and is read through List. A CurrencyManager position and FocusIndex are kept
 * in step in both directions, and IBindingList.ListChanged notifications cause a repaint, a
 * cell-count update or a full re-setup. Client points are shifted by ScrollPosition into layout
 * coordinates before hit testing, and layout rectangles are shifted back before invalidating or
 * painting. The mouse-down arguments are stored and reused later by click, double-click and
 * context-menu handling.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BraviVia.Misc.Util;
using BraviVia.Misc.Drawing;
using BraviVia.BaseControls;
using BraviVia.BaseControls.GCellView;
using BraviVia.BaseControls.Themes;


namespace BraviVia.BaseControls
{
	/// <summary>
	/// Base class for cell views; an instance needs a subclass that implements the OnLayout methods
	/// before it can hit test, draw or navigate.
	/// </summary>
	[ToolboxItem(false)]
	public abstract class GalrozaGCellView : GalrozaScrollContainer, ISelectionStore
	{
		public GalrozaGCellView()
		{
			SetStyle(	ControlStyles.DoubleBuffer |
						ControlStyles.UserPaint |
						ControlStyles.AllPaintingInWmPaint |
						ControlStyles.Selectable, true);
			// Turns off WinForms' own click generation, so that OnMouseDown, OnMouseUp and the
			// double-click timer alone decide when OnClick and OnDoubleClick run.
			this.SetStyle(	ControlStyles.StandardClick |
							ControlStyles.StandardDoubleClick, false);

			EnableSelectionScroll = true;
			CornerMode = ScrollContainerCornermode.FillWithVScrollBar;

			AreaRenderer ar = new AreaRenderer();
			Background = ar;
			ar.Style = AreaRendererStyle.SolidColor;

			Size = new Size(200, 200);

			// A negative focus index means no cell has focus, and every focus check in the class
			// treats it that way.
			m_FocusIndex = -1;
			m_HighlightFocusCell = false;
			
			// Assigned through the property so that the Changed handler is hooked and Maximum is
			// set; InternalClear and SetFocusIndex call into Selection, so it must exist first.
			Selection = new SelectionBase();
			m_HandledKeys = HandledKeys.Default;

			m_MouseDownHitTestInfo = new HitTestInfo();

			// Setup doubleclick timer
			m_DoubleClickTimer = new Timer();
			// Single clicks on the focused cell are delayed by the system double-click time; if
			// the timer ticks before a second press arrives, OnClick is raised.
			m_DoubleClickTimer.Interval = SystemInformation.DoubleClickTime;
			m_DoubleClickTimer.Tick += new EventHandler(WaitDoubleClickTick);

			m_TransparentDrag = new TransparentDrag();
			m_TransparentDrag.Opacity = 0.3;

			// The menu's items are cleared and rebuilt from the hit cell and the CellContextMenu
			// handlers on each popup.
			this.ContextMenu = new GalrozaContextMenu(true);
			this.ContextMenu.Popup += new EventHandler(OnContextMenuPopup);

			m_ToolTip = new ToolTip();
			// Delay is in milliseconds, so a tooltip waits one second before showing.
			m_ToolTip.InitialDelay = 1000;
			// Starts disabled; ToolTipActive only forwards to m_ToolTip.Active.
			this.ToolTipActive = false;
		}

		//-----------------------------------------------------------------------
		// Layout dependant abstract methods
		//-----------------------------------------------------------------------
		#region Layout dependant abstract methods

		protected abstract void OnLayoutDrawCells(PaintEventArgs e, Point Offset);
		protected abstract void OnLayoutDragDropDrawFeedback(PaintEventArgs e, Point Offset, DragDropTestInfo Info);
		protected abstract Image OnLayoutGetDragImage(int Index);
		protected abstract Image OnLayoutGetCellImage(int Index);
		/// <summary>
		/// Receives a point already in layout coordinates, that is the client point minus
		/// ScrollPosition, as HitTest prepares it.
		/// </summary>
		protected abstract HitTestInfo OnLayoutHitTest(Point APoint);
		protected abstract DragDropTestInfo OnLayoutDragDropTest(Point APoint);
		/// <summary>
		/// A negative result means there is no cell to move to; HandleKeyNavigation then leaves
		/// focus and selection unchanged.
		/// </summary>
		protected abstract int OnLayoutGetNext(int Index, BraviVia.BaseControls.GCellView.Movement Move);
		/// <summary>
		/// Used for Shift ranges with the mouse and keyboard; the caller filters the returned
		/// indices through IsSelectableIndex.
		/// </summary>
		protected abstract int[] OnLayoutGetIndexRange(int StartIndex, int EndIndex);
		protected abstract int[] OnLayoutGetIndices(Rectangle EnclosingRect);
		protected abstract IGCell OnLayoutGetCell(int Index);
		/// <summary>
		/// An empty rectangle is read as "no cell" by CellVisible, StartEdit callers and
		/// Invalidate(int).
		/// </summary>
		protected abstract Rectangle OnLayoutGetDataCellRect(int Index);
		/// <summary>
		/// Returns the cell rectangle in layout coordinates; an empty rectangle makes ShowCell do
		/// nothing and return false.
		/// </summary>
		protected abstract Rectangle OnLayoutShowCell(int Index);
		#endregion //Layout dependant abstract methods

		#region Events
		/// <summary>
		/// Raised only when the pressed point was a data cell; setting Cancel stops the cell's own
		/// OnClick.
		/// </summary>
		public event IndexMouseCancelEventHandler CellClick;
		public event IndexMouseCancelEventHandler CellDoubleClick;
		public event IndexKeyCancelEventHandler CellKeyDown;
		public event IndexKeyCancelEventHandler CellKeyUp;
		public event IndexKeyPressCancelEventHandler CellKeyPress;
		public event IndexContextMenuItemsCancelEventHandler CellContextMenu;
		public event IndexToolTipCancelEventHandler CellToolTip;
		public event IndexCancelEventHandler CellStartEdit;
		public event IndexCancelEventHandler CellEndEdit;
		/// <summary>
		/// Drop targeting, feedback painting and the per-cell accept fallback all run only when
		/// this event has a subscriber.
		/// </summary>
		public event IndexDragEventHandler IndexDragAccept;
		public event IndexDragEventHandler IndexDragDrop;
		public event StartDragEventHandler StartDrag;
		/// <summary>
		/// Asked for the payload only when the StartDrag handlers left Data null.
		/// </summary>
		public event DataObjectEventHandler SupplyDataObject;
		public event DrawDragDropFeedbackEventHandler DrawDragDropFeedback;
		#endregion //Events


		//-----------------------------------------------------------------------
		// Properties
		//-----------------------------------------------------------------------
		#region Properties

		public IAreaRenderer Background
		{
			// A null renderer skips background painting in OnPaint, and GetDragImage then fills
			// with white instead.
			set 
			{
				this.m_Background = value; 
				this.Invalidate();
			}
			get { return this.m_Background; }
		}

		[Category("Appearance")]
		[Description("The color of the frame of the rectangle spawned with left button to select items.")]
		public Color MouseSelectionFrameColor
		{
			get { return m_MouseSelectionFrameColor; }
			set { m_MouseSelectionFrameColor = value; }
		}

		[Category("Appearance")]
		[Description("The color of the background of the rectangle spawned with left button to select items. Set to Color.Transparent to disabled background.")]
		public Color MouseSelectionBackgroundColor
		{
			get { return m_MouseSelectionBackgroundColor; }
			set { m_MouseSelectionBackgroundColor = value; }
		}

		public enum RubberBandModes
		{
			NonCellArea,
			None,
			Everywhere
		}

		[Category("Behavior")]
		[Description("Determines how to handle rubberband mouse selection.")]
		[DefaultValue(RubberBandModes.NonCellArea)]
		public RubberBandModes RubberBandMode
		{
			set { m_RubberBandMode = value; }
			get { return m_RubberBandMode; }
		}


		[RefreshProperties(RefreshProperties.All)]
		[Category("Data")]
		[DefaultValue(null)]
		[Description("Indicates the source of data for the View.")]
		[TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		public object DataSource
		{
			// Disconnecting runs before m_ListCache and m_DataSource are cleared, because
			// DisconnectBindingListEvent finds the old list through List, which reads them.
			set 
			{
				if (this.m_DataSource != value)
				{
					DisconnectCurrencyMgr();
					DisconnectBindingListEvent();

					InternalClear();
					m_ListCache = null;
					this.m_DataSource = null;
					if(value == null)
					{
						InternalSetup();
					}
					else
					{
						// Only an IList, or an IListSource whose ContainsListCollection is false,
						// is accepted. Because the old source is already cleared and m_DataSource
						// is null at this point, a rejected value leaves the view empty with no
						// source.
						if (!(value is IList || value is IListSource))
							throw new Exception("Invalid DataSource");

						if (value is IListSource)
						{
							IListSource ls = (IListSource)value;
							if (ls.ContainsListCollection)
								throw new Exception("Invalid DataSource");
						}


						// Stored before InternalSetup so that CellCount, and with it
						// Selection.Maximum, reflect the new list.
						m_DataSource = value;
						InternalSetup();

						// Connected after InternalSetup, because setup clears focus and
						// SyncPosition must then restore it from the currency position.
						ConnectCurrencyMgr();
						ConnectBindingListEvent();
					}

					// Raised for every real change, including a change to null.
					OnDataSourceChanged();
				}
			}
			get { return this.m_DataSource; }
		}

		protected IList List
		{
			get
			{
				// Only the plain IList path is cached; an IListSource has GetList called on every
				// access.
				if (m_ListCache == null)
				{
					IListSource listSource = this.DataSource as IListSource;
					if (listSource != null)
					{
						if (listSource.ContainsListCollection)
							return null;

						return listSource.GetList();
					}
					m_ListCache = this.DataSource as IList;
				}
				return m_ListCache;
			}
		}

		protected IBindingList BindingList
		{
			get
			{
				// Not cached; each read resolves the list again from DataSource.
				IListSource listSource = this.DataSource as IListSource;
				if (listSource != null)
				{
					if (listSource.ContainsListCollection)
						return null;

					return listSource.GetList() as IBindingList;
				}

				return this.DataSource as IBindingList;
			}
		}

		/// <summary>
		/// The currency manager is looked up from BindingContext, so a new context requires
		/// unhooking the old manager and fetching a fresh one.
		/// </summary>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			DisconnectCurrencyMgr();
			base.OnBindingContextChanged(e);
			ConnectCurrencyMgr();
		}

		protected virtual void OnDataSourceChanged()
		{}


		private void ConnectCurrencyMgr()
		{
			if (this.BindingContext != null && this.List != null)
			{
				// The BindingContext lookup is keyed by the DataSource object itself, and the
				// result is cast to CurrencyManager to track list position.
				m_CurrencyManager = (CurrencyManager)this.BindingContext[this.DataSource];
				if (m_CurrencyManager != null)
				{
					m_CurrencyManager.PositionChanged += new EventHandler(this.PositionChanged);
					SyncPosition();
				}
			}
		}


		private void DisconnectCurrencyMgr()
		{
			if (m_CurrencyManager != null)
			{
				// Removing a new delegate instance works because delegates compare equal when they
				// share target and method.
				m_CurrencyManager.PositionChanged -= new EventHandler(this.PositionChanged);
				m_CurrencyManager = null;
			}
		}


		private void PositionChanged(object sender, EventArgs e)
		{
			// The notification may arrive off the UI thread, so it is reposted asynchronously with
			// BeginInvoke before any control state is touched.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new EventHandler(PositionChanged), new object[] { sender, e });
				return;
			}
			SyncPosition();
		}
		

		private void ConnectBindingListEvent()
		{
			if (this.List is IBindingList)
			{
				((IBindingList)this.List).ListChanged += new ListChangedEventHandler(OnListChanged);
			}
		}


		private void DisconnectBindingListEvent()
		{
			if (this.List is IBindingList)
			{
				((IBindingList)this.List).ListChanged -= new ListChangedEventHandler(OnListChanged);
			}
		}


		protected virtual void OnListChanged(object sender, ListChangedEventArgs e)
		{
			if (this.InvokeRequired)
			{
				// Reposted to the UI thread with BeginInvoke, as PositionChanged does, before the
				// list is inspected.
				this.BeginInvoke(new ListChangedEventHandler(OnListChanged), new object[] { sender, e });
				return;
			}
			// Notifications from any object other than the current list are ignored; the test uses
			// reference equality with List.
			if (sender != null && sender == this.List)
			{
				switch(e.ListChangedType)
				{
					// only redraw
					case ListChangedType.ItemChanged:					
					case ListChangedType.ItemMoved:					
						this.Invalidate();
						break;
					
					// rebuild/setup cell positions
					// the reason for rebuilding/setting up cell positions
					// is that, we allow cell sizes to be different
					// so when add/remove event occurs, we
					// need to recalculate the layout for cells
					case ListChangedType.ItemAdded:					
					// Adding or deleting only updates Selection.Maximum, so focus and existing
					// selection survive; the subclass override of OnCellCountChanged can rebuild
					// its layout.
					case ListChangedType.ItemDeleted:
						OnCellCountChanged();
						break;

					// A reset, like any unlisted change type, clears focus and selection and then
					// restores focus from the currency position.
					case ListChangedType.Reset:
						this.InternalSetup();
						SyncPosition();
						break;
						
					default:
						this.InternalSetup();
						SyncPosition();
						break;
				}
				// Every change from the current list ends with a full repaint.
				this.Invalidate();
			}
		}


		protected int CellCount
		{
			// Yields 0 when there is no list or the list is empty.
			get { return (List == null || List.Count == 0) ? 0 : List.Count; }
		}


		protected virtual void OnCellCountChanged()
		{
			if (Selection != null)
			{
				// Keeps the selection bounded by the current number of cells.
				Selection.Maximum = CellCount;
			}
		}


		protected virtual void SyncPosition()
		{
			// A position of -1, as on an empty list, leaves the focus untouched.
			if (m_CurrencyManager != null && m_CurrencyManager.Position >= 0)
			{
				FocusIndex = m_CurrencyManager.Position;
			}
		}

		protected virtual void InternalClear()
		{
			// Goes through SetFocusIndex, which may end an edit and clears the selection only if
			// the focus actually changed; the explicit Clear below covers the case where focus was
			// already -1.
			FocusIndex = -1;
			Selection.Clear();
		}

		protected virtual void InternalSetup()
		{
			InternalClear();
			OnCellCountChanged();
		}

		/// <summary>
		/// Override to veto cells. Focus changes, rubber-band selection and Shift ranges all
		/// consult this before selecting an index.
		/// </summary>
		public virtual bool IsSelectableIndex(int Index)
		{
			return true;
		}


		/// <summary>
		/// Converts the client point to a layout point by subtracting ScrollPosition. For example,
		/// with ScrollPosition (0, -150), client (10, 20) becomes layout (10, 170). APoint is a
		/// copied struct, so the caller's point is unchanged.
		/// </summary>
		public HitTestInfo HitTest(Point APoint)
		{
			// convert point to layout point
			APoint.X = APoint.X - this.ScrollPosition.X;
			APoint.Y = APoint.Y - this.ScrollPosition.Y;

			return OnLayoutHitTest(APoint);
		}

		/// <summary>
		/// Scrolls so the cell lies inside the display with a 10 pixel margin. Top case: client Y
		/// of -30 gives scrollTo.Y -= -40, which moves the cell to Y 10. Bottom case: client bottom
		/// 240 with a display bottom of 150 subtracts 100. Returns true if any adjustment was made.
		/// </summary>
		public bool ShowCell(int Index)
		{
			Rectangle cellRect = OnLayoutShowCell(Index);

			if (!cellRect.IsEmpty)
			{
				bool scrollApplied = false;
				// offset to device point
				Point scrollTo = new Point(ScrollPosition.X, ScrollPosition.Y);
				Rectangle clientRect = cellRect;
				// Adding ScrollPosition turns the layout rectangle into a client rectangle.
				clientRect.Offset(ScrollPosition);

				// top most
				if (clientRect.X < 0)
				{
					scrollTo.X -= clientRect.X - 10;
					scrollApplied = true;
				}
				
				if (clientRect.Y < 0)
				{
					scrollTo.Y -= clientRect.Y - 10;
					scrollApplied = true;
				}

				// bottom most
				if (clientRect.X > 0)
				{
					if (clientRect.Right > DisplayRectangle.Right)
					{
						scrollTo.X -= clientRect.Right - DisplayRectangle.Right + 10;
						scrollApplied = true;
					}
				}

				if (clientRect.Y > 0)
				{
					if (clientRect.Bottom > DisplayRectangle.Bottom)
					{
						scrollTo.Y -= clientRect.Bottom - DisplayRectangle.Bottom + 10;
						scrollApplied = true;
					}
				}

				// Assigned even when nothing changed; the return value tells the caller whether it
				// moved.
				ScrollPosition = scrollTo;

				return scrollApplied;
			}

			return false;
		}

		public bool CellVisible(int Index)
		{
			Rectangle cellRect = OnLayoutGetDataCellRect(Index);
			if (cellRect.IsEmpty)
			{
				return false;
			}

			Rectangle clientRect = this.ClientRectangle;
			// Shifts the visible area into layout coordinates rather than shifting the cell, then
			// tests for overlap.
			clientRect.Offset(-ScrollPosition.X, -ScrollPosition.Y);
			return clientRect.IntersectsWith(cellRect);
		}

		/// <summary>
		/// Indices outside 0..CellCount-1 are ignored, so callers such as SetFocusIndex can pass -1
		/// freely.
		/// </summary>
		public void Invalidate(int CellIndex)
		{
			if (CellIndex < 0 || CellIndex >= this.CellCount)
				return;

			Rectangle rect = OnLayoutGetDataCellRect(CellIndex);
			if (rect != Rectangle.Empty)
			{
				// Adding ScrollPosition turns the layout rectangle into the client rectangle that
				// is invalidated.
				rect.Offset(ScrollPosition);
				Invalidate(rect);
			}
		}
		#endregion //Properties


		//-----------------------------------------------------------------------
		// Paint methods
		//-----------------------------------------------------------------------
		#region Paint methods

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		/// <summary>
		/// OnPaintBackground is empty and the control paints everything here, double-buffered.
		/// Order matters: background first, then cells, then the rubber band over the cells, then
		/// drag feedback on top.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Returns at once when the clip region starts beyond the display area, since no cell
			// can be there.
			if (	e.ClipRectangle.X >= this.DisplayRectangle.Width ||
				e.ClipRectangle.Y >= this.DisplayRectangle.Height)
			{
				return;
			}

			if (m_Background != null)
			{
				m_Background.Draw(e, ClientRectangle, Opacity);
			}
			
			OnLayoutDrawCells(e, ScrollPosition);

			if (m_MouseSelecting)
			{
				// The rubber-band rectangle is kept in layout coordinates and is shifted to client
				// coordinates for drawing.
				Rectangle rect = GetMouseSelectionRectangle();
				rect.Offset(ScrollPosition);
				OnPaintMouseSelectionFrame(e.Graphics, rect);
			}

			// Feedback is drawn only while a drop target index exists and its feedback is not
			// None.
			if (m_DragDropInfo != null && m_DragDropInfo.Index != -1 && m_DragDropInfo.DragDropFeedback != DragDropFeedback.None)
			{
				OnLayoutDragDropDrawFeedback(e, ScrollPosition, m_DragDropInfo);
			}
		}


		protected virtual void OnPaintMouseSelectionFrame(Graphics G, Rectangle Rect)
		{
			// fills background
			if (m_MouseSelectionBackgroundColor != Color.Transparent)
			{
				Brush b = new SolidBrush(m_MouseSelectionBackgroundColor);
				G.FillRectangle(b, Rect);
				b.Dispose();
			}

			// draws frame
			Pen p = new Pen(m_MouseSelectionFrameColor);
            // One is subtracted from the size because DrawRectangle covers width plus one pixels,
            // so the frame stays inside the filled area.
            G.DrawRectangle(p, Rect.X, Rect.Y, Rect.Width - 1, Rect.Height - 1);
			p.Dispose();
		}
		#endregion //Paint methods


		//-----------------------------------------------------------------------
		// Layout and scroll methods
		//-----------------------------------------------------------------------
		#region Layout and scroll methods

		protected override void OnLayout(LayoutEventArgs levent)
		{
			// don't let layout user changes
			if (	levent.AffectedControl == this &&
				this.IsEditing && !this.EndEdit(false))
			{
				// If committing fails, the edit is cancelled instead, so an edit of this control
				// is ended before it is laid out.
				this.EndEdit(true);
			}

			// Records each scroll bar's position as a fraction of its range before the base layout
			// changes the ranges, then re-applies that fraction. For example, min 0, max 999 and
			// LargeChange 100 give a range of 900, so a value of 450 is 0.5; if max becomes 1999,
			// the value is restored as 950.
			int hRange = this.HScrollBar.Maximum - this.HScrollBar.Minimum - this.HScrollBar.LargeChange + 1;
			int vRange = this.VScrollBar.Maximum - this.VScrollBar.Minimum - this.VScrollBar.LargeChange + 1;
			// VPercent holds the horizontal fraction and HPercent the vertical one; each is paired
			// with its own bar below.
			double VPercent = hRange > 0 ? (double)(this.HScrollBar.Value - this.HScrollBar.Minimum) / hRange : 0;
			double HPercent = vRange > 0 ? (double)(this.VScrollBar.Value - this.VScrollBar.Minimum) / vRange : 0;

			base.OnLayout (levent);

			this.HScrollBar.Value = this.HScrollBar.Minimum + (int)(VPercent * (this.HScrollBar.Maximum - this.HScrollBar.Minimum - this.HScrollBar.LargeChange + 1));
			this.VScrollBar.Value = this.VScrollBar.Minimum + (int)(HPercent * (this.VScrollBar.Maximum - this.VScrollBar.Minimum - this.VScrollBar.LargeChange + 1));
		}


		/// <summary>
		/// Normalizes the start and end points so width and height are never negative. For example,
		/// start (50, 80) and end (20, 100) give (20, 80, 30, 20) in layout coordinates.
		/// </summary>
		protected Rectangle GetMouseSelectionRectangle()
		{
			Rectangle rect = new Rectangle(	Math.Min(m_MouseSelectStartPoint.X, m_MouseSelectEndPoint.X),
										Math.Min(m_MouseSelectStartPoint.Y, m_MouseSelectEndPoint.Y),
										Math.Abs(m_MouseSelectStartPoint.X - m_MouseSelectEndPoint.X),
										Math.Abs(m_MouseSelectStartPoint.Y - m_MouseSelectEndPoint.Y));			
			return rect;
		}


		/// <summary>
		/// Clamps each axis to the range 0..max, where max is the larger of the scroll area and the
		/// display size. For example, X of -5 becomes 0.
		/// </summary>
		protected Point GetValidClientPoint(Point InPoint)
		{
			int maxX = Math.Max(ScrollAreaSize.Width, DisplayRectangle.Width);
			int maxY = Math.Max(ScrollAreaSize.Height, DisplayRectangle.Height);

			if (InPoint.X < 0)
			{
				InPoint.X = 0;
			}
			else if (InPoint.X > maxX)
			{
				InPoint.X = maxX;
			}
			
			if (InPoint.Y < 0)
			{
				InPoint.Y = 0;
			}
			else if (InPoint.Y > maxY)
			{
				InPoint.Y = maxY;
			}

			return InPoint;
		}

		private void UpdateMouseSelection(Point NewPoint)
		{
			// Moves of the mouse that do not change the clamped end point cost nothing.
			NewPoint = GetValidClientPoint(NewPoint);

			if (NewPoint != m_MouseSelectEndPoint)
			{
				// invalidate old selection
				Rectangle oldRect = GetMouseSelectionRectangle();
				oldRect.Offset(ScrollPosition);
				// The old band area is invalidated before the end point changes, since afterwards
				// its rectangle can no longer be computed.
				Invalidate(oldRect);

				m_MouseSelectEndPoint = NewPoint;

				// Restores the selection snapshot taken before banding began, so shrinking the
				// band deselects cells it no longer covers.
				Selection.Set(m_PreMouseSelectSelection);

				int[] newSelection = OnLayoutGetIndices(GetMouseSelectionRectangle());
				if (newSelection != null && newSelection.Length > 0)
				{
					ArrayList al = new ArrayList();
					int t;
					for (int i = 0; i < newSelection.Length; i++)
					{
						t = newSelection[i];
						if (IsSelectableIndex(t))
						{
							al.Add(t);
						}
					}
					newSelection = (int[])al.ToArray(typeof(int));
				}

				if (newSelection != null && newSelection.Length > 0)
				{
					if (Selection.AllowMultipleSelection)
					{
						Selection.Add(newSelection);
						// In multi-selection mode the focus moves to the first banded cell without
						// replacing the selection just built.
						SetFocusIndex(newSelection[0], false);
					}
					else
					{
						// In single-selection mode, focusing with a selection update leaves only
						// that cell selected.
						SetFocusIndex(newSelection[0], true);
					}
				}

				Invalidate();
			}
		}
		#endregion //Layout and scroll methods


		//-----------------------------------------------------------------------
		// Selection and Marking methods
		//-----------------------------------------------------------------------
		#region Selection and Marking methods
	
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int FocusIndex
		{
			get { return m_FocusIndex; }
			set { SetFocusIndex(value, true);}
		}

		public bool HighlightFocusCell
		{
			set 
			{
				m_HighlightFocusCell = value;
				Invalidate();
			}
			get { return m_HighlightFocusCell;}
		}



		/// <summary>
		/// Does nothing when the index is unchanged. A non-selectable index is refused silently,
		/// and a pending edit that will not end keeps the old focus. Both the old and new cells are
		/// repainted. With bUpdateSelection, the Shift anchor resets and the selection becomes the
		/// focused cell alone, or empty when out of range.
		/// </summary>
		protected void SetFocusIndex(int Index, bool bUpdateSelection)
		{
			if (m_FocusIndex != Index)
			{
				if (Index >= 0)
				{
					if (IsSelectableIndex(Index) == false)
						return;
				}

				if (IsEditing && !EndEdit(false))
					return;

				Invalidate(m_FocusIndex);
				m_FocusIndex = Index;
				Invalidate(m_FocusIndex);

				if (bUpdateSelection)
				{
					m_ShiftKeySelStart = -1;
					if (Index >= 0 && Index < CellCount)
					{
						Selection.Set(Index);
					}
					else
					{
						Selection.Clear();
					}
				}

				// Runs last so that overrides see the final focus and selection.
				OnFocusIndexChanged();
			}
		}


		protected virtual void OnFocusIndexChanged()
		{
			int index = FocusIndex;
			// Writing only when the position differs stops the loop of PositionChanged, then
			// SyncPosition, then FocusIndex, because the repeat assignment is a no-op in
			// SetFocusIndex.
			if (index >= 0 &&
				this.m_CurrencyManager != null && this.m_CurrencyManager.Position != index)
				this.m_CurrencyManager.Position = index;
		}


		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ISelection Selection
		{
			get
			{
				return m_Selection;
			}
			// The old selection is unhooked so that its changes stop repainting this control; the
			// new one is bounded by the current cell count.
			set
			{
				if (m_Selection != null)
				{
					m_Selection.Changed -= new EventHandler(OnSelectionChanged);
				}

				m_Selection = value;
				
				if (m_Selection != null)
				{
					m_Selection.Changed += new EventHandler(OnSelectionChanged);
					m_Selection.Maximum = this.CellCount;
				}
			}
		}


		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ISelection Marks
		{
			get
			{
				return m_Marks;
			}
			// Marks starts as null; once assigned, its changes only trigger a repaint.
			set
			{
				if (m_Marks != null)
				{
					m_Marks.Changed -= new EventHandler(OnMarksChanged);
				}

				m_Marks = value;

				if (m_Marks != null)
				{
					m_Marks.Changed += new EventHandler(OnMarksChanged);
					m_Marks.Maximum = this.CellCount;
				}
			}
		}

		private void OnSelectionChanged(object sender, EventArgs e)
		{
			Invalidate();
		}


		private void OnMarksChanged(object sender, EventArgs e)
		{
			Invalidate();
		}


		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
			// Repaints on focus changes so that layouts can draw focus differently.
			Invalidate();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Invalidate();
		}
		#endregion //Selection methods


		//-----------------------------------------------------------------------
		// Drag & Drop methods
		//-----------------------------------------------------------------------
		#region Drag & Drop methods
		protected virtual void OnItemDrag(object sender, ItemDragEventArgs e)
		{
			// e.Item must be a HitTestInfo; an index of -1 means the press was not on a cell and
			// no drag starts.
			int index = ((HitTestInfo)e.Item).Index;
			if (index == -1)
				return;

			Image dragImage = null;
			StartDragEventArgs args = new StartDragEventArgs(Selection.Selected);
			args.Tag = ((HitTestInfo)e.Item).Cell;
			// A StartDrag handler can veto the drag by setting AllowedEffects to None, or supply
			// its own data and image.
			OnStartDrag(args);
			if (args.AllowedEffects == DragDropEffects.None)
				return;

			if (args.Data == null)
			{
				DataObjectEventArgs dataObjectArgs = new DataObjectEventArgs(Selection.Selected);
				dataObjectArgs.Tag = ((HitTestInfo)e.Item).Cell;
				OnSupplyDataObject(dataObjectArgs);
				if (dataObjectArgs.DataObject != null)
					args.Data = dataObjectArgs.DataObject;
			}

			// Without a handler-supplied image, a composite of the selected indices is built by
			// GetDragImage.
			if (args.Image == null)
			{
				dragImage = GetDragImage(args.Indices);
			}
			else
			{
				dragImage = args.Image;
			}

			if (dragImage != null)
			{
				// An image larger than 256 pixels in either direction is redrawn into a new bitmap
				// at the size ObjectAlign.FillWithRatio computes for a 256 by 256 box.
				if (dragImage.Width > 256 || dragImage.Height > 256)
				{
					Size size = ObjectAlign.FillWithRatio(dragImage.Size, new Size(256,256));

					Bitmap bmp = new Bitmap(size.Width, size.Height);

					Graphics g = Graphics.FromImage(bmp);
					g.DrawImage(dragImage, 0, 0, size.Width, size.Height);
					g.Dispose();
					m_TransparentDrag.StartDrag(bmp, bmp.Size.Width / 2, -10);
				}
				else
				{
					m_TransparentDrag.StartDrag(dragImage, dragImage.Size.Width / 2, -10);
				}
			}
			
			// DoDragDrop blocks until the drop ends. m_MouseDragging is true for that span, and
			// the stored mouse-down is then cleared so later click or menu handling does not reuse
			// the drag's press.
			if (args.Data != null)
			{
				m_MouseDragging = true;
				DoDragDrop(args.Data, args.AllowedEffects);
				m_MouseDownEventArgs = null;
				m_MouseDragging = false;
			}

			// Runs even when no data was supplied, ending the drag image that may have been
			// started above.
			m_TransparentDrag.CompleteDrag();
		}


		protected virtual void OnStartDrag(StartDragEventArgs e)
		{
			if (this.StartDrag != null)
			{
				this.StartDrag(this, e);
			}
		}


		protected virtual void OnSupplyDataObject(DataObjectEventArgs e)
		{
			if (this.SupplyDataObject != null)
			{
				this.SupplyDataObject(this, e);
			}
		}


		protected override void OnDragEnter(DragEventArgs e)
		{
			// Created before anything else so that OnDragLeave and OnDragOver always find an
			// object, even when there is no IndexDragAccept handler.
			m_DragDropInfo = new DragDropTestInfo();
			base.OnDragEnter(e);

			if (AllowDrop && IndexDragAccept != null)
			{
				// Convert point from e.X & e.Y to control coordinate system and from device to layout coordinate system
				Point Offset = PointToClient(new Point(e.X, e.Y));
				// Screen point to client with PointToClient, then client to layout by subtracting
				// ScrollPosition.
				Offset.Offset(-ScrollPosition.X, -ScrollPosition.Y);

				m_DragOverInfo = OnLayoutDragDropTest(Offset);

				// A clone is used, so later edits to the painted target do not alter the raw
				// hit-test result.
				m_DragDropInfo = (DragDropTestInfo)m_DragOverInfo.Clone();

				IndexDragEventArgs idea = new IndexDragEventArgs(	m_DragOverInfo.Index,
														m_DragOverInfo.Cell,
														m_DragOverInfo.DragDropFeedback,
														e);

				IndexDragAccept(this, idea);

				// The handler's feedback choice replaces the layout's suggestion for painting.
				m_DragDropInfo.DragDropFeedback = idea.DragDropFeedback;

				if (m_DragDropInfo.Index > -1)
					Invalidate();
			}
		}


		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			
			// Repaints only if a target was shown, then drops both records so OnPaint draws no
			// feedback.
			if (m_DragDropInfo.Index > -1)
				Invalidate();
			
			m_DragOverInfo = null;
			m_DragDropInfo = null;
		}


		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver (e);

			if (AllowDrop && IndexDragAccept != null)
			{
				// Convert point from e.X & e.Y to control coordinate system and from device to layout coordinate system
				Point Offset = PointToClient(new Point(e.X, e.Y));
				Offset.Offset(-ScrollPosition.X, -ScrollPosition.Y);

				m_DragOverInfo = OnLayoutDragDropTest(Offset);

				IndexDragEventArgs idea = new IndexDragEventArgs(	m_DragOverInfo.Index,
														m_DragOverInfo.Cell,
														m_DragOverInfo.DragDropFeedback,
														e);

				IndexDragAccept(this, idea);

				// If the view-level handler left the effect at None, the target cell gets its own
				// chance to accept.
				if (idea.DragEventArgs.Effect == DragDropEffects.None &&
					idea.Cell != null)
				{
					idea.Cell.OnIndexDragAccept(idea);
				}


				// The painted target is updated only when the index or feedback changed, and the
				// old target cell is repainted first.
				if (m_DragDropInfo.Index != m_DragOverInfo.Index ||
					m_DragDropInfo.DragDropFeedback != idea.DragDropFeedback)
				{
					if (m_DragDropInfo.Index >= 0)
					{
						Invalidate(m_DragDropInfo.Index);
					}

					// d.feedback potentially changed

					m_DragDropInfo.DragDropFeedback = idea.DragDropFeedback;
					// A None feedback clears the target index, so OnPaint stops drawing feedback.
					if (m_DragDropInfo.DragDropFeedback != DragDropFeedback.None)
					{
						m_DragDropInfo.Index = m_DragOverInfo.Index;				
						m_DragDropInfo.Cell = m_DragOverInfo.Cell;
					}
					else
					{
						m_DragDropInfo.Index = -1;
						m_DragDropInfo.Cell = null;
					}
				}

				Invalidate();
			}
		}


		protected override void OnGiveFeedback(GiveFeedbackEventArgs gfbevent)
		{
			base.OnGiveFeedback (gfbevent);
			// The drag loop raises this event repeatedly while DoDragDrop runs, so
			// m_TransparentDrag.MoveDrag is called on each one.
			gfbevent.UseDefaultCursors = true;
			m_TransparentDrag.MoveDrag();
		}


		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);
			if (IndexDragDrop != null)
			{
				Point p = PointToClient(new Point(e.X, e.Y));
				p.Offset(-ScrollPosition.X, -ScrollPosition.Y);
				// The drop point is hit-tested again, so IndexDragDrop receives the layout's own
				// feedback rather than the one chosen in IndexDragAccept.
				DragDropTestInfo test = OnLayoutDragDropTest(p);

				IndexDragDrop(this, new IndexDragEventArgs(	test.Index, test.Cell, test.DragDropFeedback, e));
			}

			// Clearing the drop info and repainting removes the drop feedback.
			m_DragDropInfo = null;
			Invalidate();
		}

		#endregion //Drag & Drop methods


		//-----------------------------------------------------------------------
		// Images methods
		//-----------------------------------------------------------------------
		#region Images methods

		public virtual Image GetDragImage(int[] Indices)
		{
			ArrayList cellImages = new ArrayList();
			int cellWidth = 0;
			int cellHeight = 0;

			// At most 25 cells are rendered; tooManyCells records that some were left out.
			int count = Math.Min(Indices.Length, 25);
			bool tooManyCells = count < Indices.Length;

			// aggregate data
			for (int i = 0; i < count; i++)
			{
				Image image = OnLayoutGetDragImage(Indices[i]);
				if (image != null)
				{
					cellWidth = Math.Max(cellWidth, image.Width);
					cellHeight = Math.Max(cellHeight, image.Height);
					cellImages.Add(image);
				}
			}

			// Cells without an image are skipped, so the grid is sized from the images actually
			// collected; none at all returns null and no drag image is shown.
			count = cellImages.Count;
			if (count == 0)
			{
				return null;
			}

			// aggregate computation
			int cols = (int)Math.Ceiling(Math.Sqrt(count));
			int rows = (count + cols - 1) / cols;
			
			Bitmap bm = new Bitmap(cols * cellWidth, rows * cellHeight);

			Rectangle renderRect = new Rectangle(0, 0, cellWidth, cellHeight);
			Graphics g = Graphics.FromImage(bm);

			// draws background
			if (Background != null)
			{
				Rectangle clientRect = new Rectangle(new Point(0,0), bm.Size);
				// The view's background renderer is reused with a PaintEventArgs built around the
				// bitmap's Graphics.
				Background.Draw(new PaintEventArgs(g, clientRect), clientRect, this.Opacity);
			}
			else
			{
				Brush brush = new SolidBrush(System.Drawing.Color.White);
				g.FillRectangle(brush, new Rectangle(new Point(0,0), bm.Size));brush.Dispose();
			}

			
			// draw each image
			for (int r = 0; r < rows; r++)
			{
				//
				// fade out effect
				//
				ImageAttributes fadeOutAttributes = null;
				if (tooManyCells)
				{
					// When cells were left out, the last two rows fade: Matrix33 scales alpha to
					// 0.4 on the second-to-last row and 0.2 on the last.
					if (r == rows - 1 || r == rows - 2)
					{
						fadeOutAttributes = new ImageAttributes();
						ColorMatrix matrix = new ColorMatrix();
						matrix.Matrix33 = 0.4f;
						if (r == rows - 1)
						{
							matrix.Matrix33 = 0.2f;
						}
						fadeOutAttributes.SetColorMatrix(matrix);
					}
				}

				for (int c = 0; c < cols; c++)
				{
					int imageIndex = cols * r + c;
					// The last row may be partly filled, so the loop stops at the image count.
					if (imageIndex >= count)
					{
						break;
					}

					Image image = (Image)cellImages[imageIndex];

					if (fadeOutAttributes == null)
					{
						// draw original
						g.DrawImage(image, renderRect);
					}
					else
					{
						// draw faded out
						g.DrawImage(image, renderRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, fadeOutAttributes);
					}

					renderRect.X += renderRect.Width;
				}

				// After each row, X returns to 0 and Y advances by one cell height.
				renderRect.X = 0;
				renderRect.Y += renderRect.Height;
			}
			
			g.Dispose();
			return bm;
		}


		public virtual Image GetCellImage(int Index)
		{
			return OnLayoutGetCellImage(Index);
		}
		#endregion //Images methods


		//-----------------------------------------------------------------------
		// DragDrop feedback
		//-----------------------------------------------------------------------
		#region DragDrop feedback

		public delegate void DrawDragDropFeedbackEventHandler(object sender, Graphics g, Rectangle Bounds, int Index, DragDropFeedback Feedback);


		/// <summary>
		/// Raises DrawDragDropFeedback with the given graphics, bounds, index and feedback; nothing
		/// happens without a subscriber.
		/// </summary>
		public virtual void OnDrawDragDropFeedback(Graphics g, Rectangle Bounds, int Index, DragDropFeedback Feedback)
		{
			if (this.DrawDragDropFeedback != null)
			{
				this.DrawDragDropFeedback(this, g, Bounds, Index, Feedback);
			}
		}
		#endregion //DragDrop feedback


		//-----------------------------------------------------------------------
		// Context Menu
		//-----------------------------------------------------------------------
		#region Context Menu

		private void OnContextMenuPopup(object sender, EventArgs e)
		{
			// Uses the last mouse-down position; with none stored, the menu keeps its previous
			// items.
			if (m_MouseDownEventArgs == null)
				return;

			HitTestInfo hti = HitTest(new Point(m_MouseDownEventArgs.X, m_MouseDownEventArgs.Y));
			Menu.MenuItemCollection mics = this.ContextMenu.MenuItems;
			// Items are cleared before every popup, so a click that hits nothing shows an empty
			// menu.
			mics.Clear();
			if (hti.IsHit)
			{
				IndexContextMenuItemsCancelEventArgs args =
					new IndexContextMenuItemsCancelEventArgs(
					hti.Index,
					hti.Cell,
					CellMouseEventArgs(m_MouseDownEventArgs, hti.CellPoint));
				// The hit cell adds its items first; if it sets Cancel, CellContextMenu is not
				// raised.
				hti.Cell.OnContextMenuItems(args);

				GalrozaMenuItemList ml = args.ContextMenuItems;
				if (ml != null && ml.Count > 0)
				{
					for (int i = 0; i < ml.Count; i++)
					{
						mics.Add(ml[i]);
					}
				}

				//handle event for each cell
				if (!args.Cancel)
				{
					// A fresh args object is built, so CellContextMenu handlers start from new
					// arguments rather than the cell's.
					args =
						new IndexContextMenuItemsCancelEventArgs(
						hti.Index,
						hti.Cell,
						CellMouseEventArgs(m_MouseDownEventArgs, hti.CellPoint));
					OnCellContextMenu(args);

					ml = args.ContextMenuItems;
					if (ml != null && ml.Count > 0)
					{
						for (int i = 0; i < ml.Count; i++)
						{
							mics.Add(ml[i]);
						}
					}
				}
			}
		}


		protected virtual void OnCellContextMenu(IndexContextMenuItemsCancelEventArgs e)
		{
			if (this.CellContextMenu != null)
			{
				this.CellContextMenu(this, e);
			}
		}
		#endregion //Context Menu


		//-----------------------------------------------------------------------
		// ToolTip
		//-----------------------------------------------------------------------
		#region ToolTip

		[DefaultValue(false)]
		[Category("Apperance")]
		[Description("Enable ToolTip support.")]
		public virtual bool ToolTipActive
		{
			// Enables or disables all tooltips of this control through the shared ToolTip.
			set { m_ToolTip.Active = value; }
			get { return m_ToolTip.Active; }
		}

		[Category("Apperance")]
		[Description("The ToolTip text.")]
		public string ToolTipText
		{
			// Sets the one tooltip text for the whole control; OnMouseDown sets it to null while
			// tooltips are active.
			set { m_ToolTip.SetToolTip(this, value); }
			get { return m_ToolTip.GetToolTip(this); }
		}


		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolTip ToolTip
		{
			get { return m_ToolTip; }
		}

		/// <summary>
		/// Raises CellToolTip so handlers can fill or cancel the per-cell tooltip arguments.
		/// </summary>
		public virtual void OnGetToolTipText(IndexToolTipCancelEventArgs Args)
		{
			if (this.CellToolTip != null)
			{
				this.CellToolTip(this, Args);
			}
		}

		#endregion //ToolTip


		//-----------------------------------------------------------------------
		// Edit methods
		//-----------------------------------------------------------------------
		#region Edit methods

		public virtual bool IsEditing
		{
			// Editing is in progress exactly while m_EditCell is non-null.
			get { return m_EditCell != null; }
		}


		/// <summary>
		/// Fails when an edit is already running, when there is no cell, when the cell cannot edit,
		/// or when a CellStartEdit handler cancels. Otherwise the cell creates the edit control and
		/// the view hosts it.
		/// </summary>
		public virtual bool StartEdit(int Index, object StartEditValue)
		{
			if (this.IsEditing)
				return false;

			IGCell cell = OnLayoutGetCell(Index);
			if (cell != null)
			{
				if (cell.CanEdit == false)
				{
					return false;
				}

				IndexCancelEventArgs args = new IndexCancelEventArgs(Index, cell);
				OnCellStartEdit(args);
				if (args.Cancel)
				{
					return false;
				}

				if (cell.StartEdit(Index, StartEditValue, out m_EditControl))
				{
					m_EditCell = cell;

					// update control bounds
					Rectangle rect = OnLayoutGetDataCellRect(Index);
					// The cell positions the control relative to itself, and the cell's layout
					// rectangle plus ScrollPosition are added to get client coordinates. For
					// example, (2, 3) inside a cell at layout (100, 400) with scroll (0, -300)
					// lands at (102, 103).
					m_EditControl.Location = new Point(m_EditControl.Left + rect.Left + ScrollPosition.X, m_EditControl.Top + rect.Top + ScrollPosition.Y);
					this.Controls.Add(m_EditControl);
					// Leaving the edit control commits the edit, or cancels it if committing
					// fails.
					m_EditControl.LostFocus += new EventHandler(this.EditControl_LostFocus);
					m_EditControl.Show();
					m_EditControl.BringToFront();
					m_EditControl.Focus();
					return true;
				}
			}
			
			return false;
		}


		/// <summary>
		/// Returns true when nothing is being edited. The cell decides whether the edit may end; if
		/// it refuses, the control stays and false is returned.
		/// </summary>
		public virtual bool EndEdit(bool Cancel)
		{
			if (!IsEditing)
			{
				return true;
			}

			if (m_EditCell.EndEdit(Cancel))
			{
				// Unhooked before Focus() moves focus away from the edit control, which would
				// otherwise raise LostFocus and re-enter EndEdit.
				m_EditControl.LostFocus -= new EventHandler(this.EditControl_LostFocus);

				Focus();
				if (this.Controls.Contains(m_EditControl))
				{
					this.Controls.Remove(m_EditControl);
				}

				// The event reports FocusIndex, not the index passed to StartEdit; Cancel tells
				// handlers whether the edit was cancelled.
				IndexCancelEventArgs args = new IndexCancelEventArgs(FocusIndex, m_EditCell);
				args.Cancel = Cancel;
				OnCellEndEdit(args);
				// The fields are cleared only after CellEndEdit, so handlers still see IsEditing
				// as true.
				m_EditControl = null;
				m_EditCell = null;
				return true;
			}

			return false;
		}

		protected delegate bool EndEditHandler(bool Cancel);

		private void EditControl_LostFocus(object sender, EventArgs e)
		{
			// Commit first; if the cell refuses, cancel instead.
			if (!this.EndEdit(false))
				this.EndEdit(true);
		}


		public void OnCellStartEdit(IndexCancelEventArgs e)
		{
			if (this.CellStartEdit != null)
			{
				this.CellStartEdit(this, e);
			}
		}


		public void OnCellEndEdit(IndexCancelEventArgs e)
		{
			if (this.CellEndEdit != null)
			{
				this.CellEndEdit(this, e);
			}
		}
		#endregion //Edit methods


		//-----------------------------------------------------------------------
		// Mouse methods
		//-----------------------------------------------------------------------
		#region Mouse methods

		private enum MouseClickState
		{
			/// <summary>
			/// NoClick raises nothing, Click raises OnClick on mouse up, and WaitDoubleClick starts
			/// the timer on mouse up so OnClick fires only if no second press follows.
			/// </summary>
			NoClick = 0,
			Click = 1,
			WaitDoubleClick = 2
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			// Clears the hover hit information each time the pointer enters.
			m_MouseMoveHitTestInfo = new HitTestInfo();
		}


		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// mouse press kills the tooltip
			if (this.ToolTipActive)
			{
				// Pressing the mouse clears the tooltip text.
				this.ToolTipText = null;
			}

			m_MouseClickState = MouseClickState.NoClick;
			// On the second press of a double click, the pending single click is cancelled and the
			// double click is raised. The return keeps the first press's stored arguments and
			// skips selection changes.
			if (e.Clicks == 2)
			{
				m_DoubleClickTimer.Enabled = false;
				OnDoubleClick(new EventArgs());
				return;
			}

			// remember if control has focus
			bool focused = Focused;

			// lets get focus if we don't have it already
			if (!focused)
			{
				Focus();
			}

			int oFocusIndex = FocusIndex;

			HitTestInfo hti = HitTest(new Point(e.X, e.Y));
			// Selection changes only for a hit data cell whose index is selectable and whose cell
			// accepts selection at the pressed point.
			if (hti.IsHit && hti.IsDataCell && IsSelectableIndex(hti.Index))
			{
				if (hti.Cell.CanSelect(hti.Index, hti.CellPoint))
				{
					if (e.Button == MouseButtons.Left)
					{
						if (Control.ModifierKeys == Keys.None)
						{
							//
							// multiple selection
							// normal click of object that is already selected
							// cause deselecting of rest of the objects
							// but dragging of objects is needed
							// so we store info that the selection must be cleared
							// but this must happened onMouseUp
							// if during the dormant period the dragging
							// started, no selection must occur

							if (Selection.AllowMultipleSelection  && Selection.Contains(hti.Index))
							{
								//
								// already selected
								// wait for mouse up
								//

								m_ClearSelectionOnMouseUp = true;
								// Clicking an already-selected cell keeps the multi-selection so a
								// drag can carry all of it; OnMouseUp narrows the selection to
								// this cell if no drag intervened.
								Selection.Add(hti.Index);
								SetFocusIndex(hti.Index, false);
							}
							else
							{
								//
								// not selected yet
								// normal click core actiion
								//

								SetFocusIndex(hti.Index, true);
							}
						}
						else if ((Control.ModifierKeys & Keys.Control) != 0)
						{
							if (Selection.AllowMultipleSelection)
							{
								// simple selection switch
								SetFocusIndex(hti.Index, false);

								if (Selection.Contains(hti.Index))
								{
									Selection.Remove(hti.Index);
								}
								else
								{
									Selection.Add(hti.Index);
								}

								Invalidate(hti.Index);
							}
							else
							{
								// no ctrl support, normal click core actiion
								SetFocusIndex(hti.Index, true);
							}
						}
						else if ((Control.ModifierKeys & Keys.Shift) != 0)
						{
							if (Selection.AllowMultipleSelection)
							{
								// shift selection
								int StartIndex = FocusIndex;
								// With no focused cell, the Shift range starts at index 0. The
								// focus itself is not moved to the clicked cell.
								if (StartIndex < 0)
								{
									StartIndex = 0;
								}

								// The selection is rebuilt from the layout's range, keeping only
								// selectable indices.
								Selection.Clear();

								int[] m = OnLayoutGetIndexRange(StartIndex, hti.Index);
								
								foreach(int i in m)
								{
									if (IsSelectableIndex(i))
									{
										Selection.Add(i);
									}
								}
								Invalidate();
							}
							else
							{
								// no ctrl support, normal click core actiion
								SetFocusIndex(hti.Index, true);
							}
						}
					}
					else if (e.Button == MouseButtons.Right)
					{
						// A right-click inside a multi-selection moves focus but keeps the
						// selection; on an unselected cell it selects just that cell.
						if (FocusIndex != hti.Index)
						{
							if (Selection.Contains(hti.Index))
							{
								// don't clear selection
								m_ClearSelectionOnMouseUp = false;
								Selection.Add(hti.Index);
								SetFocusIndex(hti.Index, m_ClearSelectionOnMouseUp);
							}
							else
							{
								// normal click action
								SetFocusIndex(hti.Index, true);
							}
						}
					}
				}
			}
			else if (hti.IsDataCell && e.Button == MouseButtons.Left && Control.ModifierKeys == Keys.None)
			{
				// clicked outside cells
				SetFocusIndex(-1, true);
			}



			if (hti.IsHit)
			{
				// Every hit cell receives the press in cell-relative coordinates, whatever
				// happened to the selection.
				hti.Cell.OnMouseDown(new IndexMouseEventArgs(hti.Index, hti.Cell, hti.CellPoint, CellMouseEventArgs(e, hti.CellPoint)));
			}

			// if not double, single
			if (e.Clicks == 1 && e.Button == MouseButtons.Left && hti.IsHit)
			{
				// Already focused: a data cell whose focus did not change waits for a possible
				// double click, while a non-data hit clicks at once. Not focused: only a non-data
				// hit clicks, so the press that focuses the control raises no click on a cell.
				if (focused)
				{
					// if it has focus
					// we give to click only if object is not disable (gray) and the focusindex hasn't changed

					if (hti.IsDataCell)
					{
						if (oFocusIndex == FocusIndex)
						{
							// no focus change, we want click event
							m_MouseClickState = MouseClickState.WaitDoubleClick;
						}
					}
					else
					{
						m_MouseClickState = MouseClickState.Click;
					}
				}
				else
				{
					// unfocussed
					// we want click if clicked on non cell

					if (!hti.IsDataCell) 
					{
						// clicked non cell
						m_MouseClickState = MouseClickState.Click;
					}
				}
			}

			// store mouse down event & hittestinfo for delayed sent to DoubleClick or Click
			m_MouseDownHitTestInfo = hti;
			// Stored for delayed use by OnClick, OnDoubleClick, the context menu and OnItemDrag's
			// cleanup.
			m_MouseDownEventArgs = e;
		}



		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// Ends rubber banding and repaints the area the band covered.
			if (this.m_MouseSelecting)
			{
				Rectangle oldRect = GetMouseSelectionRectangle();
				oldRect.Offset(ScrollPosition);
				Invalidate(oldRect);
				this.m_MouseSelecting = false;
			}

			// SetFocusIndex ignores an unchanged index, so focus is cleared and restored to force
			// the selection down to that cell. For example, {2, 5, 7} with focus 5 becomes {5}.
			if (m_ClearSelectionOnMouseUp)
			{
				m_ClearSelectionOnMouseUp = false;
				int so = FocusIndex;
				SetFocusIndex(-1, true);
				SetFocusIndex(so, true);
			}

			switch(m_MouseClickState)
			{
				case MouseClickState.WaitDoubleClick:
					// The click is deferred until WaitDoubleClickTick, unless a second press
					// disables the timer first.
					m_DoubleClickTimer.Enabled = true;
					break;

				case MouseClickState.Click:
					OnClick(new EventArgs());
					break;
			}
		}

		private void WaitDoubleClickTick(object sender, EventArgs e)
		{
			// The timer is one-shot: it disables itself, then raises the delayed click.
			m_DoubleClickTimer.Enabled = false;
			OnClick(new EventArgs());
		}


		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);

			if (m_MouseDownEventArgs != null)
			{
				// The stored press point is hit-tested again, because scrolling or layout may have
				// changed since the press.
				HitTestInfo hti = HitTest(new Point(m_MouseDownEventArgs.X, m_MouseDownEventArgs.Y));
				if (hti.IsHit)
				{
					IndexMouseCancelEventArgs args =
						new IndexMouseCancelEventArgs(
						hti.Index,
						hti.Cell,
						m_MouseDownEventArgs);
					
					// CellClick is raised only for data cells, and its Cancel stops the cell's own
					// OnClick.
					if (hti.IsDataCell)
						OnCellClick(args);

					if (!args.Cancel)
					{
						// if not canceled handle by cell
						hti.Cell.OnClick(new IndexMouseEventArgs(hti.Index, hti.Cell, hti.CellPoint, CellMouseEventArgs(m_MouseDownEventArgs, hti.CellPoint)));
					}
				}
			}
		}


		//
		// OnCellClick
		//
		protected virtual void OnCellClick(IndexMouseCancelEventArgs e)
		{
			if (this.CellClick != null)
			{
				this.CellClick(this, e);
			}
		}


		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);

			// Reuses the stored press, which OnMouseDown kept from the first click because the
			// second press returns early.
			HitTestInfo hti = HitTest(new Point(m_MouseDownEventArgs.X, m_MouseDownEventArgs.Y));
			if (hti.IsHit)
			{
				IndexMouseCancelEventArgs args =
					new IndexMouseCancelEventArgs(
					hti.Index,
					hti.Cell,
					m_MouseDownEventArgs);
				
				// Follows the same rules as OnClick: only data cells raise CellDoubleClick, and
				// its Cancel stops the cell's OnDoubleClick.
				if (hti.IsDataCell)
					OnCellDoubleClick(args);

				if (!args.Cancel)
				{
					// if not canceled handle by cell
					hti.Cell.OnDoubleClick(new IndexMouseEventArgs(hti.Index, hti.Cell, hti.CellPoint, CellMouseEventArgs(m_MouseDownEventArgs, hti.CellPoint)));
				}
			}
		}


		//
		// OnCellDoubleClick
		//
		protected virtual void OnCellDoubleClick(IndexMouseCancelEventArgs e)
		{
			if (this.CellDoubleClick != null)
			{
				this.CellDoubleClick(this, e);
			}
		}



		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel (e);

			if (Control.ModifierKeys == Keys.None)
			{
				// normal mouse wheel scroll

				try
				{
					// Only whole notches of 120 or more scroll, and partial deltas are ignored.
					// The step is 20 pixels times the system scroll lines in the direction of the
					// delta; with 3 lines, one notch up adds 60. The result is clamped to the
					// range -MaximumVScroll..0.
					if (e.Delta >= 120 || e.Delta <= -120)
					{
						int y = ScrollPosition.Y + 20 * SystemInformation.MouseWheelScrollLines * Math.Sign(e.Delta);
						if (y > 0)
						{
							y = 0;
						}
						if (y < -MaximumVScroll)
						{
							y = -MaximumVScroll;
						}

						ScrollPosition = new Point(ScrollPosition.X, y);
					}
				}
				catch
				{
				}
			}
		}


		protected override void OnScrollPositionChanged(ScrollPositionChangedEventArgs e)
		{
			base.OnScrollPositionChanged (e);

			// While banding, scrolling moves content under a still pointer, so the band end is
			// recomputed from the current mouse position in layout coordinates.
			if (m_MouseSelecting)
			{
				Point p = PointToClient(Control.MousePosition);
				p.Offset(-ScrollPosition.X, -ScrollPosition.Y);
				UpdateMouseSelection(p);
			}
		}
		#endregion //Mouse methods


		//-----------------------------------------------------------------------
		// Keys
		//-----------------------------------------------------------------------
		#region Keys

		protected MouseEventArgs CellMouseEventArgs(MouseEventArgs e, Point CellPoint)
		{
			// Keeps the button, clicks and delta, and replaces the location with the cell-relative
			// point.
			return new MouseEventArgs(e.Button, e.Clicks, CellPoint.X, CellPoint.Y, e.Delta);
		}


		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public HandledKeys HandledKeys
		{
			set { m_HandledKeys = value; }
			get { return m_HandledKeys; }
		}


		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);

			// Key-down work, including navigation, is done by HandleKeys, which ProcessCmdKey also
			// calls for Tab.
			HandleKeys(e);
		}


		protected virtual void OnKeyDown(IndexKeyCancelEventArgs e)
		{
			if (this.CellKeyDown != null)
			{
				this.CellKeyDown(this, e);
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp (e);

			// Key-up goes to the focused cell unless a CellKeyUp handler cancels it.
			if (this.FocusIndex > -1)
			{
				IGCell cell = OnLayoutGetCell(this.FocusIndex);
				if (cell != null)
				{
					IndexKeyCancelEventArgs args =
						new IndexKeyCancelEventArgs(
						this.FocusIndex,
						cell,
						e);

					OnKeyUp(args);

					if (!args.Cancel)
					{
						cell.OnKeyUp(new IndexKeyEventArgs(this.FocusIndex, cell, e));
					}
				}
			}
		}


		protected virtual void OnKeyUp(IndexKeyCancelEventArgs e)
		{
			if (this.CellKeyUp != null)
			{
				this.CellKeyUp(this, e);
			}
		}


		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);
			
			// Characters in this list return early and never reach CellKeyPress or the focused
			// cell.
			if (e.KeyChar == 0x9 || e.KeyChar == 0xD || e.KeyChar == 0x3 || e.KeyChar == 0x16 || e.KeyChar == 0x18)
			{
				// disregard keys passed to formview editor
				return;
			}

			if (this.FocusIndex > -1)
			{
				IGCell cell = OnLayoutGetCell(this.FocusIndex);
				if (cell != null)
				{
					IndexKeyPressCancelEventArgs args =
						new IndexKeyPressCancelEventArgs(
						this.FocusIndex,
						cell,
						e);

					// The view-level CellKeyPress runs first; its Cancel stops the cell's
					// OnKeyPress.
					OnKeyPress(args);

					if (!args.Cancel)
					{
						cell.OnKeyPress(new IndexKeyPressEventArgs(this.FocusIndex, cell, e));
					}
				}
			}
		}
		

		protected virtual void OnKeyPress(IndexKeyPressCancelEventArgs e)
		{
			if (this.CellKeyPress != null)
			{
				this.CellKeyPress(this, e);
			}
		}

		
		/// <summary>
		/// Escape cancels the edit and Enter commits it, each consumed only when the matching
		/// HandledKeys flag is set and the edit actually ends.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			//
			// OnKeyDown gets called for any key EXCEPT when:
			//
			//     Escape, End user is editing, handler catches keystroke. 
			//     Enter, End user is editing, handler catches keystroke. 
			//     Tab, never 
			//

			//
			// this handler is called first
			// this is the only chance we can handle escape or arrows key without button (because of ProcessCmdKey issues)
			//
			if (keyData == Keys.Escape &&
				((this.HandledKeys & HandledKeys.Escape) == HandledKeys.Escape) &&
				this.IsEditing &&
				this.EndEdit(true))
			{
				return true;
			}


			if (keyData == Keys.Enter &&
				((this.HandledKeys & HandledKeys.Enter) == HandledKeys.Enter) &&
				this.IsEditing &&
				this.EndEdit(false))
			{
				return true;
			}

			// While editing with the Tab flag set, Tab is always consumed. If commit fails, it is
			// passed on to HandleKeys, where the focused cell may handle it.
			if (keyData == Keys.Tab &&
				((this.HandledKeys & HandledKeys.Tab) == HandledKeys.Tab) &&
				this.IsEditing)
			{
				if (this.EndEdit(false))
				{
					return true;
				}

				this.HandleKeys(new KeyEventArgs(keyData));
				return true;
			}

			// Returning false during editing lets Delete continue through normal message
			// processing to the edit control.
			if (keyData == Keys.Delete && this.IsEditing)
			{
				return false;
			}


			return base.ProcessCmdKey (ref msg, keyData);
		}


		protected override bool IsInputKey(Keys keyData)
		{
			// Handled keys are reported as input keys, so WinForms delivers them to OnKeyDown
			// instead of using them for focus navigation.
			if (IsHandledKey(keyData))
			{
				return true;
			}

			return base.IsInputKey (keyData);
		}


		protected virtual bool IsHandledKey(Keys keyData)
		{
			// Shift is masked off, so Shift plus an arrow also counts, while Ctrl or Alt
			// combinations do not match.
			switch(keyData & ~Keys.Shift) // always omits shift
			{
				case Keys.Right:
				case Keys.Left:
				case Keys.Down:
				case Keys.Up:
					{
						return ((this.HandledKeys & HandledKeys.Arrows) == HandledKeys.Arrows);
					}
			}

			return false;
		}


		protected virtual void HandleKeys(KeyEventArgs e)
		{
			// Either flag enables navigation for all navigation keys. With a focused cell,
			// CellKeyDown runs first, then the cell's OnKeyDown, and navigation happens only if
			// the cell left e.Handled false.
			if (((this.HandledKeys & HandledKeys.Arrows) == HandledKeys.Arrows) ||
				((this.HandledKeys & HandledKeys.PageDownUpHomeEnd) == HandledKeys.PageDownUpHomeEnd))
			{
				if (this.FocusIndex >= 0)
				{
					IGCell cell = OnLayoutGetCell(this.FocusIndex);
					if (cell != null)
					{
						IndexKeyCancelEventArgs args =
							new IndexKeyCancelEventArgs(
							this.FocusIndex,
							cell,
							e);

						OnKeyDown(args);

						if (!args.Cancel)
						{
							cell.OnKeyDown(new IndexKeyEventArgs(this.FocusIndex, cell, e));
							if (!e.Handled)
							{
								// focus cell didn't handle key event
								HandleKeyNavigation(e);
							}
						}
					}
				}
				else
				{
					// no object has focus, try navigate
					HandleKeyNavigation(e);
				}
			}
		}
		


		protected virtual void HandleKeyNavigation(KeyEventArgs e)
		{
			bool handled = true;
			int index = -1;
			Movement move = Movement.Right;

			// translate to movement info
			switch (e.KeyCode)
			{
				case Keys.Left:
					move = Movement.Left;
					break;

				case Keys.Right:
					move = Movement.Right;
					break;

				case Keys.Up:
					move = Movement.Up;
					break;

				case Keys.Down:
					move = Movement.Down;
					break;

				case Keys.PageUp:
					move = Movement.PageUp;
					break;

				case Keys.PageDown:
					move = Movement.PageDown;
					break;

				case Keys.Home:
					move = Movement.First;
					break;

				case Keys.End:
					move = Movement.Last;
					break;

				default:
					handled = false;
					break;
			}


			if (handled)
			{
				// The layout picks the target from the current focus; keys outside the switch
				// never query it.
				index = OnLayoutGetNext(FocusIndex, move);
			}


			if (index >= 0)
			{
				if (e.Shift && Selection.AllowMultipleSelection)
				{
					// The anchor is set on the first Shift move and kept across later ones. For
					// example, with focus 4, moving to 8 and then 12 selects range(4, 8) and then
					// range(4, 12).
					if (m_ShiftKeySelStart < 0)
					{
						m_ShiftKeySelStart = FocusIndex;
					}

					int [] ia = OnLayoutGetIndexRange(m_ShiftKeySelStart, index);
					ArrayList al = new ArrayList();
					for (int i = 0; i < ia.Length; i++)
					{
						if (IsSelectableIndex(ia[i]))
						{
							al.Add(ia[i]);
						}
					}
					Selection.Set((int[])al.ToArray(typeof(int)));

					// Focus follows the moving end without rewriting the range just set.
					SetFocusIndex(index, false);

				}
				else
				{
					// Without Shift or multi-selection, the selection becomes the new cell alone
					// and the anchor resets.
					FocusIndex = index;
				}
				ShowCell(index);

			}
			
			// Marks the key handled whenever it was a navigation key, even when no target cell
			// existed.
			e.Handled = handled;
		}


		#endregion //Keys


		//-----------------------------------------------------------------------
		// private members
		//-----------------------------------------------------------------------
		#region private members
		/// <summary>
		/// DataSource summary.
		/// </summary>
		private object m_DataSource;

		/// <summary>
		/// List object used to avoid extra casting List accessor.
		/// </summary>
		private IList m_ListCache;

		/// <summary>
		/// Current Cursor.
		/// </summary>
		private CurrencyManager m_CurrencyManager;

		/// <summary>
		/// Background appearance
		/// </summary>
		private IAreaRenderer m_Background;
		/// <summary>
		/// Current selection; its Changed event repaints the control, and its Maximum tracks
		/// CellCount.
		/// </summary>
		private ISelection m_Selection;
		/// <summary>
		/// Optional marks, null until assigned, repainting on change like the selection.
		/// </summary>
		private ISelection m_Marks;



		/// <summary>
		/// Focused cell index, or -1 when none; written only through SetFocusIndex, apart from the
		/// constructor.
		/// </summary>
		private int m_FocusIndex;

		/// <summary>
		/// Shift-navigation anchor, with -1 meaning none; reset whenever SetFocusIndex updates the
		/// selection.
		/// </summary>
		private int m_ShiftKeySelStart;

		/// <summary>
		/// Stored for layouts to read while drawing; setting it repaints the control.
		/// </summary>
		private bool m_HighlightFocusCell;
		protected HandledKeys m_HandledKeys;
		#endregion //private members


		//-----------------------------------------------------------------------
		// protected members
		//-----------------------------------------------------------------------
		#region protected members

		protected System.Windows.Forms.MouseEventArgs	m_MouseDownEventArgs;
		protected HitTestInfo							m_MouseDownHitTestInfo;
		/// <summary>
		/// Hover hit information, reset to an empty HitTestInfo on mouse enter.
		/// </summary>
		protected HitTestInfo							m_MouseMoveHitTestInfo;
		/// <summary>
		/// Set by a plain left press on an already-selected cell in multi-selection mode; OnMouseUp
		/// narrows the selection to the focused cell and resets the flag.
		/// </summary>
		protected bool									m_ClearSelectionOnMouseUp;
		private System.Windows.Forms.Timer				m_DoubleClickTimer;
		private MouseClickState							m_MouseClickState;

		#region RubberBanding

		/// <summary>
		/// Selection snapshot restored on each band update, so the band adds to it.
		/// </summary>
		protected int[]									m_PreMouseSelectSelection;
		/// <summary>
		/// Band corners in layout coordinates; the end point is clamped by GetValidClientPoint.
		/// </summary>
		protected Point									m_MouseSelectStartPoint;
		protected Point									m_MouseSelectEndPoint;
		protected bool									m_MouseSelecting;
		private Color									m_MouseSelectionFrameColor = Color.Gray;
		/// <summary>
		/// Alpha 30 gives a faint translucent fill; Color.Transparent would disable it.
		/// </summary>
		private Color									m_MouseSelectionBackgroundColor = Color.FromArgb(30, 0, 0, 0);
		private RubberBandModes							m_RubberBandMode = RubberBandModes.NonCellArea;

		#endregion //Rubberbanding

		#region DragDrop

		protected TransparentDrag						m_TransparentDrag;
		/// <summary>
		/// The latest raw layout hit test during a drag.
		/// </summary>
		protected DragDropTestInfo						m_DragOverInfo;
		/// <summary>
		/// The drop target actually painted: its index is -1 when the feedback is None, and it is
		/// null outside a drag.
		/// </summary>
		protected DragDropTestInfo						m_DragDropInfo;
		/// <summary>
		/// True only while DoDragDrop is blocking in OnItemDrag.
		/// </summary>
		protected bool									m_MouseDragging;
		#endregion //DragDrop

		#region ToolTip

		protected ToolTip m_ToolTip;
		#endregion

		#region Edit

		/// <summary>
		/// Non-null only while editing; IsEditing reads it.
		/// </summary>
		protected IGCell m_EditCell;
		/// <summary>
		/// Control supplied by the cell's StartEdit and hosted in Controls until EndEdit succeeds.
		/// </summary>
		protected Control m_EditControl;
		#endregion

		#endregion //protected members
	}
}
