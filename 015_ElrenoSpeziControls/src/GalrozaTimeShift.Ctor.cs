using System;
using System.Drawing;
using Elreno.Spezi.Controls.Text;

namespace Elreno.Spezi.Controls
{
	public partial class GalrozaTimeShift
	{
		/// <summary>
		/// Loads the default images (owned, so disposed with the control) and sets the defaults
		/// the properties declare; no seek interval is set (TimeSpan.MinValue).
		/// </summary>
		public GalrozaTimeShift()
		{
			tm = new TextManager();
			zeroDuration = TimeSpan.Zero;
			seekIntervalLength = TimeSpan.MinValue;
			tickInterval = Elreno.Spezi.Controls.TimeShift.TickInterval.EveryHour;
			stateText = ">>";
			info = "";
			foregroundTransparency = 1.0f;
			startTimeColor = endTimeColor = stateTextColor = infoColor = positionTextColor = Color.Black;

			ResetBackgroundImage();
			ResetIntervalImage();
			ResetCursorImage();
			ResetTickImage();
			ResetStateImage();
			ResetPositionImage();
			imageBackgroundIsDisposable = imageIntervalIsDisposable = imageCursorIsDisposable = true;
			imageTickIsDisposable = imageStateIsDisposable = imagePositionIsDisposable = true;
		}

		/// <summary>
		/// Recomputes the scaled rectangles and the cursor ratio after an image changed, and
		/// repaints.
		/// </summary>
		private void UpdateNewParams()
		{
			UpdateRatios();
			UpdateCursorIncrementRatio();
			Invalidate();
		}
	}
}
