/*
 * Reports full support for an FM radio tuner on a matching source and forwards the remaining
 * IPvrConfiguration members to DefaultFMRadio. The channel editor receives the antenna index
 * unchanged, and the class adds no state of its own.
 */
using System;

using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTV310i
{
    public class ConfigurationRadio : DefaultFMRadio, IPvrConfiguration
    {
        #region IPvrConfiguration Members

        bool IPvrConfiguration.CanAcceptEPGMode(EPGDecoderMode a)
        { return base.CanAcceptEPGMode(a); }

        bool IPvrConfiguration.IsDisplayObject(object a)
        { return base.IsDisplayObject(a); }

        /// <summary>
        /// The antenna index goes to the base untouched, so any range checking is left there.
        /// </summary>
        IChannelDescriptorEditor IPvrConfiguration.CreateChannelDescriptorEditor(BraviVia.PMC.Plugins.PVR.PvrComponent a, int antennaIndex)
        { return base.CreateChannelDescriptorEditor(a, antennaIndex); }

        public PvrConfigurationAcceptType CanAccept(string sourceName, string tunerName)
        {
            // A substring test on the lowered tuner name: "FMRadio In" becomes "fmradio in" and
            // matches, but "FM Radio" fails because of the space. A null argument throws.
            if (sourceName.IndexOf("PCTV 310i") >= 0 && tunerName.ToLower().IndexOf("fmradio") >= 0)
            {
                return PvrConfigurationAcceptType.FullSupport;
            }

            // Any other source or tuner yields NotSupported.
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
