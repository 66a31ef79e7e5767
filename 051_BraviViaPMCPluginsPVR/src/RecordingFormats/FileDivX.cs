/*
 * Describes a DivX recording format that always names DivXFileRenderer as its output filter and
 * writes .avi files. Construction throws when the DivX feature is not available. In that case
 * Instance keeps whatever an earlier construction stored, or null. For a recording, the caller
 * picks one of the three listed qualities, and the two setters write matching capture-side and
 * encoder-side values into the parameter set. Frame height, frame rate and GOP size follow the
 * analog video standard through FormatHelper, except where Handheld uses fixed values. Exceptions
 * in both setters are traced and not passed on.
 */
namespace BraviVia.PMC.Plugins.PVR.RecordingFormats
{
	using System;
	using System.ComponentModel;
	using System.Collections;
	using BraviVia.PMC.Base;
	//using BraviVia.PMC.Base.Devices; // declared nowhere, and nothing in this file uses it
	using BraviVia.PMC.Base.Schedule;
	using BraviVia.PMC.Base.MediaItems;

	//using Devices; // declared nowhere, and nothing in this file uses it
	using Configuration;
	using RecordingDestinations;
	using BraviVia.QUASL ;
	using PTraceConfig = BraviVia.PMC.Plugins.PVR.PTraceConfig;
	
	/// <summary>
	/// Summary description for FileDivX.
	/// </summary>
	public class FileDivX : Component, IPvrRecordingFormat
	{
		/// <summary>
		/// Overwritten by every successful construction; null before the first one.
		/// </summary>
		private static FileDivX _instance;
		private RecordingQuality[] _supportedQuality;
		
		static public FileDivX Instance
		{
			get
			{
				return _instance;
			}
		}
		#region Constructors
		public FileDivX() : base()
		{
			// Throwing here stops the constructor before the quality list or the static instance
			// is set.
			if (!FeatureChecker.HasFeature(FeatureChecker.FeatureType.DIVX))
			{
				throw new Exception("DivX format not supported");
			}
				
            // The order added here is the order callers see in SupportedQualities: HomeTheater,
            // Portable, Handheld.
            ArrayList supportedQuality = new ArrayList();
            supportedQuality.Add(RecordingQuality.HomeTheater);
            supportedQuality.Add(RecordingQuality.Portable);
            supportedQuality.Add(RecordingQuality.Handheld);
            _supportedQuality = (RecordingQuality[])supportedQuality.ToArray(typeof(RecordingQuality));
			_instance = this;
		}
		#endregion

		#region IRecordingFormat Members

		public string Name
		{
			get
			{
				return "DivX";
			}
		}
		
		public string FileExtension
		{
            get { return ".avi"; }
	    }

		public string GetDestinationName(PvrComponent pvrComponent) 
		{
			return "DivXFileRenderer";
		}
		
		public RecordingQuality[] SupportedQualities
		{
			get
			{
				return _supportedQuality;
			}
		}

		/// <summary>
		/// Accepts audio or video media, but only when the destination is a
		/// TranscodedFileRecordingDestination or derived from it. The pvrComponent argument is not
		/// consulted.
		/// </summary>
		public bool CanSupport(IRecordingDeviceDestination destination, PvrComponent pvrComponent, MediaItemType mediaType)
		{
			if (mediaType != MediaItemType.Audio && mediaType != MediaItemType.Video)
				return false;
			
			if (!(destination is TranscodedFileRecordingDestination))
				return false;

			return true;
		}

		public void SetSourceParameters(Interop.TaldeVel.IParameters parameters, RecordingQuality quality, Interop.TaldeVel.tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat)
		{
			try
			{
				switch (quality)
				{
					// Handheld uses a fixed 176 by 144 frame and a 15000 frame-rate value that do
					// not depend on the video standard, with 24000 Hz audio.
					case RecordingQuality.Handheld:
						PTrace.D1(PTraceConfig.RecorderTraceModule, "Apply SourceParamters with quality handheld");
						FormatHelper.SetParameter(parameters, "Video.Width", 176);
						FormatHelper.SetParameter(parameters, "Video.Height", 144);
						FormatHelper.SetParameter(parameters, "Video.FrameRate", 15000);
						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 24000);
						FormatHelper.SetParameter(parameters, "Audio.BitPerSample", 16);
						break;
					case RecordingQuality.HomeTheater:
						PTrace.D1(PTraceConfig.RecorderTraceModule, "Apply SourceParamters with quality default (home theater)");

						// Full 720 width with the standard's full frame height and its frame rate.
						FormatHelper.SetParameter(parameters, "Video.Width", 720);
						FormatHelper.SetParameter(parameters, "Video.Height", FormatHelper.GetFrameHeight(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.FrameRate", FormatHelper.GetFrameRate(videoStandard));

						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 48000);
						FormatHelper.SetParameter(parameters, "Audio.BitPerSample", 16);
						break;
					// Portable and any quality not listed above land here. The frame is 352 wide
					// at half the standard's frame height by integer division, so a height of 576
					// would become 288.
					default:
						PTrace.D1(PTraceConfig.RecorderTraceModule, "Apply SourceParamters with quality portable");
						FormatHelper.SetParameter(parameters, "Video.Width", 352);
						FormatHelper.SetParameter(parameters, "Video.Height", FormatHelper.GetFrameHeight(videoStandard) / 2);
						FormatHelper.SetParameter(parameters, "Video.FrameRate", FormatHelper.GetFrameRate(videoStandard));
						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 44100);
						FormatHelper.SetParameter(parameters, "Audio.BitPerSample", 16);
						break;
				}	
			}
			catch (Exception exc)
			{
				// Keys written before a failing call stay applied, and the method returns
				// normally.
				PTrace.DERR(exc);
			}
		}

		public void SetCompressorParameters(Interop.TaldeVel.IParameters parameters, RecordingQuality quality, Interop.TaldeVel.tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat)
		{
			try
			{
				PTrace.D1(PTraceConfig.RecorderTraceModule, "Apply CompressorParamters with quality " + quality);
				// Every branch sets the same keys in the same order. Average and maximum video bit
				// rates are equal in each branch: 128000 for Handheld, 4000000 for HomeTheater and
				// 768000 otherwise.
				switch (quality)
				{
					case RecordingQuality.Handheld:
						FormatHelper.SetParameter(parameters, "Video.GopSize", FormatHelper.GetGopSize(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.TopField", 1);
						// Repeats the fixed rate that SetSourceParameters writes for Handheld,
						// where the other branches use the standard's rate.
						FormatHelper.SetParameter(parameters, "Video.FrameRate", 15000);
						FormatHelper.SetParameter(parameters, "Video.Quality", 1);
						FormatHelper.SetParameter(parameters, "Video.Interlaced", false);
						FormatHelper.SetParameter(parameters, "Video.AverageBitRate", 128000);
						FormatHelper.SetParameter(parameters, "Video.MaximumBitRate", 128000);
						FormatHelper.SetParameter(parameters, "Video.LimiterBits", 237466);
						FormatHelper.SetParameter(parameters, "Video.IPDistance", 3);
						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 24000);
						FormatHelper.SetParameter(parameters, "Audio.BitRate", 128000);
						FormatHelper.SetParameter(parameters, "Audio.CRC", 1);
						FormatHelper.SetParameter(parameters, "Audio.Quality", 0);
						FormatHelper.SetParameter(parameters, "Audio.Mode", (int)Interop.TaldeVel.tagMPEGMPAMode.FULL_STEREO);
						break;
					case RecordingQuality.HomeTheater:
						FormatHelper.SetParameter(parameters, "Video.GopSize", FormatHelper.GetGopSize(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.TopField", 1);
						FormatHelper.SetParameter(parameters, "Video.FrameRate", FormatHelper.GetFrameRate(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.Quality", 1);
						// HomeTheater is the only DivX quality encoded as interlaced, matching its
						// full-height capture. The two reduced-height qualities set it false.
						FormatHelper.SetParameter(parameters, "Video.Interlaced", true);
						FormatHelper.SetParameter(parameters, "Video.AverageBitRate", 4000000);
						FormatHelper.SetParameter(parameters, "Video.MaximumBitRate", 4000000);
						FormatHelper.SetParameter(parameters, "Video.LimiterBits", 2317066);
						FormatHelper.SetParameter(parameters, "Video.IPDistance", 3);
						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 48000);
						FormatHelper.SetParameter(parameters, "Audio.BitRate", 256000);
						FormatHelper.SetParameter(parameters, "Audio.CRC", 1);
						FormatHelper.SetParameter(parameters, "Audio.Quality", 0);
						FormatHelper.SetParameter(parameters, "Audio.Mode", (int)Interop.TaldeVel.tagMPEGMPAMode.FULL_STEREO);
						break;
					// Portable and any unlisted quality use these values, mirroring the default
					// branch of SetSourceParameters, including 44100 Hz audio.
					default:
						FormatHelper.SetParameter(parameters, "Video.GopSize", FormatHelper.GetGopSize(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.TopField", 1);
						FormatHelper.SetParameter(parameters, "Video.FrameRate", FormatHelper.GetFrameRate(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.Quality", 1);
						FormatHelper.SetParameter(parameters, "Video.Interlaced", false);
						FormatHelper.SetParameter(parameters, "Video.AverageBitRate", 768000);
						FormatHelper.SetParameter(parameters, "Video.MaximumBitRate", 768000);
						FormatHelper.SetParameter(parameters, "Video.LimiterBits", 1216800);
						FormatHelper.SetParameter(parameters, "Video.IPDistance", 3);
						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 44100);
						FormatHelper.SetParameter(parameters, "Audio.BitRate", 192000);
						FormatHelper.SetParameter(parameters, "Audio.CRC", 1);
						FormatHelper.SetParameter(parameters, "Audio.Quality", 0);
						FormatHelper.SetParameter(parameters, "Audio.Mode", (int)Interop.TaldeVel.tagMPEGMPAMode.FULL_STEREO);
						break;
				}	
			}
			catch (Exception exc)
			{
				PTrace.DERR(exc);
			}
		}

		/// <summary>
		/// No destination settings are made for this format.
		/// </summary>
		public void SetDestinationProperties(Interop.TaldeVel.IDestination destination, RecordingQuality quality, Interop.TaldeVel.tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat)
		{
		}
		#endregion
	}
}
