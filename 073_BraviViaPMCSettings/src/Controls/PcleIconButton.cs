/*
 * Extends the base button with an optional image drawn unscaled at its centre after the base
 * painting. Setting a different image reference repaints the button.
 */
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi;
using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.Auxiliary;

namespace BraviVia.PMC.Settings.Controls
{
	/// <summary>
	/// Summary description for PcleIconButton.
	/// </summary>
	public class PcleIconButton : Elreno.Spezi.Controls.PcleButton
	{
		private Image _image;

		public PcleIconButton() : base ()
		{
		}

		public PcleIconButton(System.ComponentModel.IContainer container) : base (container)
		{
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint (e);
			if (_image!=null)
			{
				// Integer division centres the image. For example, a width of 40 and an image
				// width of 16 give an offset of 12.
				int lX = (Width-_image.Width)/2;
				int lY = (Height-_image.Height)/2;
				e.Graphics.DrawImageUnscaled(_image, lX, lY);
			}
		}

		public Image Image
		{
			get
			{
				return _image;
			}
			set
			{
				if (_image!= value)
				{
					_image = value;
					Invalidate();
				}
			}
		}
	}
}
