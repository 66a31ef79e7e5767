/*
 * Describes an MPEG4 recording format that writes to a .mp4 file through MP4FileRenderer, and is
 * only available with the PSP feature. It offers no quality list and ignores the quality argument.
 * Every recording therefore gets one fixed 320 by 240 frame, 24000 sample rate audio and a single
 * compressor setup. Frame rate and GOP size still follow the analog video standard through
 * FormatHelper. Each key goes through FormatHelper.SetParameter, which logs and skips keys that
 * fail.
 */
using System;
using System.ComponentModel;

using Interop.TaldeVel;

using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Plugins.PVR.RecordingDestinations;
using BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR.RecordingFormats
{
	/// <summary>
	/// Records MPEG4 format for PSP to File
	/// </summary>
	public class FileMPEG4_PSP : Component, IPvrRecordingFormat
	{
		/// <summary>
		/// Most recently constructed instance, exposed by Instance; it stays null until a
		/// constructor call passes the feature check.
		/// </summary>
		private static FileMPEG4_PSP _instance;

		private RecordingQuality[] _supportedQuality;

		public static FileMPEG4_PSP Instance => _instance;

		public FileMPEG4_PSP()
		{
			// Throws when the PSP feature is absent, before _instance is touched.
			if (!FeatureChecker.HasFeature(FeatureChecker.FeatureType.PSP))
				throw new Exception("Format not supported");

			// No quality list is offered, so SupportedQualities returns null rather than an empty
			// array.
			_supportedQuality = null;

			_instance = this;
		}

		public string Name => "MPEG4_PSP";

		public RecordingQuality[] SupportedQualities => _supportedQuality;

		public string FileExtension => ".mp4";

		public string GetDestinationName(PvrComponent pvrComponent)
		{
			return "MP4FileRenderer";
		}

		/// <summary>
		/// Uses the same rule as the iPod format: only Audio or Video sent to a
		/// TranscodedFileRecordingDestination, with no check on the component.
		/// </summary>
		public bool CanSupport(IRecordingDeviceDestination destination, PvrComponent pvrComponent, MediaItemType mediaType)
		{
			// Supports only Audio and TV recording
			if (mediaType == MediaItemType.Audio || mediaType == MediaItemType.Video)
			{
				// Only TranscodedFileRecordingDestination as destination supported
				if (!(destination is TranscodedFileRecordingDestination))
				{
					return false;
				}
			}
			else
			{
				return false;
			}

			return true;
		}

		public void SetSourceParameters(IParameters parameters, RecordingQuality quality, tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat)
		{
			try
			{
				PTrace.D2(PTraceConfig.RecorderTraceModule, "Apply SourceParamters with quality " + quality);

				// Written for every quality, since the quality value only appears in the trace
				// message above.
				FormatHelper.SetParameter(parameters, "Video.Width", 320);
				FormatHelper.SetParameter(parameters, "Video.Height", 240);
				FormatHelper.SetParameter(parameters, "Video.FrameRate", FormatHelper.GetFrameRate(videoStandard));

				FormatHelper.SetParameter(parameters, "Audio.SampleRate", 24000);
				FormatHelper.SetParameter(parameters, "Audio.BitPerSample", 16);
			}
			catch (Exception ex)
			{
				PTrace.DERR(ex);
			}
		}

		public void SetCompressorParameters(IParameters parameters, RecordingQuality quality, tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat)
		{
			try
			{
				PTrace.D2(PTraceConfig.RecorderTraceModule, "Apply CompressorParamters");

				// Type 1 and TopField 0 differ from the iPod format's 2 and 1, and the bit rates
				// are lower: an average of 768000 against a maximum of 1000000.
				FormatHelper.SetParameter(parameters, "Video.Type", 1); // MPEG4
				FormatHelper.SetParameter(parameters, "Video.GopSize", FormatHelper.GetGopSize(videoStandard));
				FormatHelper.SetParameter(parameters, "Video.TopField", 0); // bottom
				FormatHelper.SetParameter(parameters, "Video.FrameRate", FormatHelper.GetFrameRate(videoStandard));
				FormatHelper.SetParameter(parameters, "Video.MinQuant", 4);
				FormatHelper.SetParameter(parameters, "Video.Quality", 6);
				FormatHelper.SetParameter(parameters, "Video.VBR", true);
				FormatHelper.SetParameter(parameters, "Video.GopClosed", true);
				FormatHelper.SetParameter(parameters, "Video.Interlaced", false);
				FormatHelper.SetParameter(parameters, "Video.AverageBitRate", 768000);
				FormatHelper.SetParameter(parameters, "Video.MaximumBitRate", 1000000);
				FormatHelper.SetParameter(parameters, "Video.LimiterBits", 1500000);
				FormatHelper.SetParameter(parameters, "Video.LimiterLength", 401);
				FormatHelper.SetParameter(parameters, "Video.IPDistance", 3);

				// Matches the 24000 sample rate and 16 bits written to the source, at a 64000 bit
				// rate.
				FormatHelper.SetParameter(parameters, "Audio.SampleRate", 24000);
				FormatHelper.SetParameter(parameters, "Audio.BitPerSample", 16);
				FormatHelper.SetParameter(parameters, "Audio.BitRate", 64000);

				FormatHelper.SetParameter(parameters, "Audio.CRC", 1);
				FormatHelper.SetParameter(parameters, "Audio.Quality", 0);
				FormatHelper.SetParameter(parameters, "Audio.Mode", 2);
			}
			catch (Exception ex)
			{
				// Only traces the exception, so a partly written parameter set is left as it is.
				PTrace.DERR(ex);
			}
		}

		public void SetDestinationProperties(IDestination destination, RecordingQuality quality, tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat)
		{
		}
	}
}
