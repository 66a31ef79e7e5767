using System;
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Menu bar drawn inside a form's client area, for forms without the standard frame: shows
	/// the top items of a GalrozaMainMenu side by side and drops an item's sub items down when it
	/// is clicked.
	/// </summary>
	public class PcleMainMenuPanel : PclePanel
	{
		private const int ItemPadding = 8;
		private GalrozaMainMenu m_Menu;

		public PcleMainMenuPanel()
		{
			Height = SystemInformation.MenuHeight;
		}

		public GalrozaMainMenu Menu
		{
			get { return m_Menu; }
			set
			{
				m_Menu = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The size that shows every top item.
		/// </summary>
		public Size MinSize
		{
			get
			{
				int width = 0;
				if (m_Menu != null)
					foreach (MenuItem item in m_Menu.MenuItems)
						width += ItemWidth(item);
				return new Size(width, Height);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (m_Menu == null)
				return;
			int x = 0;
			foreach (MenuItem item in m_Menu.MenuItems)
			{
				if (!item.Visible)
					continue;
				int w = ItemWidth(item);
				TextRenderer.DrawText(e.Graphics, item.Text, Font, new Rectangle(x, 0, w, Height),
					item.Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
				x += w;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (m_Menu == null || e.Button != MouseButtons.Left)
				return;
			int x = 0;
			foreach (MenuItem item in m_Menu.MenuItems)
			{
				if (!item.Visible)
					continue;
				int w = ItemWidth(item);
				if (e.X >= x && e.X < x + w && item.Enabled)
				{
					if (item.MenuItems.Count == 0)
					{
						item.PerformClick();
					}
					else
					{
						ContextMenu drop = new ContextMenu();
						drop.MergeMenu(item);
						drop.Show(this, new Point(x, Height));
					}
					return;
				}
				x += w;
			}
		}

		private int ItemWidth(MenuItem item)
		{
			return TextRenderer.MeasureText(item.Text, Font).Width + 2 * ItemPadding;
		}
	}
}
