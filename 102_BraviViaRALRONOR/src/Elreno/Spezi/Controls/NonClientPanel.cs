/*
 * Panel used as a custom title bar. Child controls added with set names become its close,
 * maximize, minimize and system-menu buttons, and their clicks act on the top-level Form that
 * hosts the panel. When its handle is created, the panel applies the minimize-box style to that
 * form if the form has MinimizeBox set. Each button action does nothing when the top-level control
 * is not a Form.
 */
using System;
using System.Windows.Forms;
using BraviVia.Misc.Windows;

namespace Elreno.Spezi.Controls
{
	public class NonClientPanel : Panel
	{
		#region private fields
		Control		m_btnClose;
		Control		m_btnMaximize;
		Control		m_btnMinimize;
		Control		m_btnSysMenu;
		#endregion

		#region overrides
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded (e);

			// Buttons are recognised only by exact Name, and any other child is added unwired. A
			// later child with the same name replaces the stored reference, but the earlier one
			// keeps its handler.
			switch(e.Control.Name)
			{
			case "NonClientPanel.Close":
				{
					m_btnClose = e.Control;
					m_btnClose.Click += new EventHandler(m_btnClose_Click);
					break;
				}
			case "NonClientPanel.Maximize":
				{
					m_btnMaximize = e.Control;
					m_btnMaximize.Click += new EventHandler(m_btnMaximize_Click);
					break;
				}
			case "NonClientPanel.Minimize":
				{
					m_btnMinimize = e.Control;
					m_btnMinimize.Click += new EventHandler(m_btnMinimize_Click);
					break;
				}
			case "NonClientPanel.SysMenu":
				{
					m_btnSysMenu = e.Control;
					m_btnSysMenu.Click += new EventHandler(m_btnSysMenu_Click);
					break;
				}
			}
		}
		#endregion

		#region overrides
		protected override void OnHandleCreated(EventArgs e)
		{
			Form form = TopLevelControl as Form;
			if(form != null)
			{
				if(form.MinimizeBox)
				{
					// 0x00020000 = WS_MINIMIZEBOX
					WindowStyles.ModifyStyle(form.Handle, 0, 0x00020000);
				}
			}
		}
		#endregion

		#region events handler
		private void m_btnClose_Click(object sender, EventArgs e)
		{
			Form form = TopLevelControl as Form;
			if(form != null)
			{
				form.Close();
			}
		}

		private void m_btnMaximize_Click(object sender, EventArgs e)
		{			
			Form form = TopLevelControl as Form;
			if(form != null)
			{
				// Toggles the state: Maximized goes to Normal, and Normal or Minimized goes to
				// Maximized.
				form.WindowState = (form.WindowState == FormWindowState.Maximized)
					? FormWindowState.Normal
					: FormWindowState.Maximized;
			}
		}

		private void m_btnMinimize_Click(object sender, EventArgs e)
		{
			Form form = TopLevelControl as Form;
			if(form != null)
			{
				form.WindowState = FormWindowState.Minimized;
			}
		}

		private void m_btnSysMenu_Click(object sender, EventArgs e)
		{
			MessageBox.Show(this, "Todo: Implement this function");
		}
		#endregion
	}
}
