using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elreno.Spezi.Controls.Popup
{
	/// <summary>
	/// Shows one popup form at a time for an owner form; the popup closes when it loses
	/// activation (a click elsewhere) or on ClosePopup, and PopupClosed is raised.
	/// </summary>
	public class PopupWindowHelper
	{
		public event PopupClosedEventHandler PopupClosed;

		private Form popup;

		public bool PopupVisible
		{
			get { return popup != null; }
		}

		public void ShowPopup(Form owner, Form popup, Point location)
		{
			this.popup = popup;
			popup.StartPosition = FormStartPosition.Manual;
			popup.Location = location;
			popup.Deactivate += new EventHandler(OnPopupDeactivate);
			popup.Closed += new EventHandler(OnPopupClosed);
			popup.Show(owner);
		}

		public void ClosePopup()
		{
			if (popup != null)
				popup.Close();
		}

		private void OnPopupDeactivate(object sender, EventArgs e)
		{
			ClosePopup();
		}

		private void OnPopupClosed(object sender, EventArgs e)
		{
			Form closed = (Form)sender;
			closed.Deactivate -= new EventHandler(OnPopupDeactivate);
			closed.Closed -= new EventHandler(OnPopupClosed);
			if (closed == popup)
				popup = null;
			if (PopupClosed != null)
				PopupClosed(this, new PopupClosedEventArgs(closed));
		}
	}
}
