/*
 * Tab page that paints its own background. When no image is set on the page, it takes the parent
 * WinTabControl's page-area bitmap, and with no image at all it fills with its back colour.
 */
using System.Windows.Forms;
using System.Drawing;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Summary description for WinTabPage.
	/// </summary>
	public class WinTabPage : System.Windows.Forms.TabPage
	{
		Color backColor = SystemColors.Control;
		Brush backBrush = new SolidBrush(SystemColors.Control);

		/// <summary>
		/// We don't want this .ctor as it causes problems. Instead use the default .ctor.
		/// </summary>
		public WinTabPage(string text) : base(text)
		{
		}
		/// <summary>
		/// Only this constructor turns on user painting and double buffering.
		/// </summary>
		public WinTabPage() : base()
		{
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		// Overrides

		public override Color BackColor
		{
			get
			{
				return backColor;
			}
			set
			{
				this.backBrush.Dispose();
				this.backBrush = new SolidBrush(value);
				this.backColor = value;
				Invalidate();
			}
		}

		public override Image BackgroundImage
		{
			get
			{
				// A page with its own image uses it; otherwise a WinTabControl parent supplies
				// DefaultTabBackgroundImage, which stays null until the parent has built it.
				if (base.BackgroundImage == null)
				{
					if (this.Parent is WinTabControl)
					{
						return ((WinTabControl) this.Parent).DefaultTabBackgroundImage;
					}
					else
						return base.BackgroundImage;
				}
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			Rectangle r = e.ClipRectangle;

			// A null image, for example no own image and no built parent bitmap, falls back to a
			// fill with the cached back-colour brush.
			if (this.BackgroundImage==null)
			{
				e.Graphics.FillRectangle(backBrush, e.ClipRectangle);
			}
			else
			{
				e.Graphics.DrawImage(this.BackgroundImage, e.ClipRectangle, Helper.SourceSubRect(this.BackgroundImage.Size, ClientSize, r), GraphicsUnit.Pixel);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Don't paint children - cause truly odd behaviour with tab stops
		}

	}

}
