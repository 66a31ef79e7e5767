/*
 * Accepts an analogue TV tuner on a matching source and forwards every other IPvrConfiguration
 * member to DefaultAnalog, which supplies the settings objects and editors. No state is added, so
 * members can be called in any order.
 */
using System;

using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;

using Microsoft.Win32;

namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTV300i
{
    public class ConfigurationAnalog : DefaultAnalog, IPvrConfiguration
    {
        #region IPvrConfiguration Members

        bool IPvrConfiguration.CanAcceptEPGMode(EPGDecoderMode a)
        { return base.CanAcceptEPGMode(a); }

        bool IPvrConfiguration.IsDisplayObject(object a)
        { return base.IsDisplayObject(a); }

        IChannelDescriptorEditor IPvrConfiguration.CreateChannelDescriptorEditor(BraviVia.PMC.Plugins.PVR.PvrComponent a)
        { return base.CreateChannelDescriptorEditor(a); }

        public bool CanAccept(string sourceName, string tunerName)
        {
            // Lowering first makes the prefix test case-insensitive: "AnalogTV Tuner" becomes
            // "analogtv tuner" and matches. A null tunerName throws here.
            tunerName = tunerName.ToLower();
            // Both conditions must hold; the source-name match stays case-sensitive, so "pctv
            // 310i" would be rejected.
            if (sourceName.IndexOf("PCTV 310i") >= 0 && tunerName.ToLower().StartsWith("analogtv"))
            {
                return true;
            }

            return false;
        }

        bool IPvrConfiguration.CanSupportChannelFinderCalibration
        { get { return base.CanSupportChannelFinderCalibration; } }

        bool IPvrConfiguration.CanSupportLNBConfiguration
        { get { return base.CanSupportLNBConfiguration; } }

        object IPvrConfiguration.DeviceSettings { get { return base.DeviceSettings; } }
        object IPvrConfiguration.ScanSettings { get { return base.ScanSettings; } }
        object IPvrConfiguration.PlayerSettings { get { return base.PlayerSettings; } }
        object IPvrConfiguration.RecorderSettings { get { return base.RecorderSettings; } }

        #endregion
    }
}
