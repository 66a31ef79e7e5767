/*
 * Accepts a tuner source whose name matches either of two fixed patterns and otherwise leaves all
 * PVR behaviour to the DefaultDVBS base class. Every IPvrConfiguration member is implemented
 * explicitly and only forwards to the same-named base member.
 */
using System;
using BraviVia.PMC.Plugins.PVR;
using BraviVia.PMC.Plugins.PVR.Configuration;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTV400e
{
  public class Configuration : DefaultDVBS, IPvrConfiguration
  {
    /// <summary>
    /// The answer depends on sourceName alone, and tunerName is ignored; a null sourceName throws
    /// from IndexOf.
    /// </summary>
    public PvrConfigurationAcceptType CanAccept(string sourceName, string tunerName)
    {
      if (sourceName.IndexOf("PCTV 400") >= 0) return PvrConfigurationAcceptType.FullSupport;
      // This check runs only when the substring test above fails, and it needs an exact,
      // case-sensitive match of the whole name.
      if (sourceName == @"Elreno PMC 400") return PvrConfigurationAcceptType.FullSupport;

      return PvrConfigurationAcceptType.NotSupported;
    }

    #region IPvrConfiguration Members

    /// <summary>
    /// These explicit implementations are reachable only through an IPvrConfiguration reference, so
    /// changes to DefaultDVBS alter this device directly.
    /// </summary>
    bool IPvrConfiguration.CanAcceptEPGMode(EPGDecoderMode mode)
    {
      return base.CanAcceptEPGMode(mode);
    }

    void IPvrConfiguration.ConfigureScan(PvrHook hook, int antennaIndex)
    {
      base.ConfigureScan(hook, antennaIndex);
    }

    IChannelDescriptorEditor IPvrConfiguration.CreateChannelDescriptorEditor(PvrComponent component, int antennaIndex)
    {
      return base.CreateChannelDescriptorEditor(component, antennaIndex);
    }

    bool IPvrConfiguration.CanSupportChannelFinderCalibration
    {
      get { return base.CanSupportChannelFinderCalibration; }
    }

    bool IPvrConfiguration.CanSupportLNBConfiguration
    {
      get { return base.CanSupportLNBConfiguration; }
    }


    /// <summary>
    /// The base settings objects are returned unchanged.
    /// </summary>
    object IPvrConfiguration.DeviceSettings
    {
      get { return base.DeviceSettings; }
    }
    object IPvrConfiguration.ScanSettings
    {
      get { return base.ScanSettings; }
    }
    object IPvrConfiguration.PlayerSettings
    {
      get { return base.PlayerSettings; }
    }
    object IPvrConfiguration.RecorderSettings
    {
      get { return base.RecorderSettings; }
    }
    #endregion
  }
}
