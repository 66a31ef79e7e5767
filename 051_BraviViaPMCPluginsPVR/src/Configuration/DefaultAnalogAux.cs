/*
 * Adapts the analog configuration to a reduced variant: one scan settings entry, no teletext, no
 * EPG and no EPG hash key. Its player settings list carries a video standard that mirrors a
 * sibling analog tuner in the same component group. PlayerSettingsAnalogAux subscribes to that
 * sibling's video standard and country code properties and recomputes its own standard when either
 * changes. DefaultAnalogAux writes that standard to the tuner after each input switch. On preview
 * it writes the channel's standard and source parameters from a shared FileMPEG format.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;

using BraviVia.PMC.Base;
using Base = BraviVia.PMC.Base;

//using BraviVia.PMC.Plugins.PVR.MediaItems; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.Record;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Plugins.PVR.Properties;
using BraviVia.PMC.Plugins.PVR.RecordingFormats;
using BraviVia.PMC.Plugins.PVR.RecordingDestinations;

using Interop.TaldeVel;
using Interop.PcleEpgDecoderLib;
using Interop.PcleDvdRtDestinationLib;
using System.Collections;
using BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR.Configuration
{
  public class PlayerSettingsAnalogAux : PlayerSettingsAnalog
  {
    /// <summary>
    /// Own copy of the standard, keyed by this component's FullName, overwritten by
    /// UpdateTVStandard.
    /// </summary>
    private AnalogVideoStandardProperty _tvStandard;

    private PvrComponent _pvrComponent;

    /// <summary>
    /// With several analog siblings, handlers stay attached to all of them, but these fields point
    /// to the last one found.
    /// </summary>
    private AnalogVideoStandardProperty _boundTVStandard = null;
    private CountryCodeProperty _boundCountryCodeProperty = null;

    public PlayerSettingsAnalogAux(PvrComponent pvrComponent)
      : base(pvrComponent)
    {
      _tvStandard = new AnalogVideoStandardProperty(pvrComponent.FullName);
      Add(_tvStandard);

      _pvrComponent = pvrComponent;

      // This this the only place, in the current PMC architecture,
      // where we can connect to the analog TV tuner settings without creating a depedency to the 
      // configuration object of the analog TV tuner
      ConnectToAnalogTunerSettings();
    }

    [Browsable(false)]
    public tagAnalogVideoStandard VideoStandard
    {
      get { return _tvStandard.AnalogVideoStandard; }
    }

    /// <summary>
    /// Binds to every other component whose lowercased TunerName contains analog. Any exception,
    /// for example from a null Group, is swallowed so construction still succeeds.
    /// </summary>
    private void ConnectToAnalogTunerSettings()
    {
      try
      {
        // We have to look across the components of the group to find the analog tv tuner
        // This is the only place, in the current PMC architecture,
        // where we can connect to the analog TV tuner settings without creating a depedency to the 
        // configuration object of the analog TV tuner
        if (_pvrComponent.Group.Components != null)
        {
          PvrComponent pvrComponent;
          foreach (Object component in _pvrComponent.Group.Components)
          {
            pvrComponent = (component as PvrComponent);
            if (pvrComponent != null && pvrComponent != _pvrComponent && pvrComponent.TunerName.ToLower().IndexOf("analog") >= 0)
            {
              ConnectToAnalogTunerSettings(pvrComponent);
            }
          }
        }
      }
      catch {}
    }
    private void ConnectToAnalogTunerSettings(PvrComponent pvrComponent)
    {
      try
      {
        // Each video standard or country code property in the sibling's scan settings gets
        // UpdateTVStandard as its ValueChanged handler.
        IEnumerable element = pvrComponent.Configuration.ScanSettings as IEnumerable;
        foreach (Object o in element)
        {
          if (o is AnalogVideoStandardProperty)
          {
            (o as AnalogVideoStandardProperty).ValueChanged += new EventHandler(UpdateTVStandard);
            _boundTVStandard = (o as AnalogVideoStandardProperty);
          }
          else if (o is CountryCodeProperty)
          {
            (o as CountryCodeProperty).ValueChanged += new EventHandler(UpdateTVStandard);
            _boundCountryCodeProperty = (o as CountryCodeProperty);
          }
        }
        // Initial sync, so the standard is right before any change event fires.
        UpdateTVStandard(null, EventArgs.Empty);
      }
      catch {}
    }

    /// <summary>
    /// The sibling's standard is copied first. Only when the result is AnalogVideo_None and a
    /// country code exists does the country's default fill it. Apply commits the value either way.
    /// </summary>
    private void UpdateTVStandard(object sender, EventArgs value)
    {
      if (_boundTVStandard != null)
      {
        _tvStandard.Value = _boundTVStandard.Value;
      }
      if (_boundCountryCodeProperty != null && _boundCountryCodeProperty.CountryCode != null && _tvStandard.AnalogVideoStandard == tagAnalogVideoStandard.AnalogVideo_None)
      {
        _tvStandard.Value = _boundCountryCodeProperty.CountryCode.DefaultVideoStandard;
      }
      _tvStandard.Apply();
    }
  }

  public abstract class DefaultAnalogAux : DefaultAnalog
  {

    /// <summary>
    /// Fills the scan and player fields first, so the base call, which skips non-null fields, only
    /// creates device and recorder settings.
    /// </summary>
    public override void InitializeSettings(PvrHook pvrHook)
    {
      if (_scanSettings == null)
      {
        _scanSettings = new ScanSettingsAnalog[1];
        _scanSettings[0] = new ScanSettingsAnalog(pvrHook.PvrComponent, 0);
        InitializeSettings(_scanSettings[0], pvrHook);
      }
      if (_playerSettings == null)
      {
        _playerSettings = new PlayerSettingsAnalogAux(pvrHook.PvrComponent);
        InitializeSettings(_playerSettings, pvrHook);
      }
      base.InitializeSettings(pvrHook);
    }
    public override void ConfigureTuner(PvrHook pvrHook, int tuner)
    {
      base.ConfigureTuner(pvrHook, tuner);
      try
      {
        // The standard comes from the hook's player settings list, after the base call has
        // switched the input.
        AnalogVideoStandardProperty analogVideoStandardProperty = GetProperty(pvrHook.Configuration.PlayerSettings, typeof(AnalogVideoStandardProperty)) as AnalogVideoStandardProperty;
        if (analogVideoStandardProperty != null)
        {
          IGetSetParamDisp propertyHandler = pvrHook.Tuner as IGetSetParamDisp;
          if (propertyHandler != null)
          {
            PTrace.D2(PTraceConfig.DefaultTraceModule, "SetVideoStandard for " + pvrHook.PvrComponent.FullName + " to " + analogVideoStandardProperty.AnalogVideoStandard);
            propertyHandler.SetLongParam(AnalogVideoModeParameter,(int)analogVideoStandardProperty.AnalogVideoStandard);
          }
        }
      }
      catch{}
    }
    /// <summary>
    /// Static, so one lazily created FileMPEG is shared by all instances.
    /// </summary>
    private static IPvrRecordingFormat _previewFormat = null;

    /// <summary>
    /// After the base Null graph, writes the channel's standard to the tuner and High-quality MPEG
    /// source parameters. Other errors are logged, not thrown.
    /// </summary>
    public override void ConfigurePreview(PvrHook pvrHook, IPvrChannelDescriptor channelDescriptor, bool scanRenderer)
    {
      base.ConfigurePreview(pvrHook, channelDescriptor, scanRenderer);
      if (pvrHook == null) return;
      try
      {
        if (_previewFormat == null)
        {
          _previewFormat = new FileMPEG();
        }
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

        _previewFormat.SetSourceParameters(pvrHook.Pvr.Source.Parameters, RecordingQuality.High, videoStandard, PvrAudioFormat.MPEG);
      }
      catch (Exception ex)
      {
        PTrace.DERR(ex);
      }
    }

    /// <summary>
    /// Returns the first entry whose runtime type FullName equals the given one exactly, so
    /// subclasses don't match. A non-ArrayList input gives null.
    /// </summary>
    private IProperty GetProperty(Object obj, Type type)
    {
      ArrayList list = obj as ArrayList;
      if (list != null)
      {
        foreach (Object o in list)
        {
          if (o.GetType().FullName == type.FullName)
            return o as IProperty;
        }
      }
      return null;
    }
    public override bool CanSupportTeletext
    {
      get { return false; }
    }
    public override bool CanSupportEPG
    {
      get { return false; }
    }
    public override string GetEPGChannelHashKey(int cnid, int sid, int tsid, int onid)
    {
      return null;
    }
  }
}
