/*
 * Panel that paints its own client area, either tiling BackgroundImage or filling it with
 * BackColor.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace XmlForms.Controls
{
	/// <summary>
	/// Panel that tiles its background image itself.
	/// </summary>
	public class Panel : System.Windows.Forms.Panel, IXmlControl
	{
		protected override void OnPaint(PaintEventArgs e)
		{
			Brush brush = null;

			if (BackgroundImage != null)
			{
				ImageAttributes attributes = new ImageAttributes();
				attributes.SetWrapMode(WrapMode.Tile);
				Rectangle source = Rectangle.FromLTRB(0, 0, BackgroundImage.Size.Width, BackgroundImage.Size.Height);
				// Tile wrap mode over the full image rectangle repeats the image across the whole
				// fill.
				brush = new TextureBrush(BackgroundImage, source, attributes);
			}
			else
			{
				brush = new SolidBrush(BackColor);
			}

			e.Graphics.FillRectangle(brush, ClientRectangle);
		}

		/// <summary>
		/// Left empty because OnPaint covers every pixel itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
	}
}
