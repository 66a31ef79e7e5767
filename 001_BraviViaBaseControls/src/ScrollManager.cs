using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Scrolls the content of a control with a pair of themed scroll bars that it places inside
	/// the control. The content has the size ScrollAreaSize (with AutoScroll grown to hold the
	/// child controls) and is shown in DisplayRectangle; ScrollPosition is the offset of the
	/// content's top left corner, so it runs from 0 down to minus the Maximum(H/V)Scroll. Child
	/// controls are moved along with the content.
	/// </summary>
	public class ScrollManager
	{
		#region Construction

		public ScrollManager(Control owner)
		{
			m_Owner = owner;

			m_HScrollBar = new GalrozaHScrollBar();
			m_VScrollBar = new GalrozaVScrollBar();
			m_BottomRightPanel = new Panel();
			m_HScrollBar.Visible = false;
			m_VScrollBar.Visible = false;
			m_BottomRightPanel.Visible = false;
			m_HScrollBar.ValueChanged += new EventHandler(OnScrollBarValueChanged);
			m_VScrollBar.ValueChanged += new EventHandler(OnScrollBarValueChanged);

			// The bars join the owner's controls at the first layout: adding them here would lay
			// them out against an owner whose DisplayRectangle asks this manager before it exists.
			m_Owner.Resize += new EventHandler(OnOwnerChanged);
			m_Owner.Layout += new LayoutEventHandler(OnOwnerLayout);
		}

		#endregion

		#region Events

		public event ScrollPositionChangedEventHandler ScrollPositionChanged;

		#endregion

		#region Properties

		public GalrozaHScrollBar HScrollBar
		{
			get { return m_HScrollBar; }
		}

		public GalrozaVScrollBar VScrollBar
		{
			get { return m_VScrollBar; }
		}

		/// <summary>
		/// Fills the corner between the two scroll bars when neither bar does (CornerMode).
		/// </summary>
		public Panel BottomRightPanel
		{
			get { return m_BottomRightPanel; }
		}

		public bool HasHScrollBar
		{
			get { return m_bHasHBar; }
		}

		public bool HasVScrollBar
		{
			get { return m_bHasVBar; }
		}

		public int VScrollBarWidth
		{
			get { return m_VScrollBar.Width; }
		}

		public int HScrollBarHeight
		{
			get { return m_HScrollBar.Height; }
		}

		public ScrollBarMode HScrollBarMode
		{
			get { return m_HScrollBarMode; }
			set
			{
				m_HScrollBarMode = value;
				UpdateLayout();
			}
		}

		public ScrollBarMode VScrollBarMode
		{
			get { return m_VScrollBarMode; }
			set
			{
				m_VScrollBarMode = value;
				UpdateLayout();
			}
		}

		public ScrollContainerCornermode CornerMode
		{
			get { return m_CornerMode; }
			set
			{
				m_CornerMode = value;
				UpdateLayout();
			}
		}

		/// <summary>
		/// The scroll bars take the thickness of their renderers' images.
		/// </summary>
		public bool AutoSizeScrollBars
		{
			get { return m_HScrollBar.AutoSize; }
			set
			{
				m_HScrollBar.AutoSize = value;
				m_VScrollBar.AutoSize = value;
				UpdateLayout();
			}
		}

		/// <summary>
		/// The scroll area grows to hold every child control.
		/// </summary>
		public bool AutoScroll
		{
			get { return m_bAutoScroll; }
			set
			{
				m_bAutoScroll = value;
				UpdateLayout();
			}
		}

		/// <summary>
		/// The mouse wheel scrolls horizontally when there is only a horizontal scroll bar.
		/// </summary>
		public bool MouseWheelScrollHorizontal
		{
			get { return m_bMouseWheelScrollHorizontal; }
			set { m_bMouseWheelScrollHorizontal = value; }
		}

		public bool AutoCalcSmallChange
		{
			get { return m_bAutoCalcSmallChange; }
			set
			{
				m_bAutoCalcSmallChange = value;
				UpdateLayout();
			}
		}

		public bool AutoCalcLargeChange
		{
			get { return m_bAutoCalcLargeChange; }
			set
			{
				m_bAutoCalcLargeChange = value;
				UpdateLayout();
			}
		}

		/// <summary>
		/// Space between the control's edges and the display area and scroll bars.
		/// </summary>
		public Margins DisplayMargin
		{
			get { return m_DisplayMargin; }
			set
			{
				m_DisplayMargin = (value != null) ? value : new Margins(0, 0, 0, 0);
				UpdateLayout();
			}
		}

		/// <summary>
		/// Theme item of the two scroll bars.
		/// </summary>
		public string ThemeItemID
		{
			get { return m_HScrollBar.ThemeItemID; }
			set
			{
				m_HScrollBar.ThemeItemID = value;
				m_VScrollBar.ThemeItemID = value;
				UpdateLayout();
			}
		}

		public Size ScrollAreaSize
		{
			get { return m_ScrollAreaSize; }
			set
			{
				m_ScrollAreaSize = value;
				UpdateLayout();
			}
		}

		/// <summary>
		/// Vertical positions are kept at multiples of VSnap (1 = any position).
		/// </summary>
		public int VSnap
		{
			get { return m_VSnap; }
			set
			{
				m_VSnap = Math.Max(1, value);
				ScrollPosition = m_ScrollPosition;
			}
		}

		public Point ScrollPosition
		{
			get { return m_ScrollPosition; }
			set
			{
				int x = Math.Max(-MaximumHScroll, Math.Min(0, value.X));
				int y = Math.Max(-MaximumVScroll, Math.Min(0, value.Y));
				y = -(-y / m_VSnap * m_VSnap);
				Point old = m_ScrollPosition;
				if (old.X == x && old.Y == y)
					return;

				m_ScrollPosition = new Point(x, y);
				m_bSettingValue = true;
				m_HScrollBar.Value = -x;
				m_VScrollBar.Value = -y;
				m_bSettingValue = false;

				// Children move with the content, as a scrolled window moves its child windows.
				m_Owner.SuspendLayout();
				foreach (Control c in m_Owner.Controls)
				{
					if (!IsOwnControl(c))
						c.Location = new Point(c.Left + x - old.X, c.Top + y - old.Y);
				}
				m_Owner.ResumeLayout(false);

				m_Owner.Invalidate();
				if (ScrollPositionChanged != null)
					ScrollPositionChanged(m_Owner, new ScrollPositionChangedEventArgs(old, m_ScrollPosition));
			}
		}

		public int MinimumHScroll
		{
			get { return 0; }
		}

		public int MinimumVScroll
		{
			get { return 0; }
		}

		public int MaximumHScroll
		{
			get { return Math.Max(0, EffectiveAreaSize.Width - m_DisplayRectangle.Width); }
		}

		public int MaximumVScroll
		{
			get { return Math.Max(0, EffectiveAreaSize.Height - m_DisplayRectangle.Height); }
		}

		/// <summary>
		/// The part of the control the content is shown in: the client area less the display
		/// margin and the visible scroll bars.
		/// </summary>
		public Rectangle DisplayRectangle
		{
			get { return m_DisplayRectangle; }
		}

		#endregion

		#region Methods

		public void SetOpacity(double opacity)
		{
			m_HScrollBar.Opacity = opacity;
			m_VScrollBar.Opacity = opacity;
		}

		public void ScrollControlIntoView(Control c)
		{
			Point pos = m_ScrollPosition;
			Rectangle rc = c.Bounds;
			if (rc.Right > m_DisplayRectangle.Right)
				pos.X -= rc.Right - m_DisplayRectangle.Right;
			if (rc.Left - (pos.X - m_ScrollPosition.X) < m_DisplayRectangle.Left)
				pos.X = m_ScrollPosition.X + m_DisplayRectangle.Left - rc.Left;
			if (rc.Bottom > m_DisplayRectangle.Bottom)
				pos.Y -= rc.Bottom - m_DisplayRectangle.Bottom;
			if (rc.Top - (pos.Y - m_ScrollPosition.Y) < m_DisplayRectangle.Top)
				pos.Y = m_ScrollPosition.Y + m_DisplayRectangle.Top - rc.Top;
			ScrollPosition = pos;
		}

		public void ScrollPageDown() { ScrollBy(0, -m_VScrollBar.LargeChange); }
		public void ScrollPageUp() { ScrollBy(0, m_VScrollBar.LargeChange); }
		public void ScrollPageRight() { ScrollBy(-m_HScrollBar.LargeChange, 0); }
		public void ScrollPageLeft() { ScrollBy(m_HScrollBar.LargeChange, 0); }
		public void ScrollLineDown() { ScrollBy(0, -m_VScrollBar.SmallChange); }
		public void ScrollLineUp() { ScrollBy(0, m_VScrollBar.SmallChange); }
		public void ScrollLineRight() { ScrollBy(-m_HScrollBar.SmallChange, 0); }
		public void ScrollLineLeft() { ScrollBy(m_HScrollBar.SmallChange, 0); }

		public void ScrollTop() { ScrollPosition = new Point(m_ScrollPosition.X, 0); }
		public void ScrollBottom() { ScrollPosition = new Point(m_ScrollPosition.X, -MaximumVScroll); }
		public void ScrollLeft() { ScrollPosition = new Point(0, m_ScrollPosition.Y); }
		public void ScrollRight() { ScrollPosition = new Point(-MaximumHScroll, m_ScrollPosition.Y); }

		/// <summary>
		/// Scrolls SmallChange times the system's wheel lines per notch, vertically, or
		/// horizontally when MouseWheelScrollHorizontal is set and only that bar is shown.
		/// </summary>
		public void HandleMouseWheel(object sender, MouseEventArgs e)
		{
			int notches = e.Delta / 120;
			if (notches == 0)
				return;
			if (!m_bHasVBar && m_bHasHBar && m_bMouseWheelScrollHorizontal)
				ScrollBy(notches * SystemInformation.MouseWheelScrollLines * m_HScrollBar.SmallChange, 0);
			else
				ScrollBy(0, notches * SystemInformation.MouseWheelScrollLines * m_VScrollBar.SmallChange);
		}

		#endregion

		#region Implementation

		private void ScrollBy(int dx, int dy)
		{
			ScrollPosition = new Point(m_ScrollPosition.X + dx, m_ScrollPosition.Y + dy);
		}

		private bool IsOwnControl(Control c)
		{
			return c == m_HScrollBar || c == m_VScrollBar || c == m_BottomRightPanel;
		}

		/// <summary>
		/// ScrollAreaSize, with AutoScroll grown to the children's extent in content coordinates.
		/// </summary>
		private Size EffectiveAreaSize
		{
			get
			{
				Size size = m_ScrollAreaSize;
				if (m_bAutoScroll)
				{
					foreach (Control c in m_Owner.Controls)
					{
						if (IsOwnControl(c) || !c.Visible)
							continue;
						size.Width = Math.Max(size.Width, c.Right - m_ScrollPosition.X - m_DisplayRectangle.Left);
						size.Height = Math.Max(size.Height, c.Bottom - m_ScrollPosition.Y - m_DisplayRectangle.Top);
					}
				}
				return size;
			}
		}

		private void OnOwnerChanged(object sender, EventArgs e)
		{
			UpdateLayout();
		}

		private void OnOwnerLayout(object sender, LayoutEventArgs e)
		{
			if (e.AffectedControl == null || !IsOwnControl(e.AffectedControl))
				UpdateLayout();
		}

		private void OnScrollBarValueChanged(object sender, EventArgs e)
		{
			if (!m_bSettingValue)
				ScrollPosition = new Point(-m_HScrollBar.Value, -m_VScrollBar.Value);
		}

		/// <summary>
		/// Decides which bars show, places them, and sets their ranges from the area and display
		/// sizes; the position is then clipped to the new range.
		/// </summary>
		private void UpdateLayout()
		{
			if (m_bInLayout)
				return;
			m_bInLayout = true;
			try
			{
				if (m_HScrollBar.Parent == null)
					m_Owner.Controls.AddRange(new Control[] { m_HScrollBar, m_VScrollBar, m_BottomRightPanel });
				Rectangle rc = m_Owner.ClientRectangle;
				rc = new Rectangle(rc.Left + m_DisplayMargin.Left, rc.Top + m_DisplayMargin.Top,
					Math.Max(0, rc.Width - m_DisplayMargin.Left - m_DisplayMargin.Right),
					Math.Max(0, rc.Height - m_DisplayMargin.Top - m_DisplayMargin.Bottom));
				int cxV = m_VScrollBar.Width;
				int cyH = m_HScrollBar.Height;

				// A bar shown for one direction narrows the other, so the test runs twice.
				m_DisplayRectangle = rc;
				Size area = EffectiveAreaSize;
				bool bH = false, bV = false;
				for (int i = 0; i < 2; i++)
				{
					bH = IsNeeded(m_HScrollBarMode, area.Width > rc.Width - (bV ? cxV : 0));
					bV = IsNeeded(m_VScrollBarMode, area.Height > rc.Height - (bH ? cyH : 0));
				}
				m_bHasHBar = bH;
				m_bHasVBar = bV;
				m_DisplayRectangle = new Rectangle(rc.Left, rc.Top,
					Math.Max(0, rc.Width - (bV ? cxV : 0)), Math.Max(0, rc.Height - (bH ? cyH : 0)));

				bool bCorner = bH && bV;
				int extraV = (bCorner && m_CornerMode == ScrollContainerCornermode.FillWithVScrollBar) ? cyH : 0;
				int extraH = (bCorner && m_CornerMode == ScrollContainerCornermode.FillWithHScrollBar) ? cxV : 0;
				m_VScrollBar.Bounds = new Rectangle(m_DisplayRectangle.Right, rc.Top, cxV, m_DisplayRectangle.Height + extraV);
				m_HScrollBar.Bounds = new Rectangle(rc.Left, m_DisplayRectangle.Bottom, m_DisplayRectangle.Width + extraH, cyH);
				m_BottomRightPanel.Bounds = new Rectangle(m_DisplayRectangle.Right, m_DisplayRectangle.Bottom, cxV, cyH);
				m_VScrollBar.Visible = bV;
				m_HScrollBar.Visible = bH;
				m_BottomRightPanel.Visible = bCorner && m_CornerMode == ScrollContainerCornermode.NoFill;
				if (bV) m_VScrollBar.BringToFront();
				if (bH) m_HScrollBar.BringToFront();
				if (m_BottomRightPanel.Visible) m_BottomRightPanel.BringToFront();

				m_bSettingValue = true;
				SetRange(m_HScrollBar, area.Width, m_DisplayRectangle.Width);
				SetRange(m_VScrollBar, area.Height, m_DisplayRectangle.Height);
				m_bSettingValue = false;
			}
			finally
			{
				m_bInLayout = false;
			}
			ScrollPosition = m_ScrollPosition;
		}

		private static bool IsNeeded(ScrollBarMode mode, bool bOverflow)
		{
			return mode == ScrollBarMode.Always || (mode == ScrollBarMode.Automatic && bOverflow);
		}

		/// <summary>
		/// One value per pixel of the area; a page is the display size.
		/// </summary>
		private void SetRange(GalrozaScrollBarBase bar, int area, int display)
		{
			if (m_bAutoCalcLargeChange)
				bar.LargeChange = Math.Max(1, display);
			if (m_bAutoCalcSmallChange)
				bar.SmallChange = Math.Max(1, display / 10);
			bar.Minimum = 0;
			bar.Maximum = Math.Max(0, Math.Max(area, display) - 1);
		}

		#endregion

		#region Fields

		private Control m_Owner;
		private GalrozaHScrollBar m_HScrollBar;
		private GalrozaVScrollBar m_VScrollBar;
		private Panel m_BottomRightPanel;
		private ScrollBarMode m_HScrollBarMode = ScrollBarMode.Automatic;
		private ScrollBarMode m_VScrollBarMode = ScrollBarMode.Automatic;
		private ScrollContainerCornermode m_CornerMode = ScrollContainerCornermode.NoFill;
		private bool m_bAutoScroll = false;
		private bool m_bMouseWheelScrollHorizontal = false;
		private bool m_bAutoCalcSmallChange = true;
		private bool m_bAutoCalcLargeChange = true;
		private bool m_bHasHBar = false;
		private bool m_bHasVBar = false;
		private bool m_bInLayout = false;
		private bool m_bSettingValue = false;
		private Margins m_DisplayMargin = new Margins(0, 0, 0, 0);
		private Size m_ScrollAreaSize = Size.Empty;
		private Point m_ScrollPosition = Point.Empty;
		private Rectangle m_DisplayRectangle = Rectangle.Empty;
		private int m_VSnap = 1;

		#endregion
	}
}
