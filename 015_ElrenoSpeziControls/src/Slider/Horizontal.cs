/*
 * Maps a slider's value onto the x axis of intervalRect, which it shares with the Topology base
 * along with cursorRect and the size ratios. CursorLocation turns the value into a pixel position,
 * and ComputeDelta turns the mouse position back into a change of value. The drawing methods paint
 * the track, then the filled part up to the cursor, then tick marks scaled by the ratios that
 * UpdateSizeRatios sets. Images and rectangles pass through the Prepare methods unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace Elreno.Spezi.Controls.Slider
{
	public class Horizontal : Topology
	{
		public Horizontal(GalrozaSlider slider) : base (slider)
		{
		}

		private int ActiveWidth
		{
			get
			{
				return intervalRect.Width;
			}
		}

		protected override Rectangle ImageRect
		{
			get
			{
				return intervalRect;
			}
		}

		protected override Rectangle ActivedImageRect
		{
			// The filled part starts at the track's left edge and ends at the cursor's x, so its
			// width grows with the value.
			get
			{
				return new Rectangle(ImageRect.Location, 
					new Size(CursorLocation.X - ImageRect.X, ImageRect.Height));
			}
		}

		/// <summary>
		/// Clamps the mouse x to the track, converts it to a value and returns how far that is from
		/// the current value. Example: a track at x 10, width 200, with Range 100 and Min 0, and
		/// the mouse at 110, gives round(100 * 100 / 200) = 50, so the delta is 50 minus Value. A
		/// zero-width track returns 0 instead of dividing by zero.
		/// </summary>
		public override int ComputeDelta()
		{
			int pointerValue, current, delta;

			pointerValue = slider.PointToClient(Control.MousePosition).X;

			if (pointerValue < intervalRect.X) pointerValue = intervalRect.X;
			if (pointerValue > intervalRect.Right) pointerValue = intervalRect.Right;

			if (ActiveWidth != 0)
			{
				pointerValue -= intervalRect.X;

				current = (int) Math.Round(((double)slider.Range) * pointerValue / ActiveWidth) + slider.Min;
				delta = current - slider.Value;
  
				return delta;
			}
			else return 0;
		}

		public override Point CursorLocation
		{
			get
			{
				// An empty range pins the cursor to the left edge and avoids dividing by zero.
				// Otherwise, for example, a track at x 10, width 200, with Min 0, Range 100 and
				// Value 25, gives x = 10 + 50 = 60.
				if (slider.Range == 0) return new Point(intervalRect.X, cursorRect.Y);

				return new Point(intervalRect.X + (int)(intervalRect.Width *
					(Math.Abs((float)slider.Value - slider.Min) / slider.Range)),
					cursorRect.Y);
			}
		}

		public override void DrawSlider(PaintEventArgs e, ImageAttributes attr)
		{
			e.Graphics.DrawImage(slider.Image, ImageRect, 
				0, 
				0, slider.Image.Width, slider.Image.Height, 
				GraphicsUnit.Pixel,
				attr);
			
			// Only the ImagePercent share of the source image's width is stretched into the filled
			// rectangle.
			e.Graphics.DrawImage(slider.ImageActivated, ActivedImageRect, 
				0f, 
				0f, slider.ImageActivated.Width * ImagePercent, slider.ImageActivated.Height,
				GraphicsUnit.Pixel,
				attr);
		}

		public override void DrawTicks(System.Drawing.Graphics gfx, ImageAttributes attr)
		{
			if (slider.TickFrequency == 0 || slider.Range == 0 || slider.ImageTick == null) return;

			Image img = slider.ImageTick;
			
			int imgHeight = img.Height;
			int imgWidth = img.Width;

			float	halfImgWidth = (img.Width * widthRatio) / 2;
			// This is integer division, so Range 100 with TickFrequency 30 gives 3 ticks and a
			// step of width / 3. When TickFrequency exceeds Range the count is 0, the loop draws
			// nothing, and only the right-edge tick below appears.
			int		tickNumber = slider.Range / slider.TickFrequency;
			float	step = (float)intervalRect.Width / tickNumber;

			// Each tick is centred on its x position and rests on the track's bottom edge, scaled
			// by the control-to-background ratios.
			RectangleF tickSizeRect = new RectangleF(intervalRect.X - halfImgWidth, intervalRect.Bottom - img.Height * heightRatio, img.Width * widthRatio, img.Height * heightRatio);

			for(int i = 0; i < tickNumber; i++)
			{
				gfx.DrawImage(img, Rectangle.Truncate(tickSizeRect), 
					0, 0, imgWidth, imgHeight, GraphicsUnit.Pixel, attr);

				tickSizeRect.X += step;
			}

			// The closing tick is set directly at the right edge, giving tickNumber + 1 ticks in
			// all.
			tickSizeRect.X = intervalRect.Right - halfImgWidth;
			gfx.DrawImage(img, Rectangle.Truncate(tickSizeRect), 
				0, 0, imgWidth, imgHeight, GraphicsUnit.Pixel, attr);
		}

		public override Image PrepareImage(Image anImage)
		{
			return anImage;
		}

		public override Rectangle PrepareRectangle(Rectangle aRect)
		{
			return aRect;
		}

		public override bool IsMouseOnCursor()
		{
			Point cpos = CursorLocation;
			int hCursorWidth = cursorRect.Width / 2; 

			Point mpos;

			mpos = slider.PointToClient(Control.MousePosition);

			// The hit area runs from half a cursor width left of the cursor to half a cursor width
			// right of it.
			if (mpos.X < cpos.X - hCursorWidth || mpos.X > cpos.X + hCursorWidth) return false;
			// Vertically the hit area runs from the cursor's y down to the track's bottom.
			if (mpos.Y < cpos.Y || mpos.Y > intervalRect.Bottom) return false;

			return true;
		}

		public override void UpdateSizeRatios()
		{
			// The ratios compare the control's size with the size of its background image, and
			// DrawTicks scales tick images by them.
			heightRatio = (float)slider.Height / (float)slider.BackgroundImage.Height;
			widthRatio = (float)slider.Width / (float)slider.BackgroundImage.Width;
		}

		public override Point GetCursorDistance(Size aScaledSize)
		{
			// Returns half the scaled width as an x offset, with no y offset.
			return new Point(aScaledSize.Width / 2, 0);
		}
	}
}
