/*
 * Reports full support for a DVB-T tuner on a matching source and routes scan setup, channel
 * editors and settings objects to DefaultDVBT. Scan configuration and editor creation take an
 * antenna index that is passed on unchanged, so any range checking is left to the base.
 */
using System;

using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTV310i
{
    public class ConfigurationDigital : DefaultDVBT, IPvrConfiguration
    {
        #region IPvrConfiguration Members

        bool IPvrConfiguration.CanAcceptEPGMode(EPGDecoderMode a)
        { return base.CanAcceptEPGMode(a); }

        /// <summary>
        /// Forwards scan setup for the given antenna; nothing here checks antennaIndex.
        /// </summary>
        void IPvrConfiguration.ConfigureScan(PvrHook a, int antennaIndex)
        { base.ConfigureScan(a, antennaIndex); }

        IChannelDescriptorEditor IPvrConfiguration.CreateChannelDescriptorEditor(BraviVia.PMC.Plugins.PVR.PvrComponent a, int antennaIndex)
        { return base.CreateChannelDescriptorEditor(a, antennaIndex); }

        public PvrConfigurationAcceptType CanAccept(string sourceName, string tunerName)
        {
            // "dvbt" may appear anywhere in the lowered tuner name: "Digital DVBT Tuner" matches,
            // while "DVB-T" with a hyphen does not.
            if (sourceName.IndexOf("PCTV 310i") >= 0 && tunerName.ToLower().IndexOf("dvbt") >= 0)
            {
                return PvrConfigurationAcceptType.FullSupport;
            }

            // Only FullSupport or NotSupported come out of this method; any other value of the
            // enum is never returned.
            return PvrConfigurationAcceptType.NotSupported;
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
