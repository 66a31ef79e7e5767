using System;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.Controller.ChannelPlayer
{
	/// <summary>
	/// The once-a-second status of the timeshift buffer (the other half of TimeshiftingController).
	/// </summary>
	public partial class TimeshiftingController
	{
		/// <summary>
		/// Tells listeners when the buffer started, where playback is in it, how far one can seek,
		/// the longest the buffer grows and the play state shown (►, II, 2X ►►...). The bar shows at
		/// least Timeshift.InitialVisibleMinutes while the buffer is shorter.
		/// </summary>
		private void TimeshiftingUpdate(object sender, EventArgs e)
		{
			if (TimeshiftingStatusUpdate == null)
			{
				return;
			}

			PmcSettingsManager settings = PmcSettingsManager.GetInstance();
			TimeshiftingStatusUpdateEventArgs status = new TimeshiftingStatusUpdateEventArgs();
			status.TimeshiftEnabled = settings.GetPropertyAsBool("Timeshift.Enable", false);
			status.CanEnterTimeshifting = facade.CanEnterTimeshifting();
			status.MaxDuration = TimeSpan.FromMinutes(settings.GetPropertyAsInt("Timeshift.MaxDuration", 30));
			visibleTimeWindow = TimeSpan.FromMinutes(settings.GetPropertyAsInt("Timeshift.InitialVisibleMinutes", 15));
			status.TextState = tsState;

			if (facade.HasTimeshifting())
			{
				TimeSpan start = facade.GetTimeshiftingStartPos();
				TimeSpan live = facade.GetTimeshiftingLivePosition();
				// The clock time of the buffer's beginning is taken once, from the first length seen.
				if (!bInitialTime)
				{
					initialStartTime = DateTime.Now - live;
					bInitialTime = true;
				}
				status.StartTime = initialStartTime + start;
				status.CurrentPosition = facade.GetCurrentTimeshiftingPosition() - start;
				status.SeekIntervalLength = (live - start > visibleTimeWindow) ? live - start : visibleTimeWindow;
				status.Playing = facade.IsPlaying(null);
			}
			else
			{
				bInitialTime = false;
			}

			TimeshiftingStatusUpdate(this, status);
		}
	}
}
