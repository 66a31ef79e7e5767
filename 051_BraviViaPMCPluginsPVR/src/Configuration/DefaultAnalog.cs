/*
 * Configures an analog capture device for each use. It builds and restores the device, scan,
 * player and recorder settings lists once. For preview, timeshift, recording and scanning it picks
 * the compressor, buffer and decompressor on the hook's Pvr by name, adds a renderer or
 * destination, and writes the channel's video standard to the tuner. InitializeSettings fills the
 * shared settings fields that ConfigureScan and the getters read, so it has to run first.
 * ConfigureQuality reads the chosen compressor and destinations already in Pvr.Destinations, so it
 * runs after the graph is built.
 */
using System;
using System.IO;
using BraviVia.QUASL;

using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Record;
using BraviVia.LORRETOR.Base.Record;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Plugins.PVR.RecordingFormats;
using BraviVia.PMC.Plugins.PVR.RecordingDestinations;

using Interop.TaldeVel;
using Interop.PcleEpgDecoderLib;
using Interop.PcleDvdRtDestinationLib;

using BraviVia.PMC.Plugins.PVR.Properties;

namespace BraviVia.PMC.Plugins.PVR.Configuration
{
  public abstract class DefaultAnalog : ConfigurationBase
  {
    /// <summary>
    /// Parameter id used with SetLongParam on the tuner each time a video standard is written; the
    /// value sent is the tagAnalogVideoStandard cast to int.
    /// </summary>
    protected const int AnalogVideoModeParameter = 16416;

    /// <summary>
    /// One entry per antenna, indexed by the antennaIndex that ConfigureScan receives.
    /// </summary>
    protected ScanSettingsAnalog[] _scanSettings;
    protected PlayerSettingsAnalog _playerSettings;
    protected RecorderSettingsAnalog _recorderSettings;
    protected DefaultDeviceSettings _deviceSettings;

    /// <summary>
    /// Creates a settings list only while its field is still null, so repeated calls keep the
    /// existing objects. Subclasses that fill some fields first keep theirs too. Each new list is
    /// restored through the protected overload; for scan settings only the entry at index 0 is
    /// restored here.
    /// </summary>
    public virtual void InitializeSettings(PvrHook pvrHook)
    {
      if (_deviceSettings == null)
      {
        _deviceSettings = new DefaultDeviceSettings(pvrHook.PvrComponent);
        InitializeSettings(_deviceSettings, pvrHook);
      }
      if (_scanSettings == null)
      {
        _scanSettings = new ScanSettingsAnalogTV[AntennaCount];
        for (int i = 0; i < _scanSettings.Length; i++)
          _scanSettings[i] = new ScanSettingsAnalogTV(pvrHook.PvrComponent, i);
        InitializeSettings(_scanSettings[0], pvrHook);
      }
      if (_playerSettings == null)
      {
        _playerSettings = new PlayerSettingsAnalog(pvrHook.PvrComponent);
        InitializeSettings(_playerSettings, pvrHook);
      }
      if (_recorderSettings == null)
      {
        _recorderSettings = new RecorderSettingsAnalog(pvrHook.PvrComponent);
        InitializeSettings(_recorderSettings, pvrHook);
      }
    }
    /// <summary>
    /// Restore runs between Connect and Disconnect, so the list is attached to the hook only while
    /// its stored values load.
    /// </summary>
    protected virtual void InitializeSettings(PvrPropertyList settings, PvrHook pvrHook)
    {
      settings.Connect(pvrHook);
      settings.Restore();
      settings.Disconnect();
    }

    /// <summary>
    /// Takes input number tuner from the source's Inputs, which requires the source to be an
    /// IDeviceSource and the index to exist. SetInput is called only when no input is active or the
    /// active one has a different Name, so asking again for the current input does not switch.
    /// </summary>
    private void ConfigureTuner(IPvr pvr, int tuner)
    {
      IDeviceSource devicesource = pvr.Source as IDeviceSource;
      IInput input = devicesource.Inputs[tuner];
      if (devicesource.CurrentInput == null || devicesource.CurrentInput.Name != input.Name)
        devicesource.SetInput(input);
    }

    public virtual void ConfigureTuner(PvrHook pvrHook, int tuner)
    {
      ConfigureTuner(pvrHook.Pvr, tuner);
    }

    #region ISettings implementation
    public object DeviceSettings
    {
      get { return _deviceSettings; }
    }
    public object ScanSettings
    {
      get { return _scanSettings; }
    }
    public object PlayerSettings
    {
      get { return _playerSettings; }
    }
    public object RecorderSettings
    {
      get { return _recorderSettings; }
    }
    #endregion

    #region IConfiguration implementation
    /// <summary>
    /// Live view without encoding: Null compressor, buffer and decompressor, then AddScanRenderer
    /// when scanRenderer is true, otherwise AddAVRenderer. The channel descriptor is not used.
    /// </summary>
    public virtual void ConfigurePreview(PvrHook pvrHook, IPvrChannelDescriptor channelDescriptor, bool scanRenderer)
    {
      pvrHook.Pvr.Compressor = pvrHook.Pvr.AvailableCompressors["NullCompressor"];
      pvrHook.Pvr.Buffer = pvrHook.Pvr.AvailableBuffers["NullBuffer"];
      pvrHook.Pvr.Decompressor = pvrHook.Pvr.AvailableDecompressors["NullDecompressor"];
      if (scanRenderer)
        AddScanRenderer(pvrHook);
      else
        AddAVRenderer(pvrHook);
    }

    /// <summary>
    /// Chains the MPEG compressor, buffer and decompressor, applies buffer quality for the
    /// channel's standard and adds an audio/video renderer. It then writes the standard to the
    /// tuner if the tuner implements IGetSetParamDisp, swallowing any failure so setup completes.
    /// Finally it traces the buffer's Directory and Size.
    /// </summary>
    public virtual void ConfigureTimeshift(PvrHook pvrHook, IPvrChannelDescriptor channelDescriptor)
    {
      tagAnalogVideoStandard videoStandard;
      videoStandard = FormatHelper.GetVideoStandard(channelDescriptor);

      pvrHook.Pvr.Compressor = pvrHook.Pvr.AvailableCompressors["MPEGCompressor"];
      pvrHook.Pvr.Buffer = pvrHook.Pvr.AvailableBuffers["MPEGBuffer"];
      
      QualitySettingsMPEGBuffer.Apply(pvrHook.Pvr, videoStandard);

      
      pvrHook.Pvr.Decompressor = pvrHook.Pvr.AvailableDecompressors["MPEGDecompressor"];

      AddAVRenderer(pvrHook);

      //set videostandard every time
      try
      {
        IGetSetParamDisp pPropertyHandler = pvrHook.Tuner as IGetSetParamDisp;
        if (pPropertyHandler != null)
        {
          pPropertyHandler.SetLongParam(AnalogVideoModeParameter, (int)videoStandard);
        }
      }
      catch
      {
      }
      PTrace.D2(PTraceConfig.DefaultTraceModule, "TimeshiftPath:" + pvrHook.Pvr.Buffer.Parameters["Directory"].Value.ToString());
      PTrace.D2(PTraceConfig.DefaultTraceModule, "TimeshiftSize:" + pvrHook.Pvr.Buffer.Parameters["Size"].Value.ToString());
    }

    /// <summary>
    /// Accepts exactly the two destination types that ConfigureRecording builds a graph for.
    /// </summary>
    public virtual bool CanAcceptDeviceDestination(IRecordingDeviceDestination destination, object objectToRecord)
    {
      if (destination is FileRecordingDeviceDestination) return true;
      if (destination is DVDRecordingDeviceDestination) return true;
     
      return false;
    }

    /// <summary>
    /// For any other destination type nothing changes. Both branches use the MPEG compressor and
    /// decompressor and add an audio/video renderer. Both fetch the destination named by the format
    /// for this component, add it to Pvr.Destinations and write the channel's standard to the
    /// tuner, ignoring errors.
    /// </summary>
    public virtual void ConfigureRecording(PvrHook pvrHook, IRecordingDeviceDestination destination, IPvrRecordingFormat format, IPvrChannelDescriptor channelDescriptor)
    {
      if (destination is FileRecordingDeviceDestination)
      {
        pvrHook.Pvr.Compressor = pvrHook.Pvr.AvailableCompressors["MPEGCompressor"];
        // A file recording uses NullBuffer, and the file destination gets its path from the
        // FileRecordingDeviceDestination.
        pvrHook.Pvr.Buffer = pvrHook.Pvr.AvailableBuffers["NullBuffer"];
        pvrHook.Pvr.Decompressor = pvrHook.Pvr.AvailableDecompressors["MPEGDecompressor"];

        AddAVRenderer(pvrHook);

        FileRecordingDeviceDestination fileDestination = destination as FileRecordingDeviceDestination;
        IFileDestination pce = pvrHook.Pvr.AvailableDestinations[format.GetDestinationName(pvrHook.PvrComponent)] as IFileDestination;
        pce.SetFile(fileDestination.Filename);

        pvrHook.Pvr.Destinations.Add((IDestination)pce);
        tagAnalogVideoStandard videoStandard;
        videoStandard = FormatHelper.GetVideoStandard(channelDescriptor);
        //set videostandard every time
        try
        {
          IGetSetParamDisp pPropertyHandler = pvrHook.Tuner as IGetSetParamDisp;
          if (pPropertyHandler != null)
          {
            pPropertyHandler.SetLongParam(AnalogVideoModeParameter, (int)videoStandard);
          }
        }
        catch
        {
        }

        
      }

      if (destination is DVDRecordingDeviceDestination)
      {
        
        pvrHook.Pvr.Compressor = pvrHook.Pvr.AvailableCompressors["MPEGCompressor"];
        // A DVD recording keeps the MPEG buffer and its quality settings; the destination gets no
        // file path but PrepareDestination runs after it is added.
        pvrHook.Pvr.Buffer = pvrHook.Pvr.AvailableBuffers["MPEGBuffer"];

        tagAnalogVideoStandard videoStandard;
        videoStandard = FormatHelper.GetVideoStandard(channelDescriptor);

        QualitySettingsMPEGBuffer.Apply(pvrHook.Pvr, videoStandard);

        pvrHook.Pvr.Decompressor = pvrHook.Pvr.AvailableDecompressors["MPEGDecompressor"];
        
        AddAVRenderer(pvrHook);

        IDvdRtDestination pceDvd = pvrHook.Pvr.AvailableDestinations[format.GetDestinationName(pvrHook.PvrComponent)] as IDvdRtDestination;
        pvrHook.Pvr.Destinations.Add(pceDvd as IDestination);
        (destination as DVDRecordingDeviceDestination).PrepareDestination(pvrHook);

        try
        {
          
          IGetSetParamDisp pPropertyHandler = pvrHook.Tuner as IGetSetParamDisp;
          if (pPropertyHandler != null)
          {
            pPropertyHandler.SetLongParam(AnalogVideoModeParameter, (int)videoStandard);
          }
        }
        catch
        {
        }
      }

    }
    /// <summary>
    /// Sets up one antenna for a scan: country code and input type come from its scan settings, so
    /// antennaIndex must be inside _scanSettings. If the inner tuner is not an IAnalogTvTuner, the
    /// method returns before touching anything. Otherwise audio is muted as the last step.
    /// </summary>
    public virtual void ConfigureScan(PvrHook pvrHook, int antennaIndex)
    {
      IAnalogTvTuner analogtv = pvrHook.Tuner.Tuner as IAnalogTvTuner;
      if (analogtv == null)
      {
        return;
      }
      analogtv.SetCountryCode(_scanSettings[antennaIndex].CountryCode.Code);
      analogtv.SetInputType(_scanSettings[antennaIndex].InputType);
      pvrHook.AudioController.Mute = true;
    }
    public virtual void ConfigureAudio(PvrHook pvrHook)
    {
      AudioConfiguration audioConfiguration = new AudioConfiguration();
      audioConfiguration.ConfigureAudio(pvrHook);
    }

    /// <summary>
    /// Pushes quality into the graph already built. The format writes source and compressor
    /// parameters where those objects expose them. It also sets properties on DivX, MP4 and DVD
    /// destinations already in Pvr.Destinations. Errors in the destination steps are swallowed.
    /// </summary>
    public virtual void ConfigureQuality(PvrHook pvrHook,
      IRecordingDeviceDestination destination,
      IPvrRecordingFormat format,
      RecordingQuality quality,
      IPvrChannelDescriptor channelDescriptor,
      PvrAudioFormat audioFormat)
    {
      if (format==null)
      {
        format =FileMPEG.Instance;
        // A null format means timeshift: FileMPEG and the stored timeshift quality replace the
        // arguments. With a non-null format, the caller's quality is used unchanged.
        quality = GetTimeshiftQuality(pvrHook.PvrComponent, format);
      }


      tagAnalogVideoStandard videoStandard;
      videoStandard = FormatHelper.GetVideoStandard(channelDescriptor);

      //set source parameters
      IParameters sourceParameters = pvrHook.Pvr.Source.Parameters;
      if (sourceParameters != null)
      {
        PTrace.D1(PTraceConfig.RecorderTraceModule, "set quality to Source");
        format.SetSourceParameters(sourceParameters, quality, videoStandard, audioFormat);
      }
      // set compressor parameters
      IParameters encoderParameters = pvrHook.Pvr.Compressor.Parameters;
      if (encoderParameters != null)
      {
        PTrace.D1(PTraceConfig.RecorderTraceModule, "set quality to Compressor");
        format.SetCompressorParameters(encoderParameters, quality, videoStandard, audioFormat);
      }
      // Case-sensitive substring test on the format's destination name. A match makes the
      // destination object itself receive source, compressor and destination settings.
      if (format.GetDestinationName(pvrHook.PvrComponent).IndexOf("DivX") >= 0 ||
          format.GetDestinationName(pvrHook.PvrComponent).IndexOf("MP4") >= 0)
      {
        PTrace.D1(PTraceConfig.RecorderTraceModule, "set quality to DivXFileRenderer");
        try
        {
          PTrace.D1(PTraceConfig.RecorderTraceModule, "get destination: " + format.GetDestinationName(pvrHook.PvrComponent));
          IDestination outp = pvrHook.Pvr.Destinations[format.GetDestinationName(pvrHook.PvrComponent)];
          if (outp != null && outp.Parameters != null)
          {
            format.SetSourceParameters(outp.Parameters, quality, videoStandard, audioFormat);
            format.SetCompressorParameters(outp.Parameters, quality, videoStandard, audioFormat);
            format.SetDestinationProperties(outp, quality, videoStandard, audioFormat);
          }
          else
          {
            PTrace.D1(PTraceConfig.RecorderTraceModule, (outp == null ? "no destination" : "destination has no parameters"));
          }
        }
        catch
        {}
      }
      if (destination is DVDRecordingDeviceDestination)
      {
          PTrace.D1(PTraceConfig.RecorderTraceModule, "set quality to DvdRtDestination");
          try
          {
              // Found by the fixed name DvdRtDestination rather than the format's name, and only
              // destination properties are set.
              IDestination outp = pvrHook.Pvr.Destinations["DvdRtDestination"];
              if (outp != null && outp.Parameters != null)
              {
                  format.SetDestinationProperties(outp, quality, videoStandard, audioFormat);
              }
              else
              {
                  PTrace.D1(PTraceConfig.RecorderTraceModule, (outp == null ? "no destination" : "destination has no parameters"));
              }
          }
          catch
          {}
      }
    }

    /// <summary>
    /// The settings key follows the lowercased FullName: one containing "composite" reads
    /// Capture.Composite1, "svideo" reads Capture.SVideo1, any other reads Capture.Quality. The
    /// stored quality survives only if the format's SupportedQualities contains it. Otherwise, and
    /// when that list is null or empty, BestQuality is returned.
    /// </summary>
    private RecordingQuality GetTimeshiftQuality(PvrComponent pvrComponent, IRecordingFormat format)
    {

      RecordingQuality quality = RecordingQuality.BestQuality;

      string tempString = "Capture.Quality";

      if (pvrComponent.FullName.ToLower().IndexOf("composite") >= 0)
      {
        tempString = "Capture.Composite1";
      }
      else if (pvrComponent.FullName.ToLower().IndexOf("svideo") >= 0)
      {
        tempString = "Capture.SVideo1";
      }

      quality = SettingsHelper.GetRecordingQuality(quality, tempString);

      RecordingQuality[] supportedQualities = format.SupportedQualities;
      if (supportedQualities != null && supportedQualities.Length > 0)
      {
        foreach (RecordingQuality q in supportedQualities)
          if (q == quality) return quality;
      }
      return RecordingQuality.BestQuality;
    }
    /// <summary>
    /// Accepts every mode except Cleanup.
    /// </summary>
    public virtual bool CanAcceptEPGMode(EPGDecoderMode mode)
    {
      if (mode == EPGDecoderMode.Cleanup)
        return false;
      return true;
    }
    public virtual tagEpgContent GetEPGContent(EPGDecoderMode mode)
    {
      return tagEpgContent.SDNowNext;
    }
    public bool CanSupportChannelFinderCalibration
    {
      get { return false; }
    }
    public virtual bool CanSupportTeletext
    {
      get { return true; }
    }
    public virtual bool CanSupportEPG
    {
      get { return true; }
    }
    /// <summary>
    /// Only cnid identifies the channel, so cnid 7 gives "7" whatever sid, tsid and onid are.
    /// </summary>
    public override string GetEPGChannelHashKey(int cnid, int sid, int tsid, int onid)
    {
      return cnid.ToString();
    }
    public bool CanSupportLNBConfiguration
    {
      get { return false; }
    }

    public override bool CanSupportChannelCreation
    {
      get { return true; }
    }

    public bool IsDisplayObject(Object obj)
    {
      return true;
    }

    public IPvrChannelDescriptor CreateChannelDescriptor(PvrComponent pvrComponent)
    {
      return new AnalogTVPvrChannelDescriptor(pvrComponent);
    }
    public IPvrChannelDescriptor CreateChannelDescriptor(PvrComponent pvrComponent, IGetSetParamDisp paramDisp, PvrTunerScanMode scanMode)
    {
      return new AnalogTVPvrChannelDescriptor(pvrComponent, paramDisp, scanMode);
    }
    /// <summary>
    /// Tuner names containing composite or svideo, compared in lower case, get null instead of an
    /// editor, so callers must handle null.
    /// </summary>
    public IChannelDescriptorEditor CreateChannelDescriptorEditor(PvrComponent pvrComponent, int antennaIndex)
    {
      string fn = pvrComponent.TunerName.ToLower();
      if (fn.IndexOf("composite") >= 0 || fn.IndexOf("svideo") >= 0)
      {
        return null;
      }
      return new AnalogPvrChannelDescriptorEditor(pvrComponent, antennaIndex);
    }
    public virtual IChannelFinder CreateChannelFinder(PvrComponent pvrComponent, int antennaIndex)
    {
      return new ChannelFinder(pvrComponent, antennaIndex);
    }
    #endregion
  }
}
