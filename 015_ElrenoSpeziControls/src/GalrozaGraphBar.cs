using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Elreno.Spezi.Controls.Helpers;

namespace Elreno.Spezi.Controls
{
	public class GalrozaGraphBar : GalrozaControlBase
    {
		// Fields
		private Image foreground_image = null;
		private int percentage = 50;

		// Methods 
		public GalrozaGraphBar()
		{
			this.BackgroundImage = ControlsHelper.LoadBitmap("GraphBarBackground.png");
			this.ForegroundImage = ControlsHelper.LoadBitmap("GraphBarForeground.png");
			// The control starts at the background image's size.
			base.Size = this.BackgroundImage.Size;
		}

		// Properties
		[System.ComponentModel.DefaultValueAttribute(null)]
        [System.ComponentModel.Category("Elreno")]
		public Image ForegroundImage {
			get { return this.foreground_image; }
			set
			{
				this.foreground_image = value;
				base.Invalidate ();
			}
		}

        [System.ComponentModel.Category("Elreno")]
        [System.ComponentModel.DefaultValue(50)]
        public int Percentage
        {
            get { return this.percentage; }
            set
            {
                this.percentage = value;
                base.Invalidate();
            }
        }
		
		// Event handling
		protected override void OnPaint(PaintEventArgs e)
		{
			// PrePaint returns null when nothing of the control is visible, so painting stops
			// before any allocation.
			e = base.PrePaint(e);
			// if all the area is hidden,we don't EVEN need to draw img(background)
			if (e == null)
			{
				return;
			}

			bool workInBackBuffer = true;
			Graphics graphics = e.Graphics;
			PaintEventArgs paintEvent = e;
			Bitmap bitmap = null;

			if (workInBackBuffer)
			{
				// The frame is composed in an offscreen bitmap the size of the client area, then
				// copied in one call. The copy goes to the screen only after background and
				// foreground are both drawn.
				bitmap = new Bitmap(base.ClientRectangle.Width,
									base.ClientRectangle.Height,
									System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
				graphics = Graphics.FromImage(bitmap);
				paintEvent = new PaintEventArgs(graphics,e.ClipRectangle);
			}

			this.DrawBackground(paintEvent);

			Rectangle imageRect = base.ClientRectangle;

			//\\//\\// PAINT SCALED FOREGROUND //\\//\\//
            if (this.ForegroundImage != null)
            {
                // Wider than tall counts as horizontal. Positive values fill from the left,
                // negative values fill the right part. Example: -30 on 200 pixels skips 140 and
                // draws 60. Vertically, positive values fill from the bottom and negative values
                // from the top. Percentage is not clamped, and the same fraction is cut from the
                // source image and the target area.
                Rectangle foregroundRect = new Rectangle(Point.Empty, this.ForegroundImage.Size);

                // Horizontal bar
                if (imageRect.Width > imageRect.Height)
                {
                    // Percentage is negative
                    if (Percentage < 0)
                    {
                        // Need to paint from right to left
                        // Take the offset of the part we want to take
                        int widthOffset = (100 + this.Percentage) * foregroundRect.Width / 100;
                        // Position the pointer
                        foregroundRect.Offset(widthOffset, 0);
                        // Resize accordingly
                        foregroundRect.Width -= widthOffset;

                        // Take the offset of the part to be drawn
                        widthOffset = (100 + this.Percentage) * imageRect.Width / 100;
                        // Position the pointer
                        imageRect.Offset(widthOffset, 0);
                        // Resize accordingly
                        imageRect.Width -= widthOffset;
                    }
                    else
                    {
                        // Resize accordingly
                        foregroundRect.Width = this.Percentage * foregroundRect.Width / 100;
                        // Resize accordingly
                        imageRect.Width = this.Percentage * imageRect.Width / 100;
                    }
                }
                // Vertical bar                
                else if (this.Percentage < 0)
                {
                    // Resize accordingly
                    foregroundRect.Height = -this.Percentage * foregroundRect.Height / 100;
                    // Resize accordingly
                    imageRect.Height = -this.Percentage * imageRect.Height / 100;
                }
                else
                {
                    // Take the offset of the part we want to take
                    int heightOffset = (100 - this.Percentage) * foregroundRect.Height / 100;
                    // Position the pointer
                    foregroundRect.Offset(0, heightOffset);
                    // Resize accordingly
                    foregroundRect.Height -= heightOffset;

                    // Take the offset of the part to be drawn
                    heightOffset = (100 - this.Percentage) * imageRect.Height / 100;
                    // Position the pointer
                    imageRect.Offset(0, heightOffset);
                    // Resize accordingly
                    imageRect.Height -= heightOffset;
                }

                // The selected part of the image is scaled into the matching part of the client
                // area.
                graphics.DrawImage(this.ForegroundImage,imageRect,foregroundRect,GraphicsUnit.Pixel);
            }
			// The buffer, its Graphics and the wrapping event args are released after the copy,
			// once per paint.
			if ( workInBackBuffer && bitmap!=null)
			{
				e.Graphics.DrawImageUnscaled(bitmap,0,0);
				graphics.Dispose();
				bitmap.Dispose();
				paintEvent.Dispose();
			}
			base.PostPaint(e);
		}

		/// <summary>
		/// Left empty because OnPaint draws the background itself into the buffer.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{}

	}

}
