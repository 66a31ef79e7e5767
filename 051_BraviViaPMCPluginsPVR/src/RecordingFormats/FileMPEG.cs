/*
 * Describes an MPEG recording format with DVD, DVD_LONG, SVCD and VCD qualities. The first three
 * are offered only when the MPEG2 feature is present, while VCD is always offered. The constructor
 * then publishes the object through the static Instance property. When a recording is set up,
 * CanSupport screens the media type and destination, GetDestinationName picks the output filter,
 * and the two setters write capture-side and encoder-side values for the chosen quality into the
 * parameter set. Frame height, frame rate and GOP size come from the analog video standard via
 * FormatHelper. Errors in the setters are traced and not passed on.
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
	//using BraviVia.PMC.Base.Adapter; // declared nowhere, and nothing in this file uses it

	//using Devices; // declared nowhere, and nothing in this file uses it
	using Configuration;
	using RecordingDestinations;
	using BraviVia.QUASL ;
	using PTraceConfig = BraviVia.PMC.Plugins.PVR.PTraceConfig;
	
	/// <summary>
	/// Summary description for FileMPEG.
	/// </summary>
	public class FileMPEG : Component, IPvrRecordingFormat
	{
		/// <summary>
		/// Overwritten on every construction, so it refers to the last FileMPEG built and is null
		/// before the first.
		/// </summary>
		private static FileMPEG _instance;
		private RecordingQuality[] _supportedQuality;
				
		static public FileMPEG Instance
		{
			get
			{
				return _instance;
			}
		}
		#region Constructors
		public FileMPEG() : base()
		{
			ArrayList list = new ArrayList();

			// Without MPEG2 the list is just VCD. With it, the list is DVD, DVD_LONG, SVCD, VCD in
			// that order.
			if ( FeatureChecker.HasFeature(FeatureChecker.FeatureType.MPEG2) )
			{
                list.Add(RecordingQuality.DVD);
                list.Add(RecordingQuality.DVD_LONG);
                list.Add(RecordingQuality.SVCD);
			}	
               list.Add(RecordingQuality.VCD);

			// ToArray with the element type yields a typed array, which SupportedQualities hands
			// out directly.
			_supportedQuality = (RecordingQuality[])list.ToArray(typeof(RecordingQuality));
			_instance = this;
		}
		#endregion

		#region IRecordingFormat Members

		public string Name
		{
			get
			{
				return "MPEG";
			}
		}
		public string FileExtension
        {
            get { return ".mpg"; }
        }

		/// <summary>
		/// DefaultDigital configurations, including derived types, get "Mpeg2PsFileRenderer"; any
		/// other configuration gets "FileWriter".
		/// </summary>
		public string GetDestinationName(PvrComponent pvrComponent) 
		{
			if (pvrComponent.Configuration is DefaultDigital)
				return "Mpeg2PsFileRenderer";
			else
				return "FileWriter";
        }

		public RecordingQuality[] SupportedQualities
		{
			get
			{
				return _supportedQuality;
			}
		}

		/// <summary>
		/// Returns true for audio or video media sent to a TranscodedFileRecordingDestination or a
		/// derived type. The component argument plays no part.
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
                PTrace.D1(PTraceConfig.RecorderTraceModule, "Apply SourceParamters with quality " + quality);
				switch (quality)
				{
                    // DVD captures the full 720 width and the full frame height for the standard,
                    // with 48000 Hz audio.
                    case RecordingQuality.DVD:
						FormatHelper.SetParameter(parameters, "Video.Width", 720);
						FormatHelper.SetParameter(parameters, "Video.Height", FormatHelper.GetFrameHeight(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.FrameRate", FormatHelper.GetFrameRate(videoStandard));
						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 48000);
						FormatHelper.SetParameter(parameters, "Audio.BitPerSample", 16);
						break;
                    // DVD_LONG keeps full frame height and 48000 Hz audio but narrows the width to
                    // 352.
                    case RecordingQuality.DVD_LONG:
						FormatHelper.SetParameter(parameters, "Video.Width", 352);
						FormatHelper.SetParameter(parameters, "Video.Height", FormatHelper.GetFrameHeight(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.FrameRate", FormatHelper.GetFrameRate(videoStandard));
						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 48000);
						FormatHelper.SetParameter(parameters, "Audio.BitPerSample", 16);
						break;
                    // SVCD uses a 480 width at full height and 44100 Hz audio.
                    case RecordingQuality.SVCD:
						FormatHelper.SetParameter(parameters, "Video.Width", 480);
						FormatHelper.SetParameter(parameters, "Video.Height", FormatHelper.GetFrameHeight(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.FrameRate", FormatHelper.GetFrameRate(videoStandard));
						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 44100);
						FormatHelper.SetParameter(parameters, "Audio.BitPerSample", 16);
						break;
					// VCD and any quality not matched above get 352 width at half the standard's
					// frame height, integer-divided, so 480 lines would give 240.
					default:
						FormatHelper.SetParameter(parameters, "Video.Width", 352);
						FormatHelper.SetParameter(parameters, "Video.Height", FormatHelper.GetFrameHeight(videoStandard) / 2);
						FormatHelper.SetParameter(parameters, "Video.FrameRate", FormatHelper.GetFrameRate(videoStandard));
						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 44100);
						FormatHelper.SetParameter(parameters, "Audio.BitPerSample", 16);
						break;
				}	
			}
			catch(Exception exc)
			{
				PTrace.DERR(exc);
			}
		}

		public void SetCompressorParameters(Interop.TaldeVel.IParameters parameters, RecordingQuality quality, Interop.TaldeVel.tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat)
		{
			try
			{
				PTrace.D1(PTraceConfig.RecorderTraceModule, "Apply CompressorParamters with quality " + quality);
				// The average rate is written from minBitRate and the peak rate from maxBitRate.
				// Both start at the same target, and only the peak is raised by the limiter
				// percentage.
				int minBitRate = 0;
				int maxBitRate = 0;
				int limiterPct = 5;
				int precentOverhead = 100;

				switch (quality)
				{
                    case RecordingQuality.DVD:
						maxBitRate = minBitRate = 6000000;
						
						// Raises the peak by limiterPct percent over precentOverhead: 6000000 *
						// 105 / 100 = 6300000. The multiply comes before the integer division so
						// no precision is lost, and 630000000 still fits in an int.
						maxBitRate = (maxBitRate * (precentOverhead + limiterPct) / precentOverhead);

 						FormatHelper.SetParameter(parameters, "Video.Type", (int)Interop.TaldeVel.tagMPEGVideoType.DVD);
						FormatHelper.SetParameter(parameters, "Video.GopSize", FormatHelper.GetGopSize(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.TopField", 1);
						FormatHelper.SetParameter(parameters, "Video.FrameRate", FormatHelper.GetFrameRate(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.MinQuant", 2);
						FormatHelper.SetParameter(parameters, "Video.Quality", 1);
						FormatHelper.SetParameter(parameters, "Video.VBR", true);
						FormatHelper.SetParameter(parameters, "Video.GopClosed", false);
						FormatHelper.SetParameter(parameters, "Video.Interlaced", true);
						FormatHelper.SetParameter(parameters, "Video.AverageBitRate", minBitRate);
						FormatHelper.SetParameter(parameters, "Video.MaximumBitRate", maxBitRate);
						FormatHelper.SetParameter(parameters, "Video.LimiterBits", 3729300);
						FormatHelper.SetParameter(parameters, "Video.LimiterLength", 401);
						FormatHelper.SetParameter(parameters, "Video.IPDistance", 3);
						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 48000);
						FormatHelper.SetParameter(parameters, "Audio.BitPerSample", 16);
						FormatHelper.SetParameter(parameters, "Audio.BitRate", 256000);
						FormatHelper.SetParameter(parameters, "Audio.CRC", 1);
						FormatHelper.SetParameter(parameters, "Audio.Quality", 0);
						FormatHelper.SetParameter(parameters, "Audio.Mode", (int)Interop.TaldeVel.tagMPEGMPAMode.FULL_STEREO);
						break;
                    case RecordingQuality.DVD_LONG:
						// Same scaling as DVD: 3500000 * 105 / 100 gives a peak of 3675000.
						maxBitRate = minBitRate = 3500000;

						maxBitRate = (maxBitRate * (precentOverhead + limiterPct) / precentOverhead);
 						
						FormatHelper.SetParameter(parameters, "Video.Type", (int)Interop.TaldeVel.tagMPEGVideoType.DVD);
						FormatHelper.SetParameter(parameters, "Video.GopSize", FormatHelper.GetGopSize(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.TopField", 1);
						FormatHelper.SetParameter(parameters, "Video.FrameRate", FormatHelper.GetFrameRate(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.MinQuant", 2);
						FormatHelper.SetParameter(parameters, "Video.Quality", 1);
						FormatHelper.SetParameter(parameters, "Video.VBR", true);
						FormatHelper.SetParameter(parameters, "Video.GopClosed", false);
						FormatHelper.SetParameter(parameters, "Video.Interlaced", true);
						FormatHelper.SetParameter(parameters, "Video.AverageBitRate", minBitRate);
						FormatHelper.SetParameter(parameters, "Video.MaximumBitRate", maxBitRate);
						FormatHelper.SetParameter(parameters, "Video.LimiterBits", 3929800);
						FormatHelper.SetParameter(parameters, "Video.LimiterLength", 401);
						FormatHelper.SetParameter(parameters, "Video.IPDistance", 3);
						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 48000);
						FormatHelper.SetParameter(parameters, "Audio.BitPerSample", 16);
						FormatHelper.SetParameter(parameters, "Audio.BitRate", 256000);
						FormatHelper.SetParameter(parameters, "Audio.CRC", 1);
						FormatHelper.SetParameter(parameters, "Audio.Quality", 0);
						FormatHelper.SetParameter(parameters, "Audio.Mode", (int)Interop.TaldeVel.tagMPEGMPAMode.FULL_STEREO);
						break;
                    case RecordingQuality.SVCD:
						// 2350000 * 105 / 100 gives a peak of 2467500. SVCD also writes the DVD
						// video type, but it differs from the DVD branches in closing GOPs and in
						// using 44100 Hz, 192000 bit/s audio.
						maxBitRate = minBitRate = 2350000;

						maxBitRate = (maxBitRate * (precentOverhead + limiterPct) / precentOverhead);
						
						FormatHelper.SetParameter(parameters, "Video.Type", (int)Interop.TaldeVel.tagMPEGVideoType.DVD);
						FormatHelper.SetParameter(parameters, "Video.GopSize", FormatHelper.GetGopSize(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.TopField", 1);
						FormatHelper.SetParameter(parameters, "Video.FrameRate", FormatHelper.GetFrameRate(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.MinQuant", 2);
						FormatHelper.SetParameter(parameters, "Video.Quality", 1);
						FormatHelper.SetParameter(parameters, "Video.VBR", true);
						FormatHelper.SetParameter(parameters, "Video.GopClosed", true);
						FormatHelper.SetParameter(parameters, "Video.Interlaced", true);
						FormatHelper.SetParameter(parameters, "Video.AverageBitRate", minBitRate);
						FormatHelper.SetParameter(parameters, "Video.MaximumBitRate", maxBitRate);
						FormatHelper.SetParameter(parameters, "Video.LimiterBits", 1900000);
						FormatHelper.SetParameter(parameters, "Video.LimiterLength", 401);
						FormatHelper.SetParameter(parameters, "Video.IPDistance", 3);
						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 44100);
						FormatHelper.SetParameter(parameters, "Audio.BitPerSample", 16);
						FormatHelper.SetParameter(parameters, "Audio.BitRate", 192000);
						FormatHelper.SetParameter(parameters, "Audio.CRC", 1);
						FormatHelper.SetParameter(parameters, "Audio.Quality", 0);
						FormatHelper.SetParameter(parameters, "Audio.Mode", (int)Interop.TaldeVel.tagMPEGMPAMode.FULL_STEREO);
						break;
					// No scaling is applied here, so average and peak are both 1150000 and VBR is
					// off. This branch also uses the MPEG1 video type, TopField 0, no interlacing,
					// and MinQuant 4 with Quality 6.
					default:	// MPEG1
						maxBitRate = minBitRate = 1150000;
						
 						FormatHelper.SetParameter(parameters, "Video.Type", (int)Interop.TaldeVel.tagMPEGVideoType.MPEG1);
						FormatHelper.SetParameter(parameters, "Video.GopSize", FormatHelper.GetGopSize(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.TopField", 0);
						FormatHelper.SetParameter(parameters, "Video.FrameRate", FormatHelper.GetFrameRate(videoStandard));
						FormatHelper.SetParameter(parameters, "Video.MinQuant", 4);
						FormatHelper.SetParameter(parameters, "Video.Quality", 6);
						FormatHelper.SetParameter(parameters, "Video.VBR", false);
						FormatHelper.SetParameter(parameters, "Video.GopClosed", true);
						FormatHelper.SetParameter(parameters, "Video.Interlaced", false);
						FormatHelper.SetParameter(parameters, "Video.AverageBitRate", minBitRate);
						FormatHelper.SetParameter(parameters, "Video.MaximumBitRate", maxBitRate);
						FormatHelper.SetParameter(parameters, "Video.LimiterBits", 607456);
						FormatHelper.SetParameter(parameters, "Video.LimiterLength", 401);
						FormatHelper.SetParameter(parameters, "Video.IPDistance", 3);
						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 44100);
						FormatHelper.SetParameter(parameters, "Audio.BitPerSample", 16);
						FormatHelper.SetParameter(parameters, "Audio.BitRate", 224000);
						FormatHelper.SetParameter(parameters, "Audio.CRC", 1);
						FormatHelper.SetParameter(parameters, "Audio.Quality", 0);
						FormatHelper.SetParameter(parameters, "Audio.Mode", (int)Interop.TaldeVel.tagMPEGMPAMode.FULL_STEREO);
						break;
					
				}	

                // Audio.Format is only written for the two DVD qualities. For SVCD and VCD the
                // parameter set keeps whatever value it already had. AC3 and every other audio
                // format write different fixed sums, as given.
                if (quality == RecordingQuality.DVD || quality == RecordingQuality.DVD_LONG)
				{
					switch (audioFormat)
					{
						case PvrAudioFormat.AC3:
							FormatHelper.SetParameter(parameters, "Audio.Format", 18 + 128);
							
							break;
						default:
							FormatHelper.SetParameter(parameters, "Audio.Format", 16 + 64);
							break;
					}
				}
			}

			catch(Exception exc)
			{
				// Any exception, including one from a FormatHelper call partway through a branch,
				// is traced here. Keys written before it stay set, and the method returns
				// normally.
				PTrace.DERR(exc);
			}
		}
		
		/// <summary>
		/// Leaves the destination untouched for this format.
		/// </summary>
		public void SetDestinationProperties(Interop.TaldeVel.IDestination destination, RecordingQuality quality, Interop.TaldeVel.tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat)
		{
		}
		#endregion
	}
}
