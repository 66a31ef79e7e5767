using System;
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Combo box made of a themed button and a themed list that drops down under it.
	/// </summary>
	public class GalrozaComboBox : Control
	{
		private GalrozaComboBoxButton m_Button = new GalrozaComboBoxButton();
		private GalrozaComboListBox m_ListBox = new GalrozaComboListBox();
		private Form m_DropDown;
		private ComboBoxStyle m_DropDownStyle = ComboBoxStyle.DropDownList;

		public GalrozaComboBox()
		{
			m_ListBox.m_ComboBox = this;
			m_Button.Dock = DockStyle.Fill;
			m_Button.Click += new EventHandler(OnButtonClick);
			Controls.Add(m_Button);
			Size = new Size(121, 21);
		}

		/// <summary>
		/// Decides how the button lays out its text and arrow.
		/// </summary>
		public ComboBoxStyle DropDownStyle
		{
			get { return m_DropDownStyle; }
			set
			{
				m_DropDownStyle = value;
				m_Button.Invalidate();
			}
		}

		/// <summary>
		/// Shows or hides the list under the combo box.
		/// </summary>
		public bool DroppedDown
		{
			get { return m_DropDown != null && m_DropDown.Visible; }
			set
			{
				if (value == DroppedDown)
					return;
				if (value)
				{
					if (m_DropDown == null)
					{
						m_DropDown = new Form();
						m_DropDown.FormBorderStyle = FormBorderStyle.None;
						m_DropDown.ShowInTaskbar = false;
						m_DropDown.StartPosition = FormStartPosition.Manual;
						m_ListBox.Dock = DockStyle.Fill;
						m_DropDown.Controls.Add(m_ListBox);
					}
					m_DropDown.Bounds = new Rectangle(PointToScreen(new Point(0, Height)),
						new Size(Width, Math.Max(m_ListBox.ItemHeight, m_ListBox.PreferredHeight) + 2));
					m_DropDown.Show(FindForm());
					m_ListBox.Capture = true;
				}
				else
				{
					m_ListBox.Capture = false;
					m_DropDown.Hide();
				}
				m_Button.Invalidate();
			}
		}

		/// <summary>
		/// The keys that move through the list rather than between controls.
		/// </summary>
		public static bool IsNavigationKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.Home:
				case Keys.End:
					return true;
			}
			return false;
		}

		private void OnButtonClick(object sender, EventArgs e)
		{
			DroppedDown = !DroppedDown;
		}
	}
}
