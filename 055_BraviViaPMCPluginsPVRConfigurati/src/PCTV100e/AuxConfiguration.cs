/*
 * Decides whether a source and tuner pair is an auxiliary composite or S-Video input this class
 * handles. Every other IPvrConfiguration member is an explicit implementation that forwards to
 * DefaultAnalogAux, which supplies the actual behaviour and settings; the class keeps no state of
 * its own.
 */
using System;

using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;

using Microsoft.Win32;

namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTV100e
{
    public class AuxConfiguration : DefaultAnalogAux, IPvrConfiguration
    {
        #region IPvrConfiguration Members

        /// <summary>
        /// Reachable only through an IPvrConfiguration reference; it returns whatever the inherited
        /// member returns.
        /// </summary>
        bool IPvrConfiguration.CanAcceptEPGMode(EPGDecoderMode a)
        { return base.CanAcceptEPGMode(a); }

        bool IPvrConfiguration.IsDisplayObject(object a)
        { return base.IsDisplayObject(a); }

        IChannelDescriptorEditor IPvrConfiguration.CreateChannelDescriptorEditor(BraviVia.PMC.Plugins.PVR.PvrComponent a)
        { return base.CreateChannelDescriptorEditor(a); }

        public bool CanAccept(string sourceName, string tunerName)
        {
            // Case-sensitive substring test on the source name; when it fails, tunerName is never
            // read.
            if (sourceName.IndexOf("PCTV 310i") >= 0)
            {
                // The tuner name is lowered before the prefix test, so "SVideo 1" passes but
                // "Input Composite" fails, because the word must come first.
                if (tunerName.ToLower().StartsWith("composite") || tunerName.ToLower().StartsWith("svideo")) return true;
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
