/*
 * Sets up an FM radio device in the PVR pipeline. It lazily creates and restores device, player
 * and per-antenna scan settings, and picks the compressor, buffer, decompressor and destinations
 * for preview, timeshift and recording. It then applies quality parameters to whichever file
 * destination the recording chain contains. The chain has to be configured before quality, since
 * ConfigureQuality finds its parameters among the destinations ConfigureRecording added. Feature
 * flags report no teletext, EPG or LNB support, and channel descriptors, editors and finders come
 * from FM radio types.
 */
using System;
using Interop.TaldeVel;
using Interop.PcleEpgDecoderLib;
using PMCSettings							= BraviVia.PMC.PMCSettingsManager;

using BraviVia.PMC.Plugins.PVR;
using BraviVia.PMC.Plugins.PVR.RecordingFormats;
//using BraviVia.PMC.Plugins.PVR.FilterGraph; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC.Plugins.PVR.Configuration;
using BraviVia.PMC.Base.Record;
using BraviVia.LORRETOR.Base.Record;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Teletext;
using BraviVia.PMC.Base.EPG;
//using BraviVia.PMC.Base.Scheduler; // declared nowhere: BraviVia.PMC.Base.Schedule, used here too
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Schedule;
//using FilterGraphChannelFinder = BraviVia.PMC.Plugins.PVR.FilterGraph.ChannelFinder; // declared nowhere, and nothing in this file uses it

using QUASL									= BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR.Configuration
{
	public abstract class DefaultFMRadio : ConfigurationBase
	{
		/// <summary>
		/// Sized to AntennaCount, one entry per antenna; null until InitializeSettings runs.
		/// </summary>
		protected ScanSettingsFMRadio[]	_scanSettings = null;
        	
		protected DefaultDeviceSettings		_deviceSettings = null;
		protected PlayerSettingsFMRadio		_playerSettings = null;
		
		#region IPvrDeviceConfiguration Members

		public virtual void InitializeSettings(PvrHook pvrHook)
		{
			// Settings are built in the order device, player, scan, each only while still null, so
			// later calls reuse what the first call restored.
			if(_deviceSettings == null)
			{
				_deviceSettings = new DefaultDeviceSettings(pvrHook.PvrComponent);
				InitializeSettings(_deviceSettings, pvrHook);
			}
				
			if(_playerSettings == null)
			{
				_playerSettings		= new PlayerSettingsFMRadio(pvrHook.PvrComponent);
				InitializeSettings(_playerSettings, pvrHook);
			}

			if(_scanSettings == null)
			{
				_scanSettings = new ScanSettingsFMRadio[AntennaCount];
				for(int i=0; i< _scanSettings.Length; i++)
				{
					_scanSettings[i]	= new ScanSettingsFMRadio(pvrHook.PvrComponent, i);
				}
				// Only antenna 0's entry is restored here.
				InitializeSettings(_scanSettings[0], pvrHook);
			}
		}

		protected virtual void InitializeSettings(PvrPropertyList settings, PvrHook pvrHook)
		{
			// Connects the list to the hook, loads its stored values, then disconnects, so the
			// list keeps the restored values without a live connection.
			settings.Connect(pvrHook);
			settings.Restore();
			settings.Disconnect();
		}
		
		private void ConfigureTuner(IPvr pvr, int tuner)
		{
			IDeviceSource source = pvr.Source as IDeviceSource;
			IInput input = source.Inputs[tuner];
			
			// Inputs are compared by name. SetInput runs only when no input is selected yet or a
			// different one is, so asking again for the current input changes nothing.
			if(source.CurrentInput == null || source.CurrentInput.Name != input.Name)
			{
				source.SetInput(input);
			}
		}
		
		public virtual void ConfigureTuner(PvrHook pvrHook, int tuner)
		{
			ConfigureTuner(pvrHook.Pvr, tuner);
		}
		
		public object DeviceSettings
		{
			get
			{
				return _deviceSettings;
			}
		}

		public object ScanSettings
		{
			get
			{
				return _scanSettings;
			}
		}
		
		public object PlayerSettings
		{
			get
			{
				return _playerSettings;
			}
		}
		
		public object RecorderSettings
		{
			get
			{
				return null;
			}
		}
		
		public virtual void ConfigurePreview(PvrHook pvrHook, IPvrChannelDescriptor channelDescriptor, bool scanRenderer)
		{
			// Preview uses null stages throughout, so the signal passes straight to either the
			// scan renderer or the audio/video renderer.
			pvrHook.Pvr.Compressor = pvrHook.Pvr.AvailableCompressors["NullCompressor"];
			pvrHook.Pvr.Buffer = pvrHook.Pvr.AvailableBuffers["NullBuffer"];
			pvrHook.Pvr.Decompressor = pvrHook.Pvr.AvailableDecompressors["NullDecompressor"];
			
			if(scanRenderer)
			{
				AddScanRenderer(pvrHook);
			}
			else
			{
				pvrHook.Pvr.Destinations.Add(pvrHook.Pvr.AvailableDestinations["AudioVideoRenderer"]);
			}
		}
		
		public virtual void ConfigureTimeshift(PvrHook pvrHook, IPvrChannelDescriptor channelDescriptor)
		{
			// The buffer must be set to MPEGBuffer before QualitySettingsMPEGBuffer.Apply, which
			// changes nothing for any other buffer. The traces below then show the Directory and
			// Size it wrote.
			pvrHook.Pvr.Compressor = pvrHook.Pvr.AvailableCompressors["MPEGCompressor"];
			pvrHook.Pvr.Buffer = pvrHook.Pvr.AvailableBuffers["MPEGBuffer"];
			tagAnalogVideoStandard videoStandard = FormatHelper.GetVideoStandard(channelDescriptor);
			QualitySettingsMPEGBuffer.Apply(pvrHook.Pvr, videoStandard);
			pvrHook.Pvr.Decompressor = pvrHook.Pvr.AvailableDecompressors["MPEGDecompressor"];
			pvrHook.Pvr.Destinations.Add(pvrHook.Pvr.AvailableDestinations["AudioVideoRenderer"]);
			QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "TimeshiftPath:"+pvrHook.Pvr.Buffer.Parameters["Directory"].Value);
			QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "TimeshiftSize:"+pvrHook.Pvr.Buffer.Parameters["Size"].Value);
		}
		
		public virtual bool CanAcceptDeviceDestination(IRecordingDeviceDestination destination, object objectToRecord)
		{
			// Only file destinations are accepted; objectToRecord plays no part.
			if(destination is FileRecordingDeviceDestination)
				return true;
			else
				return false;
		}
		
		public virtual void ConfigureRecording(PvrHook pvrHook, IRecordingDeviceDestination destination, IPvrRecordingFormat format, IPvrChannelDescriptor channelDescriptor)
		{
			pvrHook.Pvr.Compressor = pvrHook.Pvr.AvailableCompressors["MPEGCompressor"];
			// Recording uses NullBuffer, and the audio/video renderer is added in every case, so
			// playback runs alongside any file output.
			pvrHook.Pvr.Buffer = pvrHook.Pvr.AvailableBuffers["NullBuffer"];
			pvrHook.Pvr.Decompressor = pvrHook.Pvr.AvailableDecompressors["MPEGDecompressor"];
			pvrHook.Pvr.Destinations.Add(pvrHook.Pvr.AvailableDestinations["AudioVideoRenderer"]);
			
			if(destination is FileRecordingDeviceDestination)
			{
				FileRecordingDeviceDestination	fileDestination = destination as FileRecordingDeviceDestination;
				// The writer is looked up by the name the format returns, then pointed at the
				// target file before it joins the destinations. Other destination kinds get only
				// the renderer.
				IFileDestination	fileWriter = pvrHook.Pvr.AvailableDestinations[format.GetDestinationName(pvrHook.PvrComponent)] as IFileDestination;
				fileWriter.SetFile(fileDestination.Filename);
				pvrHook.Pvr.Destinations.Add((IDestination)fileWriter);
			}
		}

		public virtual void ConfigureScan(PvrHook pvrHook, int antennaIndex)
		{
			// A tuner that is not an FM radio tuner makes the method return at once, leaving the
			// country code and mute untouched.
			IFMRadioTuner fmRadioTuner = pvrHook.Tuner.Tuner as IFMRadioTuner;
			if(fmRadioTuner == null)
			{
				return;
			}
			fmRadioTuner.SetCountryCode(_scanSettings[antennaIndex].CountryCode.Code);
			pvrHook.AudioController.Mute = true;
		}
		
		public virtual void ConfigureAudio(PvrHook pvrHook)
		{
			AudioConfiguration	config = new AudioConfiguration();
			config.ConfigureAudio(pvrHook);
		}
		
		public virtual void ConfigureQuality(PvrHook pvrHook, IRecordingDeviceDestination destination,
			IPvrRecordingFormat format, RecordingQuality quality, IPvrChannelDescriptor channelDescriptor, PvrAudioFormat audioFormat)
		{
			// With no format, FileAudio is used and the passed quality is replaced by Auto.
			if(format == null)
			{
				format = FileAudio.Instance;
				quality = RecordingQuality.Auto;
			}

			tagAnalogVideoStandard videoStandard = FormatHelper.GetVideoStandard(channelDescriptor);
			IParameters parameters = GetParameters(pvrHook.Pvr);
			// If no known file destination is found, nothing is set. Otherwise source parameters
			// are written before compressor parameters, both into the same parameter set.
			if(parameters != null)
			{
				format.SetSourceParameters(parameters, quality, videoStandard, audioFormat);
				format.SetCompressorParameters(parameters, quality, videoStandard, audioFormat);
			}
		}

		private IParameters GetParameters(IPvr pvr)
		{
			// Names are tried in a fixed order, and the first one whose lookup and Parameters read
			// succeed wins; any exception just moves on to the next name. For example, with only
			// Mpeg2PsFileRenderer present, the first three attempts fail and the fourth returns;
			// with none present, the result is null.
			try
			{
				return pvr.Destinations["FileWriter"].Parameters;
			}
			catch{}
			
			try
			{
				return pvr.Destinations["DivXFileRenderer"].Parameters;
			}
			catch{}
			
			try
			{
				return pvr.Destinations["DvdRtDestination"].Parameters;
			}
			catch{}
			
			try
			{
				return pvr.Destinations["Mpeg2PsFileRenderer"].Parameters;
			}
			catch{}
			
			try
			{
				return pvr.Destinations["MPAFileRenderer"].Parameters;
			}
			catch{}
			
			return null;
		}
		
		public bool CanAcceptEPGMode(EPGDecoderMode mode)
		{
			// No EPG mode is accepted, yet GetEPGContent still returns the event-list content
			// value if asked.
			return false;
		}
		
		public virtual tagEpgContent GetEPGContent(EPGDecoderMode mode)
		{
			return tagEpgContent.LDE_CONTENT_EVENTLIST;
		}
		
		public bool CanSupportChannelFinderCalibration
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// The teletext and EPG flags are virtual, so a derived device can turn them on.
		/// CanSupportChannelFinderCalibration and CanSupportLNBConfiguration are not virtual.
		/// </summary>
		public virtual bool CanSupportTeletext
		{
			get
			{
				return false;
			}
		}

		public virtual bool CanSupportEPG
		{
			get
			{
				return false;
			}
		}

		public bool CanSupportLNBConfiguration
		{
			get
			{
				return false;
			}
		}
		
        public override bool CanSupportChannelCreation
        {
            get
            {
                return true;
            }
        }

		public bool IsDisplayObject(object obj)
		{
			return false;
		}

		public IPvrChannelDescriptor CreateChannelDescriptor(PvrComponent pvrComponent)
		{
			return new FMRadioPvrChannelDescriptor(pvrComponent);
		}
		
		public IPvrChannelDescriptor CreateChannelDescriptor(PvrComponent pvrComponent, IGetSetParamDisp paramDisp, PvrTunerScanMode scanMode)
		{
			return new FMRadioPvrChannelDescriptor(pvrComponent, paramDisp, scanMode);
		}
		
		public IChannelDescriptorEditor CreateChannelDescriptorEditor(PvrComponent pvrComponent, int antennaIndex)
		{
			return new FMRadioPvrChannelDescriptorEditor(pvrComponent, antennaIndex);
		}
		
		public virtual IChannelFinder CreateChannelFinder(PvrComponent pvrComponent, int antennaIndex)
		{
			return new ChannelFinder(pvrComponent, antennaIndex);
		}

		#endregion IPvrDeviceConfiguration Members
	}
}
