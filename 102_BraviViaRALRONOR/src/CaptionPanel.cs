/*
 * Panel that draws an optional image at its top-left corner at natural size, then its Text,
 * vertically centred, in the width left to the right of the image.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.RALRONOR
{
	public class CaptionPanel : Panel
	{
		#region Private members
		private Image	m_Image;
		#endregion

		#region Public properties
		public Image Image
		{
			set	{ m_Image = value; }
			get	{ return m_Image; }
		}
		#endregion

		#region Overrides
		protected override void OnPaint(PaintEventArgs e)
		{
			int x = 0;
			Graphics g = e.Graphics;

			if(m_Image != null)
			{
				g.DrawImageUnscaled(m_Image, 0, 0);
				// Text starts 8 pixels past the image, so a 32-pixel-wide image puts it at x = 40.
				x += Image.Width + 8;
			}

			StringFormat sf = new StringFormat();
			RectangleF rect = new RectangleF(x, 0, Width - x, Height);
			sf.LineAlignment = StringAlignment.Center;
			g.DrawString(this.Text, Font, new SolidBrush(ForeColor), 
				rect, sf);
		
		}
		#endregion
	}
}
