/*
 * Describes a RAW recording format that writes the stream to a .mpg file through the FileWriter
 * destination, with no frame size or bit rate settings. It has no feature check and no quality
 * list. It is offered only for Audio or Video sent to a TranscodedFileRecordingDestination, on a
 * component whose configuration is DefaultDigital. The only key it writes is Audio.Format, chosen
 * from the audio format.
 */
using System.ComponentModel;

using Interop.TaldeVel;

using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Plugins.PVR.RecordingDestinations;
using BraviVia.PMC.Plugins.PVR.Configuration;
using BraviVia.QUASL;


namespace BraviVia.PMC.Plugins.PVR.RecordingFormats
{
	/// <summary>
	/// Records the raw stream to File
	/// </summary>
	public class FileRAW : Component, IPvrRecordingFormat
	{
		private static FileRAW _instance;

		private RecordingQuality[] _supportedQuality;

		public static FileRAW Instance => _instance;

		public FileRAW()
		{
			// No qualities are offered, so SupportedQualities returns null.
			_supportedQuality = null;

			_instance = this;
		}

		public string Name => "RAW";

		public RecordingQuality[] SupportedQualities => _supportedQuality;

		public string FileExtension => ".mpg";


		public string GetDestinationName(PvrComponent pvrComponent)
		{
			return "FileWriter";
		}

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

			// A null component skips the configuration check, so a valid media type and
			// destination with no component still yield true.
			if (pvrComponent != null)
			{
				if (!(pvrComponent.Configuration is DefaultDigital))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Empty: no source parameters are written for this format.
		/// </summary>
		public void SetSourceParameters(IParameters parameters, RecordingQuality quality, tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat)
		{
		}

		public void SetCompressorParameters(IParameters parameters, RecordingQuality quality, tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat)
		{
			// AC3 selects 0x92, and every other audio format, including MPEG and native, selects
			// 0x50.
			switch (audioFormat)
			{
				case PvrAudioFormat.AC3:
					FormatHelper.SetParameter(parameters, "Audio.Format", 0x92);
					break;
				default:
					FormatHelper.SetParameter(parameters, "Audio.Format", 0x50);
					break;
			}
		}

		public void SetDestinationProperties(IDestination destination, RecordingQuality quality, tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat)
		{
		}
	}
}
