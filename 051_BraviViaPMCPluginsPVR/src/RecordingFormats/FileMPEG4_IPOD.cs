/*
 * Describes an MPEG4 recording format that writes to a .mp4 file through the destination named
 * MP4FileRenderer, and is only available when the IPOD feature is present. It offers two
 * qualities, Portable and Handheld. CanSupport decides whether the format applies.
 * SetSourceParameters and SetCompressorParameters then write named keys into an IParameters set,
 * each through FormatHelper.SetParameter. Frame rate and GOP size follow the analog video standard
 * through FormatHelper, while frame size, bit rates and audio settings are fixed per quality. The
 * most recently constructed instance is published through the static Instance property.
 */
using System;
using System.Collections;
using System.ComponentModel;

using Interop.TaldeVel;

using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Plugins.PVR.RecordingDestinations;
using BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR.RecordingFormats
{
	/// <summary>
	/// Records MPEG4 format for iPod to File
	/// </summary>
	public class FileMPEG4_IPOD : Component, IPvrRecordingFormat
	{
		/// <summary>
		/// Holds the most recently constructed instance; it stays null until a constructor call
		/// passes the feature check, and each later construction replaces it.
		/// </summary>
		private static FileMPEG4_IPOD _instance;

		private RecordingQuality[] _supportedQuality;

		public static FileMPEG4_IPOD Instance => _instance;

		public FileMPEG4_IPOD()
		{
			// Throws before any field is set, so without the IPOD feature no instance is built and
			// Instance keeps whatever it held before.
			if (!FeatureChecker.HasFeature(FeatureChecker.FeatureType.IPOD))
				throw new Exception("Format not supported");

			// Builds the quality list in a fixed order, Portable then Handheld; only these two
			// values have cases in the parameter methods below.
			ArrayList list = new ArrayList();

			list.Add(RecordingQuality.Portable);
			list.Add(RecordingQuality.Handheld);
			_supportedQuality = (RecordingQuality[])list.ToArray(typeof(RecordingQuality));

			// Published only after the quality list is filled, so Instance never exposes an object
			// whose SupportedQualities is still null.
			_instance = this;
		}

		public string Name => "MPEG4_IPOD";

		public RecordingQuality[] SupportedQualities => _supportedQuality;

		public string FileExtension => ".mp4";

		public string GetDestinationName(PvrComponent pvrComponent)
		{
			// The name is the same for every component passed in.
			return "MP4FileRenderer";
		}

		/// <summary>
		/// Accepts only Audio or Video media sent to a TranscodedFileRecordingDestination, and the
		/// component plays no part; for example, Video with any other destination type yields
		/// false.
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
			else	// Unknown Type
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

				// A quality other than Portable or Handheld matches no case, so no source keys are
				// written for it.
				switch (quality)
				{
					case RecordingQuality.Portable:
						// Portable uses a 480 by 352 frame, and Handheld uses 320 by 240; the
						// frame rate comes from the standard, e.g. 29970 for NTSC_M and 25000 for
						// any standard not listed in GetFrameRate.
						FormatHelper.SetParameter(parameters, "Video.Width", 480);
						FormatHelper.SetParameter(parameters, "Video.Height", 352);
						FormatHelper.SetParameter(parameters, "Video.FrameRate", FormatHelper.GetFrameRate(videoStandard));

						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 48000);
						FormatHelper.SetParameter(parameters, "Audio.BitPerSample", 16);
						break;
					case RecordingQuality.Handheld:
						FormatHelper.SetParameter(parameters, "Video.Width", 320);
						FormatHelper.SetParameter(parameters, "Video.Height", 240);
						FormatHelper.SetParameter(parameters, "Video.FrameRate", FormatHelper.GetFrameRate(videoStandard));

						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 48000);
						FormatHelper.SetParameter(parameters, "Audio.BitPerSample", 16);
						break;
				}
			}
			catch (Exception ex)
			{
				// A failing key is already logged and skipped inside SetParameter; this catch only
				// traces anything else, so the method does not throw to its caller.
				PTrace.DERR(ex);
			}
		}

		public void SetCompressorParameters(IParameters parameters, RecordingQuality quality, tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat)
		{
			try
			{
				PTrace.D2(PTraceConfig.RecorderTraceModule, "Apply CompressorParamters");

				// Portable and Handheld write exactly the same compressor keys and values, so the
				// two qualities differ only in the frame size set in SetSourceParameters.
				switch (quality)
				{
					case RecordingQuality.Portable:
						FormatHelper.SetParameter(parameters, "Video.Type", 2); // H264
						// GOP size is 15 for NTSC_M, NTSC_M_J, NTSC_433 and PAL_M, and 12 for
						// every other standard.
						FormatHelper.SetParameter(parameters, "Video.GopSize", FormatHelper.GetGopSize(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.TopField", 1); // top
						FormatHelper.SetParameter(parameters, "Video.FrameRate", FormatHelper.GetFrameRate(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.MinQuant", 2);
						FormatHelper.SetParameter(parameters, "Video.Quality", 1);
						FormatHelper.SetParameter(parameters, "Video.VBR", true);
						FormatHelper.SetParameter(parameters, "Video.GopClosed", true);
						FormatHelper.SetParameter(parameters, "Video.Interlaced", false);
						// The average rate of 1500000 sits below the maximum of 2000000, and the
						// limiter allows 3000000 bits over a length of 401.
						FormatHelper.SetParameter(parameters, "Video.AverageBitRate", 1500000);
						FormatHelper.SetParameter(parameters, "Video.MaximumBitRate", 2000000);
						FormatHelper.SetParameter(parameters, "Video.LimiterBits", 3000000);
						FormatHelper.SetParameter(parameters, "Video.LimiterLength", 401);
						FormatHelper.SetParameter(parameters, "Video.IPDistance", 3);

						// Sample rate and bit depth repeat the values written in
						// SetSourceParameters, so source and compressor are given the same audio
						// settings.
						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 48000);
						FormatHelper.SetParameter(parameters, "Audio.BitPerSample", 16);
						FormatHelper.SetParameter(parameters, "Audio.BitRate", 128000);
						FormatHelper.SetParameter(parameters, "Audio.CRC", 1);
						FormatHelper.SetParameter(parameters, "Audio.Quality", 0);
						FormatHelper.SetParameter(parameters, "Audio.Mode", 2);
						break;
					case RecordingQuality.Handheld:
						FormatHelper.SetParameter(parameters, "Video.Type", 2); // H264
						FormatHelper.SetParameter(parameters, "Video.GopSize", FormatHelper.GetGopSize(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.TopField", 1); // top
						FormatHelper.SetParameter(parameters, "Video.FrameRate", FormatHelper.GetFrameRate(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.MinQuant", 2);
						FormatHelper.SetParameter(parameters, "Video.Quality", 1);
						FormatHelper.SetParameter(parameters, "Video.VBR", true);
						FormatHelper.SetParameter(parameters, "Video.GopClosed", true);
						FormatHelper.SetParameter(parameters, "Video.Interlaced", false);
						FormatHelper.SetParameter(parameters, "Video.AverageBitRate", 1500000);
						FormatHelper.SetParameter(parameters, "Video.MaximumBitRate", 2000000);
						FormatHelper.SetParameter(parameters, "Video.LimiterBits", 3000000);
						FormatHelper.SetParameter(parameters, "Video.LimiterLength", 401);
						FormatHelper.SetParameter(parameters, "Video.IPDistance", 3);

						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 48000);
						FormatHelper.SetParameter(parameters, "Audio.BitPerSample", 16);
						FormatHelper.SetParameter(parameters, "Audio.BitRate", 128000);
						FormatHelper.SetParameter(parameters, "Audio.CRC", 1);
						FormatHelper.SetParameter(parameters, "Audio.Quality", 0);
						FormatHelper.SetParameter(parameters, "Audio.Mode", 2);

						break;
				}
			}
			catch (Exception ex)
			{
				// Only traces the exception, so keys written before the failure stay applied.
				PTrace.DERR(ex);
			}
		}

		/// <summary>
		/// Empty: this format sets no destination properties for any quality.
		/// </summary>
		public void SetDestinationProperties(IDestination destination, RecordingQuality quality, tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat)
		{
		}
	}
}
