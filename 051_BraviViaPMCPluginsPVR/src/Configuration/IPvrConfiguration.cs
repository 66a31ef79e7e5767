using Interop.TaldeVel;
using Interop.PcleEpgDecoderLib;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Plugins.PVR.RecordingFormats;

namespace BraviVia.PMC.Plugins.PVR.Configuration
{
	/// <summary>
	/// Enumeration for placement of channel descriptor.
	/// </summary>
	public enum PvrConfigurationAcceptType
	{
		/// <summary>
		/// Not supported.
		/// </summary>
		NotSupported,
		/// <summary>
		/// Generic support.
		/// </summary>
		GenericSupport,
		/// <summary>
		/// Full suppport.
		/// </summary>
		FullSupport
	}

	/// <summary>
	/// IPvrConfiguration interface.
	/// </summary>
	public interface IPvrConfiguration
	{
		/// <summary>
		/// Get channel finder calibration support.
		/// </summary>
		bool CanSupportChannelFinderCalibration{get;}
		/// <summary>
		/// Get Teletext capability.
		/// </summary>
		bool CanSupportTeletext{get;}
		/// <summary>
		/// Get the LNC configuration capability.
		/// </summary>
		bool CanSupportLNBConfiguration{get;}
		/// <summary>
		/// Get EPG capability.
		/// </summary>
		bool CanSupportEPG{get;}
		/// <summary>
		/// Returns true if the implementation can create new channels.
		/// </summary>
		bool CanSupportChannelCreation{get;}
		/// <summary>
		/// Gets the number of antennas this configuration utilizes
		/// </summary>
		int AntennaCount{get;}

		/// <summary>
		/// Can this configuration accept this source name and tuner name?
		/// </summary>
		/// <param name="sourceName">The source name.</param>
		/// <param name="tunerName">The tuner name.</param>
		/// <returns>The acception type.</returns>
		PvrConfigurationAcceptType CanAccept(string sourceName, string tunerName);
		/// <summary>
		/// Can it configure to accept this device destination.
		/// </summary>
		/// <param name="destination">The device destination.</param>
		/// <param name="objectToRecord">The object to record.</param>
		/// <returns>True if can accept destination.</returns>
		bool CanAcceptDeviceDestination(IRecordingDeviceDestination destination, object objectToRecord);
		/// <summary>
		/// Is this type of object display oriented.
		/// </summary>
		/// <param name="currentObject">The current object.</param>
		/// <returns>True if display object.</returns>
		bool IsDisplayObject(object currentObject);
		/// <summary>
		/// Get the EPG content.
		/// </summary>
		/// <param name="mode">The EPG decoder mode.</param>
		/// <returns>The EPG content.</returns>
		tagEpgContent GetEPGContent(EPGDecoderMode mode);
		/// <summary>
		/// Can it accept this EPG decoder mode?
		/// </summary>
		/// <param name="mode">The EPG decoder mode.</param>
		/// <returns>True if can accept EPG mode.</returns>
		bool CanAcceptEPGMode(EPGDecoderMode mode);
		/// <summary>
		/// Get the group name of the recorder.
		/// </summary>
		/// <param name="pvrComponent">The PVR recorder.</param>
		/// <returns>The group name.</returns>
		string GetComponentGroupName(PvrComponent pvrComponent);
		/// <summary>
		/// Get the device name.
		/// </summary>
		/// <param name="pvrComponent">The PVR Recorder.</param>
		/// <returns>The device name.</returns>
		string GetDeviceName(PvrComponent pvrComponent);
		/// <summary>
		/// Get the EPG channel hash key.
		/// </summary>
		/// <param name="cnid">The CNID.</param>
		/// <param name="sid">The SID.</param>
		/// <param name="tsid">The TSID.</param>
		/// <param name="onid">The ONID.</param>
		/// <returns>The EPG channel hash key.</returns>
		string GetEPGChannelHashKey(int cnid, int sid, int tsid, int onid);

		/// <summary>
		/// Configure tuner bandwidthfor a source input index.
		/// </summary>
		/// <param name="pvrHook">The PVR hook.</param>
		/// <param name="tunerIndex">The tuner input index.</param>
		void ConfigureTuner(PvrHook pvrHook, int tunerIndex);
		/// <summary>
		/// Configure a preview.
		/// </summary>
		/// <param name="pvrHook">The PVR hook.</param>
		/// <param name="channelDescriptor">The channel descriptor.</param>
		/// <param name="scanRenderer">True if scan renderer.</param>
		void ConfigurePreview(PvrHook pvrHook, IPvrChannelDescriptor channelDescriptor, bool scanRenderer);
		/// <summary>
		/// Configure a timeshift.
		/// </summary>
		/// <param name="pvrHook">The PVR hook.</param>
		/// <param name="channelDescriptor">The channel descriptor.</param>
		void ConfigureTimeshift(PvrHook pvrHook, IPvrChannelDescriptor channelDescriptor);
		/// <summary>
		/// Configure a scan.
		/// </summary>
		/// <param name="pvrHook">The PVR hook.</param>
		/// <param name="antennaIndex">The antenna index.</param>
		void ConfigureScan(PvrHook pvrHook, int antennaIndex);
		/// <summary>
		/// Configure audio to a PVR hook.
		/// </summary>
		/// <param name="pvrHook">The PVR hook.</param>
		void ConfigureAudio(PvrHook pvrHook);
		/// <summary>
		/// Configure recording.
		/// </summary>
		/// <param name="pvrHook">The PVR hook.</param>
		/// <param name="destination">The recording device destination.</param>
		/// <param name="format">The recording format.</param>
		/// <param name="channelDescriptor">The channel descriptor.</param>
		void ConfigureRecording(PvrHook pvrHook, IRecordingDeviceDestination destination, IPvrRecordingFormat format, IPvrChannelDescriptor channelDescriptor);
		/// <summary>
		/// Configure quality.
		/// </summary>
		/// <param name="pvr">The PVR hook.</param>
		/// <param name="destination">The recording device destination.</param>
		/// <param name="format">The recording format.</param>
		/// <param name="quality">The quality level.</param>
		/// <param name="channelDescriptor">The channel descriptor.</param>
		/// <param name="audioFormat">The PVR audio format.</param>
		void ConfigureQuality(PvrHook pvr, IRecordingDeviceDestination destination, IPvrRecordingFormat format, RecordingQuality quality, IPvrChannelDescriptor channelDescriptor, PvrAudioFormat audioFormat);
		/// <summary>
		/// Initialize settings in pvr configuration.
		/// </summary>
		/// <param name="pvrHook">The PVR hook.</param>
		void InitializeSettings(PvrHook pvrHook);
		/// <summary>
		/// Get the device settings.
		/// </summary>
		object DeviceSettings{get;}
		/// <summary>
		/// Get the scan settings.
		/// </summary>
		object ScanSettings{get;}
		/// <summary>
		/// Get the player settings.
		/// </summary>
		object PlayerSettings{get;}
		/// <summary>
		/// Get the recorder settings.
		/// </summary>
		object RecorderSettings{get;}

		/// <summary>
		/// Create a channel descriptor.
		/// </summary>
		/// <param name="pvrComponent">The PVR recorder.</param>
		/// <returns>The channel descriptor.</returns>
		IPvrChannelDescriptor CreateChannelDescriptor(PvrComponent pvrComponent);
		/// <summary>
		/// Create a channel descriptor.
		/// </summary>
		/// <param name="pvrComponent">The PVR recorder.</param>
		/// <param name="paramDisp">The parameters dispatcher.</param>
		/// <param name="scanMode">The scan mode.</param>
		/// <returns>The channel descriptor.</returns>
		IPvrChannelDescriptor CreateChannelDescriptor(PvrComponent pvrComponent, IGetSetParamDisp paramDisp, PvrTunerScanMode scanMode);
		/// <summary>
		/// Create a channel descriptor editor.
		/// </summary>
		/// <param name="pvrComponent">The PVR recorder.</param>
		/// <param name="antennaIndex">The antenna index.</param>
		/// <returns>The channel descriptor editor.</returns>
		IChannelDescriptorEditor CreateChannelDescriptorEditor(PvrComponent pvrComponent, int antennaIndex);
		/// <summary>
		/// Create a channel finder.
		/// </summary>
		/// <param name="pvrComponent">The PVR recorder.</param>
		/// <param name="antennaIndex">The antenna index.</param>
		/// <returns>The channel finder.</returns>
		IChannelFinder CreateChannelFinder(PvrComponent pvrComponent, int antennaIndex);
	}
}
