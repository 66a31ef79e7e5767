/*
 * A GalrozaButton that, after the base painting, draws an optional image centred and unscaled;
 * setting Image repaints only when the reference changes.
 */
using System.Drawing;

using Elreno.Spezi.Controls;

namespace BraviVia.PMC.Settings.Controls
{
	public class GalrozaIconButton : GalrozaButton
	{
		private Image _image = null;

		public GalrozaIconButton()
		{}
		public GalrozaIconButton(System.ComponentModel.IContainer container)
			: base(container)
		{}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_image != null)
			{
				// Odd leftover pixels round down; an image larger than the button gets negative
				// offsets.
				int x = (this.Width - _image.Width) / 2;
				int y = (this.Height - _image.Height) / 2;
				e.Graphics.DrawImageUnscaled(_image, x, y);
			}
		}

		public Image Image
		{
			get { return _image; }
			set
			{
				if (_image != value)
				{
					_image = value;
					Invalidate();
				}
			}
		}
	}
}
