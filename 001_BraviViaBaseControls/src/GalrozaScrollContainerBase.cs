/*
 * Provides a WinForms container control whose scroll bars, scroll position and display area live
 * in a ScrollManager created in the constructor, and almost every public property and scroll
 * method just forwards to it. On top of that it adds automatic scrolling. Mouse and drag events on
 * the container, and on any control passed to AddAutoScrollControl, pick one auto-scroll mode. A
 * 50 ms timer then moves ScrollPosition on each tick from the mouse position, until a button
 * release, a later middle click, a drag leave or a drop ends the mode. Separately, it keeps an
 * IRenderer taken from the global theme for derived classes that name a RendererType, and
 * refreshes it when the theme or ThemeItemID changes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using BraviVia.BaseControls.Themes;
using BraviVia.Misc.Util;
using BraviVia.Misc.Windows.Forms;

namespace BraviVia.BaseControls
{
	[Designer(typeof(ScrollContainerDesigner))]
	[ToolboxItem(true)]
	public class GalrozaScrollContainerBase : Control, IPcleControl, IRendererClient, IMouseMessageFilterControl
	{
		#region Properties

		#region Behavior

		#region AutoSizeScrollBars

		[DefaultValue(false)]
		[Description("Gets or sets the auto scroll behaviour of the scroll bars.")]
		public bool AutoSizeScrollBars
		{
			get { return m_ScrollManager.AutoSizeScrollBars; }
			set { m_ScrollManager.AutoSizeScrollBars = value; }
		}

		#endregion AutoSizeScrollBars

		#region AutoScroll

		[Category("Behavior")]
		[Description("Determines if the control enables scrolling if child control don't fit into client area.")]
		[DefaultValue(false)]
		public virtual bool AutoScroll
		{
			get { return m_ScrollManager.AutoScroll; }
			set { m_ScrollManager.AutoScroll = value; }
		}

		#endregion AutoScroll

		#region CornerMode

		[Category("Behavior")]
		[Description("Determines how the bottom right corner is filled.")]
		[DefaultValue(ScrollContainerCornermode.NoFill)]
		public ScrollContainerCornermode CornerMode
		{
			get { return m_ScrollManager.CornerMode; }
			set { m_ScrollManager.CornerMode = value; }
		}

		#endregion CornerMode

		#region MouseWheelScrollHorizontal

		[Category("Behavior")]
		[Description(
			"Determines if the control scrolls horizontally when the is no vertical scroll bar but a horizontal one."
			)]
		[DefaultValue(false)]
		public bool MouseWheelScrollHorizontal
		{
			get { return m_ScrollManager.MouseWheelScrollHorizontal; }
			set { m_ScrollManager.MouseWheelScrollHorizontal = value; }
		}

		#endregion MouseWheelScrollHorizontal

		#region DisplayMargin

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Margins DisplayMargin
		{
			get { return m_ScrollManager.DisplayMargin; }
			set { m_ScrollManager.DisplayMargin = value; }
		}

		#endregion DisplayMargin

		#region BottomRightPanel

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Panel BottomRightPanel
		{
			get { return m_ScrollManager.BottomRightPanel; }
		}

		#endregion BottomRightPanel

		#region ScrollAreaSize

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Size ScrollAreaSize
		{
			get { return m_ScrollManager.ScrollAreaSize; }
			set { m_ScrollManager.ScrollAreaSize = value; }
		}

		#endregion ScrollAreaSize

		#region ScrollPosition

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Point ScrollPosition
		{
			get { return m_ScrollManager.ScrollPosition; }
			set { m_ScrollManager.ScrollPosition = value; }
		}

		#endregion ScrollPosition

		#region HScrollBar

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GalrozaHScrollBar HScrollBar
		{
			get { return m_ScrollManager.HScrollBar; }
		}

		#endregion HScrollBar

		#region VScrollBar

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GalrozaVScrollBar VScrollBar
		{
			get { return m_ScrollManager.VScrollBar; }
		}

		#endregion VScrollBar

		#region VScrollBarWidth

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int VScrollBarWidth
		{
			get { return m_ScrollManager.VScrollBarWidth; }
		}

		#endregion VScrollBarWidth

		#region ScrollManager

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ScrollManager ScrollManager
		{
			get { return m_ScrollManager; }
		}

		#endregion ScrollManager

		#region HasHScrollBar

		[Description("Gets the visibility state of the horizontal scroll bar.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasHScrollBar
		{
			get { return m_ScrollManager.HasHScrollBar; }
		}

		#endregion HasHScrollBar

		#region HasVScrollBar

		[Description("Gets the visibility state of the vertical scroll bar.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasVScrollBar
		{
			get { return m_ScrollManager.HasVScrollBar; }
		}

		#endregion HasVScrollBar

		#region HScrollBarHeight

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HScrollBarHeight
		{
			get { return m_ScrollManager.HScrollBarHeight; }
		}

		#endregion HScrollBarHeight

		#region HScrollBarMode

		[Category("Behavior")]
		[Description("Determines if the HScrollBar is hidden if not needed or always hidden/visible.")]
		[DefaultValue(ScrollBarMode.Automatic)]
		public virtual ScrollBarMode HScrollBarMode
		{
			get { return m_ScrollManager.HScrollBarMode; }
			set	{ m_ScrollManager.HScrollBarMode = value; }
		}

		#endregion HScrollBarMode

		#region VScrollBarMode

		[Category("Behavior")]
		[Description("Determines if the VScrollBar is hidden if not needed or always hidden/visible.")]
		[DefaultValue(ScrollBarMode.Automatic)]
		public virtual ScrollBarMode VScrollBarMode
		{
			get { return m_ScrollManager.VScrollBarMode; }
			set	{ m_ScrollManager.VScrollBarMode = value; }
		}

		#endregion VScrollBarMode

		#region AllowXXXScrolling properties

		#region EnableSelectionScroll

		[Category("Behavior")]
		[Description("Enable scrolling by moving mouse near the border with left button pressed.")]
		[DefaultValue(false)]
		public bool EnableSelectionScroll
		{
			// Backed by the Margins bit of m_AllowedAutoScrollModes; when set, moving with the
			// left button held over a registered control starts margin scrolling.
			get { return IsScrollModeEnabled(AutoScrollModes.Margins); }
			set { EnableScrollMode(AutoScrollModes.Margins, value); }
		}

		#endregion EnableSelectionScroll
		
		#region EnableFastMouseScroll

		[Category("Behavior")]
		[Description(
			"Enable scrolling by click and hold middle mouse key and moving mouse up or down."
			)]
		[DefaultValue(false)]
		public bool EnableFastMouseScroll
		{
			get { return IsScrollModeEnabled(AutoScrollModes.FastScrolling); }
			// Backed by the FastScrolling bit; it only permits the mode, which middle clicks in
			// OnAutoScrollMouseDown then switch on and off.
			set { EnableScrollMode(AutoScrollModes.FastScrolling, value); }
		}

		#endregion EnableFastMouseScroll

		#region EnableDragDropScroll

		[Category("Behavior")]
		[Description(
			"Enable scrolling when mouse is near scroll margins while doing a drag'n'drop operation."
			)]
		[DefaultValue(true)]
		public bool EnableDragDropScroll
		{
			// DefaultValue(true) matches the field initializer, which allows only DragDrop, while
			// the other two enable flags default to false.
			get { return IsScrollModeEnabled(AutoScrollModes.DragDrop); }
			set { EnableScrollMode(AutoScrollModes.DragDrop, value); }
		}

		#endregion EnableDragDropScroll
		#endregion AllowXXXScrolling properties

		#region AutoCalc(H/V)ScrollSChange properties

		#region AutoCalcSmallChange
		[Category("Behavior")]
		[Description("Determines if the SmallChange property of the scroll bars is calculated automatically.")]
		[DefaultValue(true)]
		public virtual bool AutoCalcSmallChange
		{
			get { return m_ScrollManager.AutoCalcSmallChange; }
			set { m_ScrollManager.AutoCalcSmallChange = value; }
		}
		#endregion AutoCalcSmallChange

		#region AutoCalcLargeChange

		[Category("Behavior")]
		[Description("Determines if the LargeChange property of the scroll bars is calculated automatically.")]
		[DefaultValue(true)]
		public virtual bool AutoCalcLargeChange
		{
			get { return m_ScrollManager.AutoCalcLargeChange; }
			set { m_ScrollManager.AutoCalcLargeChange = value; }
		}
		#endregion AutoCalcLargeChange

		#endregion AutoCalc(H/V)ScrollSChange properties

		#endregion Behavior

		#region Opacity
		[Category("Zentrix")]
		[TypeConverter(typeof(OpacityConverter))]
		[DefaultValue(1d)]
		public virtual double Opacity
		{
			get
			{
				return m_ControlsHelper.Opacity;
			}
			set
			{
				// The helper stores the value first, so the getter reflects it, and the same value
				// is then passed on to the scroll manager.
				m_ControlsHelper.Opacity = value;
				m_ScrollManager.SetOpacity(value);
			}
		}
		#endregion

		#region OpacityForeground

		[Category("Zentrix")]
		[TypeConverter(typeof (OpacityConverter))]
		[DefaultValue(1d)]
		public double OpacityForeground
		{
			get { return m_ControlsHelper.OpacityForeground; }
			set	{ m_ControlsHelper.OpacityForeground = value; }
		}

		#endregion OpacityForeground
		
		#region ControlID

		public string ControlID
		{
			get { return m_ControlsHelper.ControlID; }
			set	{ m_ControlsHelper.ControlID = value; }
		}

		#endregion ControlID

		#region ThemeItemID

		[Category("Appearance")]
		[Description("Identifies the theme of the control.")]
		[DefaultValue("Default")]
		[Editor(typeof(Themes.DesignerSupport.ThemeItemIDEditor),
			typeof(System.Drawing.Design.UITypeEditor))]
		public virtual string ThemeItemID
		{
			get { return m_ScrollManager.ThemeItemID; }
			// ResetRenderer runs after the ID is stored so it looks up the renderer under the new
			// ID; it does nothing while RendererType is null.
			set	{ m_ScrollManager.ThemeItemID = value; ResetRenderer(); }
		}

		#endregion ThemeItemID

		#region Renderer stuff

		/// <summary>
		/// Null, the base value, makes ResetRenderer, InitializeDefaultRenderer and OnThemeChanged
		/// all return at once, so without an override no renderer is ever fetched; derived classes
		/// return their renderer type here.
		/// </summary>
		public virtual Type RendererType
		{
			get
			{
				// By default we don't enforce the adherence (renderer type constraint) of this instance type.
				return null;
			}
		}

		public virtual void ResetRenderer()
		{
			Type t = RendererType;

			if (t == null)
				return;

			// The cast throws if the theme returns an object that is not an IRenderer, and a null
			// result leaves m_Renderer null, which OnThemeChanged then answers with
			// InitializeDefaultRenderer.
			m_Renderer = (IRenderer) Theme.GlobalInstance.GetObject(t, ThemeItemID);
			Invalidate();
		}

		public IRenderer Renderer
		{
			get { return m_Renderer; }
		}

		#endregion Renderer stuff

		#region ClientToNonClientRedirection

		public virtual bool ClientToNonClientRedirection
		{
			// True only while no auto-scroll mode runs and the control can't take focus or is
			// disabled; since the constructor clears the Selectable style, CanSelect stays false
			// unless a derived class sets it again, so by default Enabled has no effect here.
			get { return (m_CurrentAutoScrollMode == AutoScrollModes.None && (CanSelect == false || Enabled == false)); }
		}

		#endregion ClientToNonClientRedirection

		#region MouseWheelRedirection

		public virtual bool MouseWheelRedirection
		{
			get { return true; }
		}

		#endregion MouseWheelRedirection

		#region DisplayRectangle

		public override Rectangle DisplayRectangle
		{
			// Content area as computed by the scroll manager; InvalidateDisplayArea repaints only
			// this rectangle.
			get	{ return m_ScrollManager.DisplayRectangle; }
		}

		#endregion DisplayRectangle

		#endregion Properties

		#region Methods

		#region Public specific

		/// <summary>
		/// The handlers read Control.MousePosition in this container's client coordinates, so any
		/// child can be registered and still drive scrolling of this container. Registering the
		/// same control twice subscribes twice, and the handlers then run twice per event.
		/// </summary>
		public void AddAutoScrollControl(Control c)
		{
			c.MouseDown += OnAutoScrollMouseDown;
			c.MouseMove += OnAutoScrollMouseMove;
			c.MouseUp += OnAutoScrollMouseUp;
		} 

		/// <summary>
		/// Removes one subscription of each handler, so it needs one call per AddAutoScrollControl
		/// call for the same control.
		/// </summary>
		public void RemoveAutoScrollControl(Control c)
		{
			c.MouseDown -= OnAutoScrollMouseDown;
			c.MouseMove -= OnAutoScrollMouseMove;
			c.MouseUp -= OnAutoScrollMouseUp;
		} 

		public void ScrollControlIntoView(Control c)
		{
			m_ScrollManager.ScrollControlIntoView(c);
		}

		#region direct scrolling

		#region page scrolling

		public virtual void ScrollPageDown()
		{
			m_ScrollManager.ScrollPageDown();
		}

		public virtual void ScrollPageUp()
		{
			m_ScrollManager.ScrollPageUp();
		}

		public virtual void ScrollPageRight()
		{
			m_ScrollManager.ScrollPageRight();
		}

		public virtual void ScrollPageLeft()
		{
			m_ScrollManager.ScrollPageLeft();
		}

		#endregion page scrolling

		#region line scrolling

		public virtual void ScrollLineDown()
		{
			m_ScrollManager.ScrollLineDown();
		}

		public virtual void ScrollLineUp()
		{
			m_ScrollManager.ScrollLineUp();
		}

		public virtual void ScrollLineRight()
		{
			m_ScrollManager.ScrollLineRight();
		}

		public virtual void ScrollLineLeft()
		{
			m_ScrollManager.ScrollLineLeft();
		}

		#endregion line scrolling

		#region page start/end

		public virtual void ScrollTop()
		{
			m_ScrollManager.ScrollTop();
		} 

		public virtual void ScrollBottom()
		{
			m_ScrollManager.ScrollBottom();
		}

		public virtual void ScrollLeft()
		{
			m_ScrollManager.ScrollLeft();
		}

		public virtual void ScrollRight()
		{
			m_ScrollManager.ScrollRight();
		}

		#endregion page start/end

		#region page bounds

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int MaximumVScroll
		{
			get { return m_ScrollManager.MaximumVScroll; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int MinimumVScroll
		{
			get { return m_ScrollManager.MinimumVScroll; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int MaximumHScroll
		{
			get { return m_ScrollManager.MaximumHScroll; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int MinimumHScroll
		{
			get { return m_ScrollManager.MinimumHScroll; }
		}

		#endregion page bounds

		#endregion direct scrolling

		#endregion Public specific

		#region Protected specific

		protected bool IsFastMouseScroll
		{
			// Tests the FastScrolling bit of the running mode; since only one mode runs at a time,
			// this is true exactly while fast scrolling is active.
			get { return ((m_CurrentAutoScrollMode & AutoScrollModes.FastScrolling) != 0); }
		}

		/// <summary>
		/// Hook for derived classes, reached through ScrollManagerOnScrollPositionChanged whenever
		/// the scroll manager raises ScrollPositionChanged; the base does nothing.
		/// </summary>
		protected virtual void OnScrollPositionChanged(ScrollPositionChangedEventArgs e)
		{
		}

		protected virtual void InvalidateDisplayArea()
		{
			Invalidate(DisplayRectangle);
		}

		#region DnD

		protected override void OnDragEnter(DragEventArgs e)
		{
			base.OnDragEnter(e);
			// Checked after base.OnDragEnter so DragEnter handlers can set Effect first; a None
			// effect or disabled drag scrolling leaves the timer off. Drag scrolling then uses the
			// margin branch of AutoScrollTick.
			if (e.Effect != DragDropEffects.None && EnableDragDropScroll)
			{
				StartAutoScrollMode(AutoScrollModes.DragDrop);
			}
		}

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			// Stops whatever mode is running, not only DragDrop.
			StopAutoScrollMode();
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);
			StopAutoScrollMode();
		}

		#endregion DnD

		#region Renderer

		/// <summary>
		/// Fallback factory for InitializeDefaultRenderer when the theme has nothing under
		/// "Default"; a null result leaves m_Renderer null and nothing is stored in the theme.
		/// </summary>
		protected virtual IRenderer OnCreateDefaultRenderer()
		{
			// Nothing to do, used by derived classes.
			return null;
		}

		/// <summary>
		/// Do the setup of the renderer variable from the "Default" theme item
		/// of the renderer type. If the theme holds no renderer for it,
		/// a default renderer is created and registered with the theme.
		/// </summary>
		protected virtual void InitializeDefaultRenderer()
		{
			Type vt = RendererType;
			if (vt == null)
				return;

			string vo = "Default";
			ITheme vTheme = Theme.GlobalInstance;

			// Say we'll get some IRenderer objects, the 
			// conversion is not supposed to fail. This is
			// more for debugging/internal errors.
			m_Renderer = vTheme.GetObject(vt, vo) as IRenderer;

			if (m_Renderer == null)
			{
				m_Renderer = OnCreateDefaultRenderer();

				if (m_Renderer != null)
					vTheme.SetObject(vt, vo, m_Renderer);
			}
		}

		#endregion Renderer

		#endregion Protected specific

		#region Private

		/// <summary>
		/// Subscribed in the constructor; forwards the manager's event to the virtual hook.
		/// </summary>
		void ScrollManagerOnScrollPositionChanged(object sender, ScrollPositionChangedEventArgs e)
		{
			OnScrollPositionChanged(e);
		}

		void StartAutoScrollMode(AutoScrollModes mode)
		{
			// Check if only one bit is set in parameter.
			switch (mode)
			{
				case AutoScrollModes.Margins:
				case AutoScrollModes.FastScrolling:
				case AutoScrollModes.DragDrop:
					break;

				default:
					throw new System.ArgumentException(
						"Internal error in GalrozaScrollContainerBase.StartAutoScrollMode - 0 or more than one bit ars set in Parameter.");
			}

			// The mode replaces the running one instead of being OR-ed in, so
			// m_CurrentAutoScrollMode holds a single bit at a time. A mode missing from
			// m_AllowedAutoScrollModes is ignored and the running mode stays. Each accepted call
			// clears m_bAutoScrollOccurred, including the repeated calls from every left-button
			// mouse move.
			if ((mode & m_AllowedAutoScrollModes) != 0)
			{
				m_AutoScrollTimer.Start();
				m_CurrentAutoScrollMode = mode;
				m_bAutoScrollOccurred = false;
			}
		}

		void StopAutoScrollMode()
		{
			// Does nothing when no mode runs, so every mouse-down and mouse-up can call it.
			if (m_CurrentAutoScrollMode != AutoScrollModes.None)
			{
				m_AutoScrollTimer.Stop();
				m_CurrentAutoScrollMode = AutoScrollModes.None;
				m_bAutoScrollOccurred = false;
			}
		}

		bool IsScrollModeEnabled(AutoScrollModes mode)
		{
			return (m_AllowedAutoScrollModes & mode) != 0;
		}

		/// <summary>
		/// Only changes which modes may start; a running mode keeps going until StopAutoScrollMode.
		/// </summary>
		void EnableScrollMode(AutoScrollModes mode, bool b)
		{
			if (b)
			{
				m_AllowedAutoScrollModes |= mode;
			}
			else
			{
				m_AllowedAutoScrollModes &= ~mode;
			}
		}

		/// <summary>
		/// Runs on each timer tick while a mode is active and derives a new scroll position from
		/// the mouse: fast scrolling moves relative to m_MouseDownPoint, every other mode moves
		/// only when the mouse is near an edge.
		/// </summary>
		void AutoScrollTick(object sender, System.EventArgs e)
		{
			// Control.MousePosition is in screen coordinates and is converted to this control's
			// client space, the same space as m_MouseDownPoint.
			Point curMousePos = PointToClient(Control.MousePosition);

			Point curScrollPos = ScrollPosition;
			if (IsFastMouseScroll)
			{
				// Count of available scroll bars
				// 0 -> no Scrollbars, 1 -> one, 2 -> both.
				int cAvailableScrollbars = 0;
				// Calculated direction flags.
				int outDirection = 0;
				// Size of dead zone surrounding start scroll point.
				const int deadZoneWidth = 20;

				// Variable to store current distance from start scroll point.
				int yDist = 0;
				int xDist = 0;

				if (HasVScrollBar)
				{
					cAvailableScrollbars++;
					// Positive when the mouse is above the start point; bit 2 marks up, 8 marks
					// down, and both bits together mark the dead zone.
					yDist = m_MouseDownPoint.Y - curMousePos.Y;

					// Example: start at Y=300 and mouse at Y=265 gives yDist 35 and bit 2;
					// removing the 20-pixel dead zone leaves a step of +15 per tick. A yDist of 10
					// becomes 0 and leaves the vertical position as it is.
					if (yDist > deadZoneWidth)
					{
						outDirection |= 2;
					}
					else if (yDist < -deadZoneWidth)
					{
						outDirection |= 8;
					}
					else
					{
						outDirection |= (2|8);
					}

					// Normalize distance
					yDist = System.Math.Sign(yDist) * System.Math.Max(0, System.Math.Abs(yDist) - deadZoneWidth);

				}

				if (HasHScrollBar)
				{
					cAvailableScrollbars++;
					// Positive when the mouse is left of the start point; bit 4 marks left, 1
					// marks right, both bits the dead zone, normalized like yDist.
					xDist = m_MouseDownPoint.X - curMousePos.X;

					if (xDist > deadZoneWidth)
					{
						outDirection |= 4;
					}
					else if (xDist < -deadZoneWidth)
					{
						outDirection |= 1;
					}
					else
					{
						outDirection |= (4|1);
					}
					
					// Normalize distance
					xDist = System.Math.Sign(xDist) * System.Math.Max(0, System.Math.Abs(xDist) - deadZoneWidth);
				}

				// Switch off second axis, if only one direction is allowed, but both directions are calculated.
				if (cAvailableScrollbars == 2 && outDirection != 15)
				{
					// Example: mouse 50 above and 5 right of the start gives 2|(4|1) = 7. The
					// vertical pair is not both set, the horizontal pair is, so it is cleared and
					// 2 remains, showing PanNorth. Both axes in the dead zone give 15, which is
					// kept.
					if ((outDirection & (2|8)) == (2|8))
					{
						outDirection &= (~(2|8));
					}
					else if ((outDirection & (1|4)) == (1|4))
					{
						outDirection &= (~(1|4));
					}
				}

				// Set appropriate cursor image.
				switch (outDirection)
				{
					// With one scroll bar the values are 1, 4, 5 or 2, 8, 10; with two, the
					// clearing above leaves a single direction, a diagonal or 15. A value of 0,
					// with no scroll bars, matches no case and leaves the cursor as it is.
					case 1:
						Cursor = Cursors.PanEast;
						break;
					case 1|2:
						Cursor = Cursors.PanNE;
						break;
					case 2:
						Cursor = Cursors.PanNorth;
						break;
					case 2|4:
						Cursor = Cursors.PanNW;
						break;
					case 4:
						Cursor = Cursors.PanWest;
						break;
					case 4|8:
						Cursor = Cursors.PanSW;
						break;
					case 8:
						Cursor = Cursors.PanSouth;
						break;
					case 1|8:
						Cursor = Cursors.PanSE;
						break;
					case 1|4:
						Cursor = Cursors.NoMoveHoriz;
						break;
					case 2|8:
						Cursor = Cursors.NoMoveVert;
						break;
					case 15:
						Cursor = Cursors.NoMove2D;
						break;
				}

				// Set ScrollPosition accordingly.
				curScrollPos = new Point(ScrollPosition.X + xDist, ScrollPosition.Y + yDist);
			}

			// Scroll only
			else
			{
				// Margin scrolling: inside 30 pixels of an edge the step is twice the depth into
				// the margin. Example: Y=10 gives +2*(30-10) = +40 per tick; with Height 200,
				// Y=190 gives -2*|200-30-190| = -40; a mouse outside at Y=-20 gives +100, so the
				// speed keeps growing past the edge.
				int scrollMarginWidth = 30;

				if (curMousePos.Y < scrollMarginWidth)
					curScrollPos = new Point(ScrollPosition.X, ScrollPosition.Y + 2 * System.Math.Abs(scrollMarginWidth - curMousePos.Y));
				else if (curMousePos.Y > Height - scrollMarginWidth)
					curScrollPos = new Point(ScrollPosition.X, ScrollPosition.Y - 2 * System.Math.Abs(Height - scrollMarginWidth - curMousePos.Y));

				// Each horizontal branch builds its point from the unchanged ScrollPosition.Y, so
				// in a corner only the horizontal step is applied for that tick.
				if (curMousePos.X < scrollMarginWidth)
					curScrollPos = new Point(ScrollPosition.X + 2 * System.Math.Abs(scrollMarginWidth - curMousePos.X), ScrollPosition.Y);
				else if (curMousePos.X > Width - scrollMarginWidth)
					curScrollPos = new Point(ScrollPosition.X - 2 * System.Math.Abs(Width - scrollMarginWidth - curMousePos.X), ScrollPosition.Y);
			}

			// Assigns only on a real change, and records it so OnAutoScrollMouseUp can tell a drag
			// from a short middle click.
			if (curScrollPos != ScrollPosition)
			{
				ScrollPosition = curScrollPos;
				m_bAutoScrollOccurred = true;
			}
		}

		// Registered with each auto scroll control.
		// Not used directly by clients of this class. Use AddAutoScrollControl() and RemoveAutoScrollControl() instead.
		void OnAutoScrollMouseDown(object sender, MouseEventArgs e)
		{
			// Stored for every button in this container's client coordinates rather than taken
			// from e.Location, which is relative to the sender and would differ for registered
			// child controls.
			this.m_MouseDownPoint = PointToClient(Control.MousePosition);

			// Check for middle button
			if ((e.Button & MouseButtons.Middle) != 0)
			{
				// A middle click with fast scrolling disabled changes nothing, not even a running
				// mode.
				if (EnableFastMouseScroll)
				{
					// If fast mouse scrolling is enabled and a scrollbar is active, start mode.
					if (!IsFastMouseScroll && (ScrollManager.HasHScrollBar || ScrollManager.HasVScrollBar))
					{
						StartAutoScrollMode(AutoScrollModes.FastScrolling);
					}
					// If fast mouse scrolling already is active, stop mode.
					else
					{
						Cursor = Cursors.Default;
						StopAutoScrollMode();
					}
				}
			}
			// If any other button is pressed, stop scrollmode.
			else
			{
				// The cursor is reset here because fast scrolling changes it on each tick and
				// StopAutoScrollMode leaves it alone.
				Cursor = Cursors.Default;
				StopAutoScrollMode();
			}
		}

		// Registered with each auto scroll control.
		// Not used directly by clients of this class. Use AddAutoScrollControl() and RemoveAutoScrollControl() instead.
		void OnAutoScrollMouseMove(object sender, MouseEventArgs e)
		{
			// If left button is pressed, start selection scrolling
			if ((e.Button & MouseButtons.Left) != 0)
			{
				// Called on every move with the left button down; it does nothing unless Margins
				// is allowed, and when allowed it replaces a running fast-scroll mode.
				StartAutoScrollMode(AutoScrollModes.Margins);
			}
		}

		// Registered with each auto scroll control.
		// Not used directly by clients of this class. Use AddAutoScrollControl() and RemoveAutoScrollControl() instead.
		void OnAutoScrollMouseUp(object sender, MouseEventArgs e)
		{
			if (IsFastMouseScroll)
			{
				// Don't stop, if automatic scrolling has not occurred, 
				// that means, middle mouse key was only pressed for a short period, 
				// so that we are still in "wait" mode.
				if (this.m_bAutoScrollOccurred)
				{
					Cursor = Cursors.Default;
					StopAutoScrollMode();
				}
			}
			// All other modes are stopped with mouse key up.
			else
			{
				// Margin and drag modes end on any button release. A middle click that started
				// fast scrolling without moving keeps the mode after release, and the next
				// middle-button press ends it in OnAutoScrollMouseDown.
				StopAutoScrollMode();
			}
		}

		// Auto scroll modes.
		// Must be status bits, because multiple modes can occur at the same time.
		[Flags]
		enum AutoScrollModes
		{
			/// <summary>
			/// Single bits, so the allowed set can hold several modes at once while the running
			/// mode holds one.
			/// </summary>
			None = 0,
			Margins = 1,
			FastScrolling = 2,
			DragDrop = 4
		}

		/// <summary>
		/// Handles theme changes raised by the global theme; the handler is removed in Dispose.
		/// </summary>
		void OnThemeChanged(object sender, ThemeChangedEventArgs e)
		{
			// If the passed type of the theme change message does NOT match our renderer type, 
			// bail out because this notify is not for us.

			Type t = RendererType;

			if (t == null)
				return;

			// A null type applies to every renderer type, so it passes this filter like a matching
			// type.
			if (e.Type != null && e.Type != t)
				return;

			ResetRenderer();

			// If field renderer is null after a reset renderer
			// try to obtain a renderer in the traditional way

			if (m_Renderer == null && ThemeItemID != null)
				InitializeDefaultRenderer();
		}

		#region Fields

		/// <summary>
		/// Holds Opacity, OpacityForeground and ControlID for this control.
		/// </summary>
		ControlsHelper m_ControlsHelper;
		/// <summary>
		/// Created in the constructor before any property can forward to it, and holds the scroll
		/// bars, position and display area.
		/// </summary>
		ScrollManager m_ScrollManager;
		/// <summary>
		/// The mode the timer is serving now: a single bit or None.
		/// </summary>
		AutoScrollModes m_CurrentAutoScrollMode = AutoScrollModes.None;
		/// <summary>
		/// Modes that may start; only DragDrop by default, matching the DefaultValue attributes of
		/// the three Enable properties.
		/// </summary>
		AutoScrollModes m_AllowedAutoScrollModes = AutoScrollModes.DragDrop;
		/// <summary>
		/// Set when a tick has moved the position since the current mode started; it keeps fast
		/// scrolling alive after a short middle click.
		/// </summary>
		bool m_bAutoScrollOccurred = false;
		/// <summary>
		/// Runs AutoScrollTick every 50 ms while a mode is active; only StartAutoScrollMode and
		/// StopAutoScrollMode start and stop it.
		/// </summary>
		Timer m_AutoScrollTimer;
		// Position of mouse cursor, when mouse down occurred (Fast mouse scrolling).
		// Scrolling is done relative to this point.
		Point m_MouseDownPoint;
		// Renderer used by this scroll container
		IRenderer m_Renderer;

		#endregion Fields

		#endregion Private

		#region ctor()
		public GalrozaScrollContainerBase()
		{
			// User painting with double buffering and all painting in WM_PAINT skips separate
			// background erasing. Clearing Opaque and setting SupportsTransparentBackColor lets
			// the Transparent back color set below take effect.
			SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.Opaque | ControlStyles.Selectable, false);

			m_ControlsHelper = new ControlsHelper(this);

			// Layout is held while the scroll manager, which receives this control, is built;
			// ResumeLayout(false) then releases it without forcing an immediate layout pass.
			SuspendLayout();

			m_ScrollManager = new ScrollManager(this);
			m_ScrollManager.ScrollPositionChanged += ScrollManagerOnScrollPositionChanged;

			m_AutoScrollTimer = new Timer();
			// 50 ms gives about 20 ticks a second, so a margin step of 40 pixels moves roughly 800
			// pixels per second.
			m_AutoScrollTimer.Interval = 50;
			m_AutoScrollTimer.Tick += AutoScrollTick;

			// The container registers itself, so its own mouse events drive auto-scrolling as well
			// as those of registered children.
			AddAutoScrollControl(this);

			BackColor = Color.Transparent;
			ResumeLayout(false);
			Text = "GalrozaScrollContainer";

			// The handler is attached before the renderer is set up, so a theme change that comes
			// in between is still handled. The static event keeps a reference to this instance
			// until Dispose removes the handler.
			Theme.GlobalInstance.ThemeChanged += OnThemeChanged;
			// Initialize the renderer
			InitializeDefaultRenderer();
		}

		protected override void Dispose(bool disposing)
		{
			// The theme handler is removed only on an explicit dispose; a finalizer call leaves
			// the static event untouched.
			if (disposing)
				Theme.GlobalInstance.ThemeChanged -= OnThemeChanged;
			base.Dispose(disposing);
		}
		#endregion ctor()
		#endregion Methods
	}
}
