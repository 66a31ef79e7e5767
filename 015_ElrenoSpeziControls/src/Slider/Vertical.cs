/*
 * Maps the slider value onto the y axis of intervalRect, growing downward from its top. When the
 * slider's RotateImages flag is set, images are copied and turned with Rotate90FlipX before use,
 * rectangles have their axes swapped, and the size ratios are taken against the background's
 * swapped dimensions. This lets artwork drawn for the horizontal layout serve here. DrawSlider and
 * DrawTicks work on temporary bitmap copies and dispose them before returning.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace Elreno.Spezi.Controls.Slider
{
	public class Vertical : Topology
	{
		public Vertical(GalrozaSlider slider) : base (slider)
		{
		}

		private int ActiveHeight
		{
			get
			{
				return intervalRect.Height;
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
			get
			{
				// The filled part runs from the track's top down to the cursor's y.
				return new Rectangle(ImageRect.Location, 
					new Size(ImageRect.Width, CursorLocation.Y - ImageRect.Y));
			}
		}

		/// <summary>
		/// Same conversion as on the horizontal axis, using the mouse y. Example: a track at y 20,
		/// height 100, with Range 50 and Min 10, and the mouse at 60, gives round(50 * 40 / 100) +
		/// 10 = 30, so the delta is 30 minus Value. A zero-height track returns 0.
		/// </summary>
		public override int ComputeDelta()
		{
			int pointerValue, current, delta;

			pointerValue = slider.PointToClient(Control.MousePosition).Y;

			if (pointerValue < intervalRect.Y) pointerValue = intervalRect.Y;
			if (pointerValue > intervalRect.Bottom) pointerValue = intervalRect.Bottom;

			if (ActiveHeight != 0)
			{
				pointerValue -= intervalRect.Y;

				current = (int) Math.Round(((double)slider.Range) * pointerValue / ActiveHeight) + slider.Min;
				delta = current - slider.Value;

				return delta;
			}
			else return 0;
		}

		public override Point CursorLocation
		{
			get
			{
				// With an empty range the cursor stays at the top edge. Otherwise its y moves down
				// in proportion to (Value - Min) / Range.
				if (slider.Range == 0) return new Point(cursorRect.X, intervalRect.Y);

				return new Point(cursorRect.X, intervalRect.Y + (int)(intervalRect.Height *
					(Math.Abs((float)slider.Value - slider.Min) / slider.Range)));
			}
		}

		public override void DrawSlider(PaintEventArgs e, ImageAttributes attr)
		{
			// Copies are made because RotateFlip changes a bitmap in place, which would otherwise
			// turn the slider's own images on every paint.
			Bitmap tempImage = new Bitmap(slider.Image);
			Bitmap tempImage2 = new Bitmap(slider.ImageActivated);

			if (slider.RotateImages) 
			{
				tempImage.RotateFlip(RotateFlipType.Rotate90FlipX);
				tempImage2.RotateFlip(RotateFlipType.Rotate90FlipX);
			}
			e.Graphics.DrawImage(tempImage, ImageRect, 
				0, 
				0, tempImage.Width, tempImage.Height, 
				GraphicsUnit.Pixel,
				attr);

			// The ImagePercent share of the source height is stretched into the filled rectangle.
			e.Graphics.DrawImage(tempImage2, ActivedImageRect, 
				0f, 
				0f, tempImage.Width, tempImage2.Height * ImagePercent,
				GraphicsUnit.Pixel,
				attr);

			// clean procedure
			tempImage.Dispose();
			tempImage2.Dispose();
		}

		public override void DrawTicks(System.Drawing.Graphics gfx, ImageAttributes attr)
		{
			if (slider.TickFrequency == 0 || slider.Range == 0 || slider.ImageTick == null) return;

			Bitmap tempImg = new Bitmap(slider.ImageTick);
			if (slider.RotateImages) tempImg.RotateFlip(RotateFlipType.Rotate90FlipX);

			int imgHeight = tempImg.Height;
			int imgWidth = tempImg.Width;

			float	halfImgHeight = (tempImg.Height * heightRatio) / 2;
			// This is integer division, as on the horizontal axis. The loop steps down from the
			// top edge, and a last tick is placed at the bottom edge, giving tickNumber + 1 ticks.
			int		tickNumber = slider.Range / slider.TickFrequency;
			float	step = (float)intervalRect.Height / tickNumber;

			// Ticks sit to the left of the track, each centred on its y position.
			RectangleF tickSizeRect = new RectangleF(intervalRect.Left - tempImg.Height * widthRatio, intervalRect.Y - halfImgHeight, imgWidth * widthRatio, imgHeight * heightRatio);

			for(int i = 0; i < tickNumber; i++)
			{
				gfx.DrawImage(tempImg, Rectangle.Truncate(tickSizeRect), 
					0, 0, imgWidth, imgHeight, GraphicsUnit.Pixel, attr);

				tickSizeRect.Y += step;
			}

			tickSizeRect.Y = intervalRect.Bottom - halfImgHeight;
			gfx.DrawImage(tempImg, Rectangle.Truncate(tickSizeRect), 
				0, 0, imgWidth, imgHeight, GraphicsUnit.Pixel, attr);

			// clean procedure
			tempImg.Dispose();
		}

		public override Image PrepareImage(Image anImage)
		{
			// Always returns a new bitmap, rotated or not, so disposing it is left to the caller.
			Image tmpImg = new Bitmap(anImage);
			if (slider.RotateImages) tmpImg.RotateFlip(RotateFlipType.Rotate90FlipX);
			return tmpImg;
		}

		public override Rectangle PrepareRectangle(Rectangle aRect)
		{
			// Without rotation the rectangle is used as given. With rotation, X swaps with Y and
			// Width swaps with Height, so (5, 10, 40, 8) becomes (10, 5, 8, 40).
			if (!slider.RotateImages) return aRect;

			Rectangle tempRect = new Rectangle();
			tempRect = aRect;
			int tmp = tempRect.X;
			tempRect.X = tempRect.Y;
			tempRect.Y = tmp;

			tmp = tempRect.Width;
			tempRect.Width = tempRect.Height;
			tempRect.Height = tmp;

			return tempRect;
		}

		public override bool IsMouseOnCursor()
		{
			Point cpos = CursorLocation;
			int hCursorHeight = cursorRect.Width / 2; 

			Point mpos;

			mpos = slider.PointToClient(Control.MousePosition);

			// Horizontally the hit area spans cursorRect.Width starting at the cursor's x.
			// Vertically it extends hCursorHeight above and below the cursor's y.
			if (mpos.X < cpos.X || mpos.X > cpos.X + cursorRect.Width) return false;
			if (mpos.Y < cpos.Y - hCursorHeight || mpos.Y > cpos.Y + hCursorHeight) return false;

			return true;
		}

		public override void UpdateSizeRatios()
		{
			// A rotated background has its width and height exchanged, so the control's height is
			// compared with the image's width and vice versa.
			if(slider.RotateImages)
			{
				heightRatio = (float)slider.Height / (float)slider.BackgroundImage.Width;
				widthRatio = (float)slider.Width / (float)slider.BackgroundImage.Height;
			}
			else
			{
				heightRatio = (float)slider.Height / (float)slider.BackgroundImage.Height;
				widthRatio = (float)slider.Width / (float)slider.BackgroundImage.Width;
			}
		}

		public override Point GetCursorDistance(Size aScaledSize)
		{
			// Returns half the scaled height as a y offset, with no x offset.
			return new Point(0, aScaledSize.Height / 2);
		}
	}
}
