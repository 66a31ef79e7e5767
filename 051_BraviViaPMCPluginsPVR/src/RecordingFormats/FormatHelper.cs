/*
 * Gathers static helpers shared by the recording formats. They choose an audio format and work out
 * the analog video standard for a channel. They map that standard to frame height, frame rate, GOP
 * size and DVD mode, and write single named keys into an IParameters set. The values derived from
 * the standard split between a 480-line group and a 576-line default. SetParameter is the write
 * path every format above uses, and it absorbs per-key failures so the remaining keys of a set are
 * still applied.
 */
using System;

using Interop.TaldeVel;
using Interop.PcleDvdRtDestinationLib;

using BraviVia.PMC.Plugins.PVR.Configuration;
using BraviVia.PMC.Plugins.PVR.Properties;
using BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR.RecordingFormats
{
	public class FormatHelper
	{
		public static PvrAudioFormat GetAudioFormat(string language)
		{
			// GetAudioFormatFromRegistry returns native, so the language string decides; an AC3
			// result is then downgraded to MPEG when the AC3 feature is missing.
			PvrAudioFormat audioFormat = GetAudioFormatFromRegistry();
			if (audioFormat == PvrAudioFormat.native)
			{
				audioFormat = GetAudioFormatFromLanguage(language);
			}
			if (audioFormat == PvrAudioFormat.AC3 && !FeatureChecker.HasFeature(FeatureChecker.FeatureType.AC3))
				audioFormat = PvrAudioFormat.MPEG;
			
			return audioFormat;
		}
		public static PvrAudioFormat GetAudioFormatFromRegistry()
		{
			return PvrAudioFormat.native;
		}
		public static PvrAudioFormat GetAudioFormatFromLanguage(string language)
		{
			try
			{
				if (language != null)
				{
					int index = language.IndexOf(".");
					// A string with no dot, or whose first dot is at position 0, skips parsing and
					// yields MPEG.
					if (index > 0)
					{
						// Finds the second dot. For "x.y.14" the first dot is at 1 and the rest
						// "y.14" has its dot at 1, giving 1+1+1 = 3, so "14" is parsed. With one
						// dot, as in "x.14", IndexOf gives -1 and index falls back to 1, so the
						// text after the first dot is parsed.
						index = language.Substring(index + 1).IndexOf(".") + index + 1;
						if (index > 0)
						{
							// Text that is not a number throws here, and the empty catch turns
							// that into MPEG.
							int format = Int32.Parse(language.Substring(index + 1));

							// Only the value 14 maps to AC3; any other number gives MPEG.
							if (format == 14)
								return PvrAudioFormat.AC3;
						}
					}
				}
			}
			catch
			{
			}
			return PvrAudioFormat.MPEG;
		}

		/// <summary>
		/// Returns the video standard to be captured for this channel descriptor. If no standard
		/// is defined in the channel descriptor, the standard for the PVR component's country 
		/// will be used.
		/// </summary>
		/// <param name="channelDescriptor">Channel descriptor that's about to be captured.</param>
		/// <returns>The best video standard to be used for the provided channel</returns>
		public static tagAnalogVideoStandard GetVideoStandard(IPvrChannelDescriptor channelDescriptor)
		{
			tagAnalogVideoStandard videoStandard = tagAnalogVideoStandard.AnalogVideo_None;
			// A null descriptor or component yields AnalogVideo_None with no trace line.
			if (channelDescriptor == null || channelDescriptor.PvrComponent == null)
			{
				return videoStandard;
			}

			AnalogTVPvrChannelDescriptor analogVideoStandard = channelDescriptor as AnalogTVPvrChannelDescriptor;
			if (analogVideoStandard != null)
			{
				// Auxiliary inputs first try the Video.Standard setting, parsed as an enum member
				// name; a missing or unparsable value falls through to the descriptor's own
				// standard.
				if (analogVideoStandard.PvrComponent.IsAuxilary)
				{
					try
					{
						string sVideoStandard = (string)SettingsHelper.GetValue("Video.Standard", analogVideoStandard.PvrComponent.FullName);
						return (tagAnalogVideoStandard)Enum.Parse(typeof(tagAnalogVideoStandard), sVideoStandard);
					}
					catch
					{
					}
				}

				videoStandard = analogVideoStandard.VideoStandard;

				// The country's default is returned directly, so the trace line below is skipped
				// on this path.
				if (videoStandard == tagAnalogVideoStandard.AnalogVideo_None && analogVideoStandard.CountryCode != null)
				{
					return analogVideoStandard.CountryCode.DefaultVideoStandard;
				}
			}
			// Last fallback for any descriptor still at None is the country of the scan settings
			// for its antenna; if there is no such country, the result stays AnalogVideo_None.
			if (videoStandard == tagAnalogVideoStandard.AnalogVideo_None && channelDescriptor != null)
			{
				object scanSettings = GetScanSettings(channelDescriptor.PvrComponent, channelDescriptor.AntennaIndex);
				if (scanSettings is DefaultScanSettings)
				{
					CountryCode countryCode = (scanSettings as DefaultScanSettings).CountryCode;
					if (countryCode != null)
					{
						videoStandard = countryCode.DefaultVideoStandard;
					}
				}
			}
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Videostandard for channel " + channelDescriptor.Name + " on " + channelDescriptor.PvrComponent.FullName + ": " + videoStandard.ToString());
			return videoStandard;
		}

		private static object GetScanSettings(PvrComponent pvrComponent, int antennaIndex)
		{
			// ScanSettings is either a single object or an array indexed by antenna; an index
			// outside the array makes Array.GetValue throw, and nothing here catches it.
			object scanSettings = pvrComponent.Configuration.ScanSettings;
			if (scanSettings is Array)
			{
				scanSettings = (scanSettings as Array).GetValue(antennaIndex);
			}
			return scanSettings;
		}

		/// <summary>
		/// Only NTSC_M, NTSC_M_J, NTSC_433 and PAL_M give 480; every other standard,
		/// AnalogVideo_None included, gives 576.
		/// </summary>
		public static int GetFrameHeight(tagAnalogVideoStandard videoStandard)
		{
			switch (videoStandard)
			{
				case tagAnalogVideoStandard.AnalogVideo_NTSC_M:
				case tagAnalogVideoStandard.AnalogVideo_NTSC_M_J:
				case tagAnalogVideoStandard.AnalogVideo_NTSC_433:
				case tagAnalogVideoStandard.AnalogVideo_PAL_M:
					return 480;
			}
			return 576;
		}
		/// <summary>
		/// Uses the same group as GetFrameHeight plus PAL_60, so PAL_60 gets 29970 here but 576 and
		/// 12 from the other two helpers.
		/// </summary>
		public static int GetFrameRate(tagAnalogVideoStandard videoStandard)
		{
			switch (videoStandard)
			{
				case tagAnalogVideoStandard.AnalogVideo_NTSC_M:
				case tagAnalogVideoStandard.AnalogVideo_NTSC_M_J:
				case tagAnalogVideoStandard.AnalogVideo_NTSC_433:
				case tagAnalogVideoStandard.AnalogVideo_PAL_M:
				case tagAnalogVideoStandard.AnalogVideo_PAL_60:
					return 29970;
			}
			return 25000;
		}
		public static int GetGopSize(tagAnalogVideoStandard videoStandard)
		{
			switch (videoStandard)
			{
				case tagAnalogVideoStandard.AnalogVideo_NTSC_M:
				case tagAnalogVideoStandard.AnalogVideo_NTSC_M_J:
				case tagAnalogVideoStandard.AnalogVideo_NTSC_433:
				case tagAnalogVideoStandard.AnalogVideo_PAL_M:
					return 15;
			}
			return 12;
		}


		public static tagDvdRtMode GetDVDMode(tagAnalogVideoStandard videoStandard, bool bestQuality)
		{
			// Chooses by frame height: NTSC_M with bestQuality false gives DvdRtMode_720x480_3015,
			// and AnalogVideo_None with bestQuality true gives DvdRtMode_720x576_8820.
			if (GetFrameHeight(videoStandard) == 576)
			{
				return bestQuality ? tagDvdRtMode.DvdRtMode_720x576_8820 : tagDvdRtMode.DvdRtMode_720x576_3350;
			}
			return bestQuality ? tagDvdRtMode.DvdRtMode_720x480_7990 : tagDvdRtMode.DvdRtMode_720x480_3015;
		}

		public static void SetParameter(IParameters parameters, string key, object value)
		{
			// A missing key or a rejected value is logged with its key and then swallowed, so the
			// caller goes on to its next key.
			try
			{
				parameters[key].Value = value;
			}
			catch (Exception ex)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, "SetParameter(" + key + ") failed");
				PTrace.DERR(ex);
			}
		}
	}
}
