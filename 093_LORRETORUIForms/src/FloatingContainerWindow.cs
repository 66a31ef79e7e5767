/*
 * Hosts one BaseForm's panel in a borderless window that stays off the taskbar and is owned by the
 * main form, with an optional title bar palette docked on top. Set TitlebarType before
 * CurrentForm: the client height is computed from the panel plus whatever title bar exists at that
 * moment. Closing asks the hosted form through CanClose, and a finished close detaches,
 * uninitializes and disposes it, while the hosted form closing itself closes the window.
 * PushpinContainerWindow adds a pushpin that suspends close-on-deactivate while pinned.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using LORRETOR.UI.Palettes;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Window that shows a form (its panel) beside the main form, modal or modeless, under the
	/// title bar palette its TitlebarType names; it may close itself when it loses the focus.
	/// </summary>
	public class FloatingContainerWindow : Form, IFloatingContainer
	{
		private BaseForm currentForm;
		private bool closeOnDeactivate;
		private EventHandler closedEventHandler;
		private TitlebarType titlebarType;
		protected TitlebarPalette titlebarPalette;

		public FloatingContainerWindow()
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.KeyPreview = true;
		}

		public BaseForm CurrentForm
		{
			get { return currentForm; }
			set
			{
				currentForm = value;
				if (currentForm == null)
				{
					return;
				}

				// Set up like a form of the main window, its panel filling this window.
				currentForm.Initialize();
				currentForm.SetUp();
				Control panel = currentForm.GetPanel();
				// e.g. a 400 by 300 panel under a 24 high title bar gives a 400 by 324 client
				// area.
				ClientSize = new Size(panel.Width, panel.Height + GetTitlebarHeight());
				panel.Dock = DockStyle.Fill;
				panel.Parent = this;
				// WinForms docks controls from the back of the z-order to the front, so bringing
				// the fill panel to the front makes it take only the space left below the
				// top-docked title bar.
				panel.BringToFront();
				Text = currentForm.Text;
				currentForm.CompleteInitialization();
				currentForm.ClosedForm += delegate { Close(); };
			}
		}

		public bool CloseOnDeactivate
		{
			set { closeOnDeactivate = value; }
		}

		public EventHandler ClosedEventHandler
		{
			get { return closedEventHandler; }
			set { closedEventHandler = value; }
		}

		public TitlebarType TitlebarType
		{
			get { return titlebarType; }
			set
			{
				titlebarType = value;
				if (titlebarPalette != null)
				{
					// The previous title bar panel is detached before its replacement is made, so
					// only one title bar is docked at the top.
					titlebarPalette.GetPanel().Parent = null;
				}

				titlebarPalette = CreateTitlebarPalette(titlebarType);
				if (titlebarPalette != null)
				{
					titlebarPalette.Initialize();
					Control panel = titlebarPalette.GetPanel();
					panel.Dock = DockStyle.Top;
					panel.Parent = this;
					panel.MouseDown += new MouseEventHandler(OnMouseDownTitlebar);
				}
			}
		}

		public bool CanHidePalettes
		{
			get { return currentForm == null || currentForm.CanHidePalettes(); }
		}

		public bool CanClose
		{
			get { return currentForm == null || currentForm.CanClose(); }
		}

		public void ShowContainer(DisplayType aDisplayType)
		{
			Form owner = PmcForm.MainForm as Form;
			if (aDisplayType == DisplayType.Modal)
			{
				// ShowDialog returns only once the window has closed.
				ShowDialog(owner);
			}
			else
			{
				Show(owner);
			}
		}

		public void HideContainer()
		{
			Hide();
		}

		public void ForceVisible()
		{
			if (!Visible)
			{
				Show();
			}
			BringToFront();
			Activate();
		}

		protected virtual TitlebarPalette CreateTitlebarPalette(TitlebarType aTitlebarType)
		{
			switch (aTitlebarType)
			{
				case TitlebarType.NormalTitlebar:
					return new TitlebarPalette();
				case TitlebarType.PushpinTitlebar:
					return new PushpinTitlebarPalette();
				case TitlebarType.PipTitlebar:
					return new PipTitlebarPalette();
			}
			// Any other type yields no title bar, and GetTitlebarHeight then counts 0.
			return null;
		}

		private int GetTitlebarHeight()
		{
			return (titlebarPalette != null) ? titlebarPalette.GetPanel().Height : 0;
		}

		private void OnMouseDownTitlebar(object sender, MouseEventArgs e)
		{
			// The title bar moves the window.
			LORRETOR.UI.FX.User32.ReleaseCapture();
			// Releasing the mouse capture and sending the non-client button-down message with
			// HTCAPTION makes Windows run its own window drag, as if the caption had been pressed.
			LORRETOR.UI.FX.User32.SendMessage(this.Handle, LORRETOR.UI.FX.User32.WM_NCLBUTTONDOWN, (IntPtr)LORRETOR.UI.FX.User32.HTCAPTION, (IntPtr)0);
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			// A hidden window that loses the focus is left alone.
			if (closeOnDeactivate && Visible)
			{
				Close();
			}
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Set before base.OnClosing so Closing subscribers see the hosted form's answer and
			// may still change it.
			e.Cancel = !CanClose;
			base.OnClosing(e);
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			if (currentForm != null)
			{
				// The panel leaves this window before its form is disposed; clearing the field
				// makes CanClose and CanHidePalettes answer true afterwards.
				currentForm.GetPanel().Parent = null;
				currentForm.Uninitialize();
				currentForm.Dispose();
				currentForm = null;
			}
		}
	}

	/// <summary>
	/// Floating container whose title bar holds a pushpin: while pinned it stays open when it
	/// loses the focus.
	/// </summary>
	public class PushpinContainerWindow : FloatingContainerWindow
	{
		/// <summary>
		/// The value last asked for, kept here because the base class has no getter for it; pinning
		/// only masks it.
		/// </summary>
		private bool closeOnDeactivate;

		/// <summary>
		/// Declared with new, so only a set made through this type updates the remembered value.
		/// </summary>
		public new bool CloseOnDeactivate
		{
			set
			{
				closeOnDeactivate = value;
				base.CloseOnDeactivate = value;
			}
		}

		protected override TitlebarPalette CreateTitlebarPalette(TitlebarType aTitlebarType)
		{
			TitlebarPalette palette = base.CreateTitlebarPalette(aTitlebarType);
			PushpinTitlebarPalette pushpinPalette = palette as PushpinTitlebarPalette;
			if (pushpinPalette != null)
			{
				// Only the pushpin title bar exposes Pushpin; other title bar types get no pin
				// handling.
				pushpinPalette.Pushpin += new CheckedChangedHandler(OnPushpin);
			}
			return palette;
		}

		private void OnPushpin(bool pinned)
		{
			// Pinned: never close on deactivate; unpinned: back to the setting last asked for.
			base.CloseOnDeactivate = closeOnDeactivate && !pinned;
		}
	}
}
