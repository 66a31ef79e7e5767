/*
 * Builds an application window that, unless the standard non-client style is requested, drops the
 * system frame and draws its own caption bar and optional main menu inside theme-defined border
 * margins, with rounded corners when the theme gives an edge radius. The constructor fixes the
 * maximized bounds from the taskbar state, installs an application-wide mouse filter used for
 * resizing and tooltip redirection, and applies the theme renderer. DisplayRectangle reserves room
 * below the caption and menu, and SetView sizes the window around a content control placed there.
 * On load, window style bits are adjusted and the caption and menu panels are positioned and
 * added; the window region and child regions are recomputed whenever size, layout or renderer
 * change.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using BraviVia.BaseControls.Themes;
using BraviVia.Misc.App;
using BraviVia.Misc.Drawing;
using BraviVia.Misc.Windows;
using BraviVia.Misc.Windows.Forms;

#endregion

namespace BraviVia.BaseControls
{
	/// <summary>
	/// The caption panel and menu panel are ordinary child controls; the menu panel sits either
	/// below the caption or, in AppleStyle, inside the caption panel.
	/// </summary>
	public class PcleApplicationForm : PcleForm
	{
		/// <summary>
		/// Default construction uses the custom-drawn caption rather than the standard non-client
		/// frame.
		/// </summary>
		public PcleApplicationForm() : this(false)
		{
		}

		private PcleCaptionPanel m_CaptionPanel = new PcleCaptionPanel();
		private PcleMainMenuPanel m_MenuPanel = new PcleMainMenuPanel();
		/// <summary>
		/// Persistence helper that is bound to this form only while WindowPersist is true.
		/// </summary>
		private WindowPersist m_WindowPersist = new WindowPersist();
		/// <summary>
		/// Registered with Application in the constructor, so it must be removed again in Dispose.
		/// </summary>
		private MouseMessageFilter m_MessageFilter;
		private bool m_AppleStyle = false;
		private bool m_bStandardNCStyle = false;

		public PcleApplicationForm(bool bStandardNCStyle)
		{
			m_bStandardNCStyle = bStandardNCStyle;

			// With the custom caption the system frame is removed entirely, and the caption panel
			// is shown only in this mode.
			if(!m_bStandardNCStyle)
				FormBorderStyle = FormBorderStyle.None;
			
			m_CaptionPanel.Visible = !m_bStandardNCStyle;
			// The menu panel stays hidden until a menu is assigned through Menu.
			m_MenuPanel.Visible = false;

			// Calculate maximzed bounds
			if ((Shell.GetTaskbarState() & Shell.ABS_AUTOHIDE) == 0)
			{
				// A fixed taskbar is already excluded from the work area.
				MaximizedBounds = SystemInformation.WorkingArea;
			}
			else
			{
				// With an auto-hide taskbar, a 2-pixel strip on the taskbar's edge is kept out of
				// the maximized bounds; for example, a bottom taskbar on a 1920x1080 work area
				// gives a maximized height of 1078. An unrecognized position leaves the work area
				// unchanged.
				Rectangle rect = SystemInformation.WorkingArea;
				DockStyle dock = Shell.GetTaskbarPos();
				switch(dock)
				{
					case DockStyle.Top:
						rect = new Rectangle(rect.Left,rect.Top+2,rect.Width,rect.Height-2);
						break;

					case DockStyle.Bottom:
						rect = new Rectangle(rect.Left,rect.Top,rect.Width,rect.Height-2);
						break;

					case DockStyle.Left:
						rect = new Rectangle(rect.Left+2,rect.Top,rect.Width-2,rect.Height);
						break;

					case DockStyle.Right:
						rect = new Rectangle(rect.Left,rect.Top,rect.Width-2,rect.Height);
						break;
				}
				MaximizedBounds = rect;
			}

			// Add message filter
			m_MessageFilter = new MouseMessageFilter(this);
			// The filter sees messages for the whole application thread, not only this form's.
			Application.AddMessageFilter(m_MessageFilter);

			// Called after the filter exists, so the renderer's resize margins reach it.
			ResetRenderer();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Remove message filter
				Application.RemoveMessageFilter(m_MessageFilter);
			}
			base.Dispose (disposing);
		}

		public bool WindowPersist
		{
			// True when the persistence helper is bound to this form; setting false detaches it by
			// giving it a null form.
			get {return m_WindowPersist.Form == this;}
			set {m_WindowPersist.Form = (value?this:null);}
		}

		public bool AppleStyle
		{
			get {return m_AppleStyle;}
			set
			{
				m_AppleStyle = value;
				// Only layout is redone here; the menu panel's parent is chosen once, in OnLoad.
				PerformLayout();
			}
		}

		public bool CanResize
		{
			// The value is stored on the mouse filter, not on the form.
			get {return m_MessageFilter.ClientAreaResizing;}
			set {m_MessageFilter.ClientAreaResizing = value;}
		}


		public bool ToolTipsOverDisabledChildren
		{
			get {return m_MessageFilter.RedirectMouseMove;}
			set {m_MessageFilter.RedirectMouseMove = value;}
		}

		public MainMenu Menu
		{
			get {return m_MenuPanel.Menu;}
			set
			{
				// The panel accepts only a GalrozaMainMenu, through an as-cast, while visibility
				// follows whether the passed value is null. The relayout picks up the menu height,
				// which DisplayRectangle counts only while Menu is non-null.
				m_MenuPanel.Menu = value as GalrozaMainMenu;
				if(value != null)
				{
					m_MenuPanel.Refresh();
					m_MenuPanel.Visible = true;
				}
				else
				{
					m_MenuPanel.Visible = false;
				}
				PerformLayout();
			}
		}

		/// <summary>
		/// Places the view at the display rectangle's origin, anchored on all sides, then sizes the
		/// form so the display rectangle fits the view exactly. Example: if the bounds are 20
		/// pixels wider and 60 taller than the display rectangle, a 400x300 view gives a ClientSize
		/// of 420x360.
		/// </summary>
		public void SetView(Control view)
		{
			Rectangle rectDisplay = this.DisplayRectangle;
			Rectangle rectBounds = Bounds;

			view.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
			view.Location = rectDisplay.Location;
			// Some controls throw when given a transparent back color; the exception is ignored
			// and the view keeps its own color.
			try
			{
				view.BackColor = Color.Transparent;
			}
			catch
			{
			}
			ClientSize = new Size(view.Width + rectBounds.Width - rectDisplay.Width, view.Height + rectBounds.Height - rectDisplay.Height);
			// Read after ClientSize has been set, so the minimum becomes the outer size just
			// computed.
			MinimumSize = Size;
			Controls.Add(view);
		}

		/// <summary>
		/// Lets callers tell the form's own caption and menu panels apart from content controls.
		/// </summary>
		public bool IsFormControl(Control control)
		{
			return (m_CaptionPanel == control || m_MenuPanel == control);
		}

		// Overrides
		public override Rectangle DisplayRectangle
		{
			// Content area inside the renderer's border margins, below the custom caption when it
			// is shown, and below the menu panel unless AppleStyle places the menu inside the
			// caption. Example: margins of 4 all round, a 24-pixel caption and a 20-pixel menu on
			// a 600x400 form give (4, 48, 592, 348).
			get
			{
				Margins marginsBorder = Renderer.MarginsBorder;
				int iTop = marginsBorder.Top;
				if(!m_bStandardNCStyle)
					iTop += m_CaptionPanel.Height;
				if(!AppleStyle)
					iTop += MenuPanelHeight;

				return new Rectangle(marginsBorder.Left, iTop,
									 Width-marginsBorder.Left-marginsBorder.Right,
									 Height-iTop-marginsBorder.Bottom);
			}
		}

		/// <summary>
		/// The caption and menu panels are added only here, so before load the form has neither.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Set style bits
			uint iAdd = User32.WS_SYSMENU;
			uint iRemove = 0;
			// WS_SYSMENU is always added, and the minimize and maximize bits are added or removed
			// to mirror MinimizeBox and MaximizeBox.
			if(MinimizeBox)
				iAdd = iAdd | User32.WS_MINIMIZEBOX;
			else
				iRemove = iRemove | User32.WS_MINIMIZEBOX;
			if(MaximizeBox)
				iAdd = iAdd | User32.WS_MAXIMIZEBOX;
			else
				iRemove = iRemove | User32.WS_MAXIMIZEBOX;
			WindowStyles.ModifyStyle(Handle, iRemove, iAdd);
		
			SetStyle(ControlStyles.ResizeRedraw, true);
			// Not selectable, so the form itself does not take focus.
			SetStyle(ControlStyles.Selectable, false);

			// Adjust caption panel style
			int iMargin = Math.Max(this.Renderer.MarginsBorder.Left,
								   this.Renderer.MarginsBorder.Right);
			// Caption buttons are pushed inward far enough to clear the rounded corner: with an
			// edge radius of 10 and side margins of 3, the offset becomes at least 7.
			m_CaptionPanel.ButtonOffset =
				Math.Max(this.Renderer.EdgeRadius - iMargin,
				m_CaptionPanel.ButtonOffset);

			// Add child controls
			m_CaptionPanel.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
			// Positions are set from the current client size before the panels are added.
			UpdateChildren();
			Controls.Add(m_CaptionPanel);
			// In AppleStyle the menu panel becomes a child of the caption panel, and Far alignment
			// stops the caption from drawing the title; otherwise the menu forms its own row under
			// the caption.
			if(AppleStyle)
			{
				m_MenuPanel.Anchor = AnchorStyles.Left | AnchorStyles.Top;
				m_CaptionPanel.Controls.Add(m_MenuPanel);
				m_CaptionPanel.TextAlignment = StringAlignment.Far;
			}
			else
			{
				m_MenuPanel.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
				Controls.Add(m_MenuPanel);
			}

			// Clip form
			UpdateClipRegion();

			// Clip controls
			ClipChildren();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// The rounded window region depends on Width and Height, so it is rebuilt on every
			// size change; child clipping is handled in OnLayout.
			UpdateClipRegion();

			base.OnSizeChanged (e);
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);

			// Clip controls
			ClipChildren();
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// The menu gets the first chance at shortcut keys; when it handles one, normal form
			// processing is skipped.
			if(m_MenuPanel.Menu != null)
			{
				bool bResult = m_MenuPanel.Menu.CallProcessCmdKey(ref msg, keyData);
				if(bResult)
					return true;
			}
			
			return base.ProcessCmdKey (ref msg, keyData);
		}

		public override void ResetRenderer()
		{
			// The caption panel takes the form's theme item first. The filter check covers any
			// call made before the constructor body has created the filter, and the back color is
			// read from the renderer as a FormRenderer.
			m_CaptionPanel.ThemeItemID = ThemeItemID;

			base.ResetRenderer ();
			if(Renderer != null)
			{
				if(m_MessageFilter != null)
					m_MessageFilter.ResizingBorder = Renderer.MarginsResize;
				this.BackColor = (Renderer as FormRenderer).Color;
			}
			// Panel positions and both clip regions depend on the renderer's margins and edge
			// radius, so all three are redone.
			UpdateChildren();
			UpdateClipRegion();
			ClipChildren();
		}

		
		// Internal implementation
		private int MenuPanelHeight
		{
			get
			{
				// Zero when no menu is set, so DisplayRectangle reserves no menu space.
				if(Menu == null)
					return 0;
				return m_MenuPanel.Height;
			}
		}

		/// <summary>
		/// Each child that reaches into a corner square of side EdgeRadius gets the inner rounded
		/// rectangle as its region, shifted into its own coordinates. The inner rectangle lies
		/// inside the border margins, with the radius reduced by the top margin; with radius 8 and
		/// a top margin of 3 it has radius 5. Nothing is clipped when the top margin covers the
		/// radius, and nothing is done while minimized.
		/// </summary>
		private void ClipChildren()
		{
			if(WindowState == FormWindowState.Minimized)
				return;

			int iRadius = Renderer.EdgeRadius;
			if(iRadius > 0)
			{
				Margins margins = Renderer.MarginsBorder;
				if(margins.Top >= iRadius)
					return;

				Region rgnForm = new Region(GraphicsHelper.GetRoundedRectanglePath(
					margins.Left, margins.Top,
					Width-margins.Left-margins.Right,
					Height-margins.Top-margins.Bottom, iRadius-margins.Top));
				foreach(Control child in Controls)
				{
					if(child.Left < iRadius && child.Top < iRadius ||
					child.Right > Width-iRadius && child.Top < iRadius ||
					child.Left < iRadius && child.Bottom > Height-iRadius ||
					child.Right > Width-iRadius && child.Bottom > Height-iRadius)
					{
						// Translate
						Region rgnChild = rgnForm.Clone();
						rgnChild.Translate(-child.Left, -child.Top);
						child.Region = rgnChild;
					}
				}
			}
			else
			{
				// Square-cornered theme: any earlier child clipping is cleared.
				foreach(Control child in Controls)
				{
					if(child.Region != null)
						child.Region = null;
				}
			}
		}

		private void UpdateClipRegion()
		{
			if(WindowState == FormWindowState.Minimized)
				return;

			// The window region becomes a rounded rectangle of the full size, or is cleared for a
			// radius of zero or less.
			int iRadius = Renderer.EdgeRadius;
			if(iRadius > 0)
			{
				Region = new Region(GraphicsHelper.GetRoundedRectanglePath(0, 0, Width, Height, iRadius));
			}
			else
			{
				if(Region != null)
					Region = null;
			}
		}

		private void UpdateChildren()
		{
			// The caption spans the width between the side margins, at the top margin. In
			// AppleStyle the menu panel shares that top row, 30 pixels to the right, at its
			// minimum width; otherwise it runs full width directly under the caption.
			Rectangle rect = ClientRectangle;
			Margins marginsBorder = Renderer.MarginsBorder;

			if(AppleStyle)
			{
				m_CaptionPanel.Top = rect.Top + marginsBorder.Top;
				m_CaptionPanel.Left = rect.Left + marginsBorder.Left;
				m_CaptionPanel.Width = rect.Width - marginsBorder.Left - marginsBorder.Right;

				m_MenuPanel.Left = rect.Left + marginsBorder.Left + 30; // HACK!!!
				m_MenuPanel.Top = rect.Top + marginsBorder.Top;
				m_MenuPanel.Width = m_MenuPanel.MinSize.Width;
			}
			else
			{
				m_CaptionPanel.Top = rect.Top + marginsBorder.Top;
				m_CaptionPanel.Left = rect.Left + marginsBorder.Left;
				m_CaptionPanel.Width = rect.Width - marginsBorder.Left - marginsBorder.Right;

				m_MenuPanel.Left = rect.Left + marginsBorder.Left;
				m_MenuPanel.Top = m_CaptionPanel.Bottom;
				m_MenuPanel.Width = rect.Width - marginsBorder.Left - marginsBorder.Right;
			}
		}

		internal void CallHelp()
		{
			// Raises HelpRequested at the current cursor position; the caption panel's help
			// handler calls this.
			OnHelpRequested(new HelpEventArgs(Cursor.Position));
		}
	}
}
