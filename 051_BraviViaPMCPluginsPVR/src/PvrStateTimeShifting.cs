/*
 * Configures the PVR for timeshifting of one channel when PvrState.Set calls InternalSet, using
 * the recording quality from settings and MPEG audio.
 */
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Plugins.PVR.RecordingFormats;
using BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR
{
	public class PvrStateTimeShifting : PvrState
	{
		private IPvrChannelDescriptor _channelDescriptor;

		#region - Construction -

		public PvrStateTimeShifting( IPvrChannelDescriptor channelDescriptor )
		{
			_channelDescriptor = channelDescriptor;
		}

		#endregion

		protected override void InternalSet()
		{
			PvrHook.Configuration.ConfigureTimeshift( PvrHook, _channelDescriptor );
			
			PvrHook.Configuration.ConfigureAudio(PvrHook);

			// Low is passed to SettingsHelper.GetRecordingQuality as the starting value.
			RecordingQuality quality = RecordingQuality.Low;
			// Use the recording quality specified in settings
			
			quality = SettingsHelper.GetRecordingQuality(quality);

			PTrace.D2("PMC.PVR.TimeShift", "Quality (ToUse      ): " + quality );

			// No destination or format is given for timeshifting.
			PvrHook.Configuration.ConfigureQuality(PvrHook, null, null, quality, _channelDescriptor, PvrAudioFormat.MPEG);

			// Set has already cleared TimeshiftController before InternalSet, so a fresh
			// controller for this hook takes its place.
			PvrHook.TimeshiftController = new PvrTimeshiftController( PvrHook );
		}
	}
}
