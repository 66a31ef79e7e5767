/*
 * Draws a themed title bar and turns mouse input on it into window actions on the form that
 * contains it. A left press hands a caption hit-test to the form so that Windows drags it, a
 * double click toggles maximize, and a right click shows the form's system menu with items enabled
 * according to the window state. The title is drawn from the form's Text unless the alignment is
 * Far, and theme item changes are passed on to child controls that take one. A nested button type
 * gives caption buttons a renderer that darkens them with translucent black on hover and press.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using System.Windows.Forms;
using BraviVia.BaseControls;
using BraviVia.BaseControls.Themes;
using BraviVia.Misc.App;
using BraviVia.Misc.Drawing;
using BraviVia.Misc.Windows;

#endregion

namespace BraviVia.BaseControls
{
	public class PcleCaptionPanel : PclePanel
	{
		/// <summary>
		/// Defaults come from system metrics: the caption height for the panel and the frame border
		/// width for the button offset. Standard click handling is turned off, so OnMouseDown alone
		/// decides what a press does.
		/// </summary>
		public PcleCaptionPanel()
		{
			m_ButtonOffset = SystemInformation.FrameBorderSize.Width;
			m_TextAlignment = StringAlignment.Near;
			Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
			Height = SystemInformation.CaptionHeight;
			Name = "PcleCaptionPanel";			
			SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, false);
		}

		// Properties
		public override string ThemeItemID
		{
			get {return base.ThemeItemID;}
			set
			{
				// Also pushes the item to every child that is a renderer client, so the caption
				// buttons follow the panel's theme.
				base.ThemeItemID = value;
				ApplyThemeItemIDToChildren();
			}
		}

		public override Type RendererType
		{
			get {return typeof(ICaptionPanelRenderer);}
		}

		public int ButtonOffset
		{
			get {return m_ButtonOffset;}
			set {m_ButtonOffset = value;}
		}

		public StringAlignment TextAlignment
		{
			get {return m_TextAlignment;}
			set {m_TextAlignment = value;}
		}

		// Static helpers
		public static Font GetSystemCaptionFont()
		{
			// cbSize must hold the structure's marshaled size before the call. Returns null when
			// the call fails, so callers must cope with having no font.
			User32.NONCLIENTMETRICS ncm = new User32.NONCLIENTMETRICS();
			ncm.cbSize = Marshal.SizeOf(typeof(User32.NONCLIENTMETRICS));
			bool bResult = User32.SystemParametersInfo(
				User32.SPI_GETNONCLIENTMETRICS, ncm.cbSize,
				ref ncm, 0);
			if(!bResult)
			{
				return null;
			}
			return Font.FromLogFont(ncm.lfCaptionFont);
		}

		// Renderer
		protected override IRenderer OnCreateDefaultRenderer()
		{
			// Fallback when the theme has no caption renderer: a vertical black-to-dark-gray
			// gradient for the normal state.
			CaptionPanelRenderer rendererCaption = new CaptionPanelRenderer();
			rendererCaption.Style = AreaRendererStyle.LinearGradient;
			rendererCaption.SetColor(ControlState.Normal, Color.Black);
			rendererCaption.SetAlternateColor(ControlState.Normal, Color.DarkGray);
			rendererCaption.SetAngle(ControlState.Normal, 90.0f);
			return rendererCaption;
		}

		// Overrides
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			// Far alignment suppresses the title completely, which leaves the row free for a menu
			// placed inside the caption.
			if(m_TextAlignment == StringAlignment.Far)
				return;

			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = m_TextAlignment;
			stringFormat.LineAlignment = StringAlignment.Center;
			stringFormat.HotkeyPrefix = HotkeyPrefix.Hide;

			Rectangle rectText = m_TextRect;
			// Centered text uses a rectangle symmetric about the panel, with the gap to the right
			// of the text rectangle used on both sides. Example: Width 300 and m_TextRect ending
			// at 260 give a rectangle starting at 40 with width 220.
			if(m_TextAlignment == StringAlignment.Center)
			{
				int iFar = Width-rectText.Right;
				rectText = new Rectangle(iFar, rectText.Top, Width-2*iFar, rectText.Height);
			}

			Form form = FindForm();
			e.Graphics.DrawString(form.Text, Font, new SolidBrush(form.ForeColor), rectText, stringFormat);

		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			// A double click toggles between maximized and normal through OnMaximize.
			if(e.Clicks == 2)  // Double click
			{
				OnMaximize(this, EventArgs.Empty);
				return;
			}

			if(e.Button == MouseButtons.Right)
			{
				OnSysMenu(new Point(e.X, e.Y));
				return;
			}

			// Releasing capture and sending WM_NCLBUTTONDOWN with HTCAPTION makes Windows treat
			// the press as one on a real caption, so the system runs its own move loop.
			User32.ReleaseCapture();
			Messages.SendMessage(FindForm().Handle, Messages.WM_NCLBUTTONDOWN, (IntPtr)(int)HitTest.HTCAPTION, IntPtr.Zero);
		}

		private void OnSysMenu(object sender, EventArgs e)
		{
			// Event-handler form that opens the menu at the panel's bottom-left.
			OnSysMenu(new Point(Left, Bottom));
		}

		/// <summary>
		/// Enables each standard command to match the form's state, then shows the menu with
		/// TPM_RETURNCMD so the chosen command comes back as the return value. Restore and maximize
		/// both go through OnMaximize, which toggles; minimize and close are handled here, and any
		/// other nonzero command, such as move or size, is posted to the form as WM_SYSCOMMAND.
		/// Zero means the menu was dismissed.
		/// </summary>
		private void OnSysMenu(Point point)
		{
			Form form = FindForm();
			IntPtr hMenu = User32.GetSystemMenu(form.Handle, 0);

			Point pt = PointToScreen(point);

			bool canRestore = form.WindowState != FormWindowState.Normal;
			bool canMaximize = form.MaximizeBox && form.WindowState != FormWindowState.Maximized;
			bool canMinimize = form.MinimizeBox && form.WindowState != FormWindowState.Minimized;

			EnableMenuItem(hMenu, User32.SC_RESTORE, canRestore);
			EnableMenuItem(hMenu, User32.SC_SIZE, true);
			EnableMenuItem(hMenu, User32.SC_MOVE, true);
			EnableMenuItem(hMenu, User32.SC_MINIMIZE, canMinimize);
			EnableMenuItem(hMenu, User32.SC_MAXIMIZE, canMaximize);
			EnableMenuItem(hMenu, User32.SC_CLOSE, true);

			int iResult = User32.TrackPopupMenu(hMenu,
				User32.TPM_LEFTALIGN | User32.TPM_RETURNCMD | 0x0080u, 
				pt.X, pt.Y, 0, form.Handle, IntPtr.Zero);

			if(iResult == User32.SC_RESTORE)
			{
				OnMaximize(this, EventArgs.Empty);
			}
			else if(iResult == User32.SC_MINIMIZE)
			{
				OnMinimize(this, EventArgs.Empty);
			}
			else if(iResult == User32.SC_MAXIMIZE)
			{
				OnMaximize(this, EventArgs.Empty);
			}
			else if(iResult == User32.SC_CLOSE)
			{
				OnClose(this, EventArgs.Empty);
			}
			else if(iResult != 0)
			{
				Messages.PostMessage(form.Handle, Messages.WM_SYSCOMMAND, (IntPtr)iResult, IntPtr.Zero);
			}
		}

		private int EnableMenuItem(IntPtr hMenu, uint cmdID, bool enable)
		{
			// Maps the flag to MF_ENABLED or MF_GRAYED.
			uint iFlags = enable?User32.MF_ENABLED:User32.MF_GRAYED;
			return User32.EnableMenuItem(hMenu, cmdID, iFlags);
		}

		private void OnHelp(object sender, EventArgs e)
		{
			// Help is raised only when the owning form is a PcleApplicationForm.
			PcleApplicationForm form = FindForm() as PcleApplicationForm;
			if(form != null)
			{
				form.CallHelp();
			}
		}

		private void OnMinimize(object sender, EventArgs e)
		{
			Form form = FindForm();
			// Does nothing without a minimize box; otherwise toggles between minimized and normal.
			if(!form.MinimizeBox)
				return;

			if(form.WindowState != FormWindowState.Minimized)
			{
				form.WindowState = FormWindowState.Minimized;
			}
			else
			{
				// Restore
				form.WindowState = FormWindowState.Normal;
			}
		}

		private void OnMaximize(object sender, EventArgs e)
		{
			Form form = FindForm();
			// Toggles between maximized and normal when MaximizeBox allows it, and if the maximize
			// button exists, switches its icon theme item to match the new state.
			if(!form.MaximizeBox)
				return;

			if(form.WindowState != FormWindowState.Maximized)
			{
				// Maximize
				form.WindowState = FormWindowState.Maximized;
				if(buttonMax != null)
					buttonMax.ForegroundThemeItemID = "IconCaptionRestore";
			}
			else
			{
				// Restore
				form.WindowState = FormWindowState.Normal;
				if(buttonMax != null)
					buttonMax.ForegroundThemeItemID = "IconCaptionMaximize";
			}
		}

		private void OnClose(object sender, EventArgs e)
		{
			FindForm().Close();
		}

		// Internal implementation
		private void ApplyThemeItemIDToChildren()
		{
			string strThemeItemID = ThemeItemID;
			foreach(Control ctrl in Controls)
			{
				IRendererClient rendererClient = ctrl as IRendererClient;
				if(rendererClient != null)
					rendererClient.ThemeItemID = strThemeItemID;
			}
		}

		// Nested types
		private class PcleCaptionButton : GalrozaButton
		{
			public PcleCaptionButton()
			{
			}

			// Overrides
			public override Type RendererType
			{
				get {return typeof(ICaptionButtonRenderer);}
			}
			protected override IButtonRenderer OnCreateDefaultRenderer()
			{
				// Transparent when idle, darkened by black at alpha 15 on hover and alpha 30 when
				// pressed, with no focus drawing and 2-pixel margins.
				CaptionButtonRenderer rendererButton = new CaptionButtonRenderer();
				rendererButton.Margins = new Margins(2, 2, 2, 2);

				rendererButton.Focus.Style = AreaRendererStyle.None;

				rendererButton.Normal.Style = AreaRendererStyle.SolidColor;
				rendererButton.Normal.Color = Color.Transparent;

				rendererButton.MouseOver.Style = AreaRendererStyle.SolidColor;
				rendererButton.MouseOver.Color = Color.FromArgb(15, Color.Black);

				rendererButton.Down.Style = AreaRendererStyle.SolidColor;
				rendererButton.Down.Color = Color.FromArgb(30, Color.Black);

				return rendererButton;
			}
		}

		// Internal data
		private PcleCaptionButton buttonIcon;
		private PcleCaptionButton buttonHelp;
		private PcleCaptionButton buttonMin;
		private PcleCaptionButton buttonMax;
		private PcleCaptionButton buttonClose;
		/// <summary>
		/// Text area used by OnPaint; centered text is derived from its right edge.
		/// </summary>
		private Rectangle m_TextRect;
		private int m_ButtonOffset;
		private StringAlignment m_TextAlignment;
	}
}
