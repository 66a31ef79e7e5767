using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Elreno.Spezi.Controls.Slider 
{
	/// <summary>
	/// Base class for the geometry of a slider: it scales the slider's
	/// interval and cursor rectangles to the slider's current size.
	/// </summary>
	public abstract class Topology
	{
		protected GalrozaSlider slider;
		public Topology(GalrozaSlider slider)
		{
			this.slider = slider;
			// Keeps the scaled rectangles in step with the slider's size. Call Dispose to detach.
			slider.SizeChanged += new EventHandler(OnSliderResize);
		}

		public void Dispose()
		{
			// Clears the slider reference, so a second call does nothing.
			if (slider != null)
			{
				slider.SizeChanged -= new EventHandler(OnSliderResize);
				slider = null;
			}
		}

		public abstract void DrawSlider(PaintEventArgs e, ImageAttributes attr);

		protected abstract Rectangle ImageRect { get; }
		protected abstract Rectangle ActivedImageRect { get; }

		public abstract int ComputeDelta();

		/// <summary>
		/// The position of the cursor, with respect to the slider.
		/// </summary>
		/// <value>This is the current position of the cursor in scaled representation.</value>
		public abstract Point CursorLocation { get; }

		public abstract void DrawTicks(Graphics gfx, ImageAttributes attr);

		/// <summary>
		/// This method hit tests the cursor, based upon its location, to see
		/// if the click should begin a drag action.
		/// </summary>
		/// <returns><c>true</c> to drag the cursor, and <c>false</c> to page.</returns>
		public abstract bool IsMouseOnCursor();

		public abstract Rectangle PrepareRectangle(Rectangle aRect);

		public abstract Image PrepareImage(Image anImage);

		public abstract void UpdateSizeRatios();

		/// <summary>
		/// Since all our rectangles are measured with the top left corner as 0,0, the distance from
		/// the cursor's location to the point we clicked is the same as its location within the cursor.
		/// </summary>
		public abstract Point GetCursorDistance(Size aScaledSize);

		/// <summary>
		/// This method actually recomputes the scaled interval rectangle and
		/// cursor rectangles.
		/// </summary>
		public void Update()
		{
			if (slider.BackgroundImage == null)
			{
				return;
			}

			// Zero sizes would give zero or infinite ratios, so this returns early and the
			// previous rectangles are kept.
			if ((slider.Height == 0) || (slider.Width == 0) || (slider.BackgroundImage.Height == 0) || (slider.BackgroundImage.Width == 0))
			{
				return;
			}
			
			// normalize the ratio.
			UpdateSizeRatios();

			// then scale the appropriate unscaled rectangle.
			intervalRect = GetScaledRectangle(slider.IntervalBounds);
			// The ratios must be refreshed first, because both rectangles are scaled with them.
			cursorRect = GetScaledRectangle(slider.CursorBounds);
		}

		private void OnSliderResize(object sender, EventArgs e)
		{
			Update();
		}

		protected Rectangle GetScaledRectangle(Rectangle anUnscaledRect)
		{
			// Casts truncate toward zero. With a width ratio of 0.5, X 31 becomes 15.
			return new Rectangle((int) (anUnscaledRect.X * widthRatio), (int) (anUnscaledRect.Y * heightRatio),
				(int) (anUnscaledRect.Width * widthRatio), (int) (anUnscaledRect.Height * heightRatio));
		}

		/// <summary>
		/// This method provides the current value of the slider in terms
		/// of its range. The result is a floating point number between 0 and 1, where
		/// 0 represents the beginning of the image, and 1 represents the end of the
		/// image.
		/// </summary>
		/// <returns>A floating point number represeing the slider value as the percentage of the
		/// slider image.</returns>
		protected float ImagePercent
		{
			get
			{
				// if only one value, resulting exceptions are annoying and useless.
				if (slider.Range == 0)
				{
					// A zero range would divide by zero, so the result is 0.
					return 0;
				}
				// Min 10, Value 25, Range 30 gives 15 / 30 = 0.5. The absolute values keep
				// reversed ranges positive.
				return System.Math.Abs((float) (slider.Value - slider.Min) / (float) System.Math.Abs(slider.Range));
			}
		}

		public Size GetScaledSize(Size aSize)
		{
			// Size is a struct, so only the copy is scaled and returned. The caller's value is
			// unchanged.
			aSize.Width = (int) (aSize.Width * widthRatio);
			aSize.Height = (int) (aSize.Height * heightRatio);
			return aSize;
		}

		///////////////////////////////////////////////////////////////////////////
		// members.
		/////

		// keep track of the bounding areas for dirty marking.
		protected Rectangle intervalRect = Rectangle.Empty;
		protected Rectangle cursorRect = Rectangle.Empty;

		/// <summary>
		/// Both ratios are 0 until UpdateSizeRatios runs, so scaled results are empty before the
		/// first update.
		/// </summary>
		protected float heightRatio;
		protected float widthRatio;
	}
}
