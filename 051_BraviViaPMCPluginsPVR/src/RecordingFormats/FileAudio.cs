/*
 * Describes an audio-only recording format for the PVR plug-in. It reports a fixed name and file
 * extension and picks the output filter name from the component's configuration. It accepts only
 * audio recordings aimed at a transcoded file destination. For a chosen quality it writes
 * sample-rate and encoder settings into a parameter set. The constructor builds the quality list
 * and publishes the object through the static Instance property, so Instance is only meaningful
 * after one has been created.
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
	/// Summary description for FileAudio.
	/// </summary>
	public class FileAudio : Component, IPvrRecordingFormat
	{
		/// <summary>
		/// Set by each constructor call, so it holds the most recently built FileAudio and stays
		/// null until one is built.
		/// </summary>
		private static FileAudio _instance;
		private RecordingQuality[] _supportedQuality;
				
		static public FileAudio Instance
		{
			get
			{
				return _instance;
			}
		}
		#region Constructors
		public FileAudio()
		{
            ArrayList supportedQuality = new ArrayList();
            supportedQuality.Add(RecordingQuality.High);
            supportedQuality.Add(RecordingQuality.Normal);
            _supportedQuality = (RecordingQuality[])supportedQuality.ToArray(typeof(RecordingQuality));
			_instance = this;
		}
		#endregion

		#region IRecordingFormat Members

		public string Name
		{
			get
			{
				return "Audio";
			}
		}
		
		public string FileExtension
		{
			// .mpa  =  MPEG-1 Audio Layer 2
            get { return ".mpa"; }
		}

		/// <summary>
		/// The is-test matches DefaultDigital and any type derived from it, which get
		/// "MPAFileRenderer". Any other configuration, including a null one, gets "FileWriter".
		/// </summary>
		public string GetDestinationName(PvrComponent pvrComponent) 
		{
			if (pvrComponent.Configuration is DefaultDigital)
				return "MPAFileRenderer";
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
		/// Only Audio media passes the first test. The destination must then be a
		/// TranscodedFileRecordingDestination or derived from it. The pvrComponent argument plays
		/// no part.
		/// </summary>
		public bool CanSupport(IRecordingDeviceDestination destination, PvrComponent pvrComponent, MediaItemType mediaType)
		{
			if (mediaType != MediaItemType.Audio && mediaType != MediaItemType.Audio)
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
				// High gets 48000 Hz; Normal and any other quality value fall to 44100 Hz.
				switch (quality)
				{
                    case RecordingQuality.High:
						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 48000);
						break;
					default:
						FormatHelper.SetParameter(parameters, "Audio.SampleRate", 44100);
						break;
				}	
			}
			catch(Exception exc)
			{
				// A failure is traced and swallowed, so the caller sees no error and any key
				// already written stays set.
				PTrace.DERR(exc);
			}
		}

		public void SetCompressorParameters(Interop.TaldeVel.IParameters parameters, RecordingQuality quality, Interop.TaldeVel.tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat)
		{
			try
			{
				PTrace.D1(PTraceConfig.RecorderTraceModule, "Apply CompressorParamters with quality " + quality);
				// The two branches differ only in bit rate: 256000 for High, 192000 for everything
				// else. CRC, quality and stereo mode are identical.
				switch (quality)
				{
					case RecordingQuality.High:
						FormatHelper.SetParameter(parameters, "Audio.BitRate", 256000);
						FormatHelper.SetParameter(parameters, "Audio.CRC", 1);
						FormatHelper.SetParameter(parameters, "Audio.Quality", 0);
						FormatHelper.SetParameter(parameters, "Audio.Mode", (int)Interop.TaldeVel.tagMPEGMPAMode.FULL_STEREO);
						break;
					default:
						FormatHelper.SetParameter(parameters, "Audio.BitRate", 192000);
						FormatHelper.SetParameter(parameters, "Audio.CRC", 1);
						FormatHelper.SetParameter(parameters, "Audio.Quality", 0);
						FormatHelper.SetParameter(parameters, "Audio.Mode", (int)Interop.TaldeVel.tagMPEGMPAMode.FULL_STEREO);
						break;
				}	
			}
			catch(Exception exc)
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
