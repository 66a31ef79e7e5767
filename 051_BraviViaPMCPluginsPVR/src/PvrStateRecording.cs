/*
 * Configures the PVR for a recording when PvrState.Set calls InternalSet. It derives the audio
 * format from the preferred language through FormatHelper and traces the chosen device, channel,
 * destination, format, quality, language and audio format. It then asks the hook's configuration
 * to set up, in turn, the recording path, the audio and the encoding quality.
 */
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Plugins.PVR.RecordingFormats;
using BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR
{
	public class PvrStateRecording : PvrState
	{
		private IRecordingDeviceDestination _destination;
		private IRecordingFormat _format;
		/// <summary>
		/// This initializer is always overwritten by the constructor argument.
		/// </summary>
		private RecordingQuality _quality = RecordingQuality.Low;
		private IPvrChannelDescriptor _channelDescriptor;
		private string _language;

		#region - Construction -

		public PvrStateRecording( IRecordingDeviceDestination destination, IRecordingFormat format,
			RecordingQuality quality, IPvrChannelDescriptor channelDescriptor, string preferredLanguage )
		{
			_destination = destination;
			_format = format;
			_quality = quality;
			_channelDescriptor = channelDescriptor;
			_language = preferredLanguage;
		}

		#endregion

		protected override void InternalSet()
		{
			PvrAudioFormat audioFormat = FormatHelper.GetAudioFormat( _language );

			PTrace.D1( PTraceConfig.DefaultTraceModule, "Device     : " + PvrHook.PvrComponent.FullName );
			// A null channel, destination or format is traced as "unknown" rather than failing.
			PTrace.D1( PTraceConfig.DefaultTraceModule, "Channel    : " + ( _channelDescriptor != null ? _channelDescriptor.Name : "unknown" ) );
			PTrace.D1( PTraceConfig.DefaultTraceModule, "Destination: " + ( _destination != null ? _destination.GetType().Name : "unknown" ) );
			PTrace.D1( PTraceConfig.DefaultTraceModule, "Format     : " + ( _format != null ? _format.GetType().Name : "unknown" ) );
			PTrace.D1( PTraceConfig.DefaultTraceModule, "Quality    : " + _quality );
			PTrace.D1( PTraceConfig.DefaultTraceModule, "Language   : " + _language );
			PTrace.D1( PTraceConfig.DefaultTraceModule, "AudioFormat: " + audioFormat );

			// The format is passed as IPvrRecordingFormat, so a format that doesn't implement it
			// arrives as null.
			PvrHook.Configuration.ConfigureRecording(PvrHook, _destination, _format as IPvrRecordingFormat, _channelDescriptor);
			PvrHook.Configuration.ConfigureAudio(PvrHook);
			// Quality is configured last, with the same destination, format and channel used for
			// the recording path.
			PvrHook.Configuration.ConfigureQuality(PvrHook, _destination, _format as IPvrRecordingFormat, _quality, _channelDescriptor, audioFormat);
		}
	}
}
