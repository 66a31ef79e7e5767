/*
 * Exposes recording quality and record level, stored per device name through SettingsHelper, with
 * fallbacks for unreadable values. Restore and Reset reload the settings manager after the base
 * list step, and Apply saves through it. RecorderSettingsAnalog keys by the component's FullName.
 */
using System;
using System.ComponentModel;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.Plugins.PVR.Configuration
{
  public class DefaultRecordingSettings : PvrPropertyList
  {
    /// <summary>
    /// Key for stored values; the constructor always overwrites this initial value.
    /// </summary>
    protected string _deviceName = "Analog";

    public DefaultRecordingSettings(string devicename)
    {
      _deviceName = devicename;
    }

    [Browsable(true)]
    [Category("Misc")]
    public RecordingQuality RecordingQuality
    {
      get
      {
        try
        {
          object v = SettingsHelper.GetValue("Capture.Quality", _deviceName);
          // Parsing ignores case. A missing, null or unknown stored value throws and falls back to
          // RecordingQuality.Normal.
          return (RecordingQuality)Enum.Parse(typeof(RecordingQuality), v.ToString(), true);
        }
        catch
        {
          // This default is not the same as the RecordingQuality.BestQuality that GetTimeshiftQuality
          // falls back to.
          return RecordingQuality.Normal;
        }
      }
      set
      {
        // Stored as the enum name, which the getter parses back ignoring case.
        SettingsHelper.SetValue("Capture.Quality", value.ToString(), _deviceName);
      }
    }

    [Browsable(true)]
    [Category("Misc")]
    public int RecordingVolume
    {
      get
      {
        try
        {
          object v = SettingsHelper.GetValue("Audio.RecordLevel", _deviceName);
          // A missing or non-integer stored value reads as 0.
          return int.Parse(v.ToString());
        }
        catch
        {
          return 0;
        }
      }
      set
      {
        SettingsHelper.SetValue("Audio.RecordLevel", value.ToString(), _deviceName);
      }
    }

    public override void Reset()
    {
      base.Reset();
      PmcSettingsManager m = PmcSettingsManager.GetInstance();
      m.GetPMCSettings();
    }

    public override void Restore()
    {
      base.Restore();
      PmcSettingsManager m = PmcSettingsManager.GetInstance();
      m.GetPMCSettings();
    }

    public override void Apply()
    {
      base.Apply();
      PmcSettingsManager m = PmcSettingsManager.GetInstance();
      m.SetPMCSettings();
    }
  }

  public class RecorderSettingsAnalog : DefaultRecordingSettings
  {
    public RecorderSettingsAnalog(PvrComponent pvrComponent)
      : base(pvrComponent.FullName)
    {
    }

    /// <summary>
    /// Runs after the inherited override, which already reloads through the manager, so one Reset
    /// reaches GetPMCSettings twice; Restore and Apply below repeat the same pattern.
    /// </summary>
    public override void Reset()
    {
      base.Reset();
      PmcSettingsManager m = PmcSettingsManager.GetInstance();
      m.GetPMCSettings();
    }

    public override void Restore()
    {
      base.Restore();
      PmcSettingsManager m = PmcSettingsManager.GetInstance();
      m.GetPMCSettings();
    }

    public override void Apply()
    {
      base.Apply();
      PmcSettingsManager m = PmcSettingsManager.GetInstance();
      m.SetPMCSettings();
    }
  }
}
