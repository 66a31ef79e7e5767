/*
 * Decides whether a capture source gets a PVR configuration, and hands every other configuration
 * query to the DefaultAnalog base class. The IPvrConfiguration members are implemented explicitly
 * and each forwards to the matching base member, so only CanAccept adds logic here.
 */
using System;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Plugins.PVR.Configuration;

namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTVStereo
{
    public class Configuration : DefaultAnalog, IPvrConfiguration
    {

        #region IPvrConfiguration Members

        /// <summary>
        /// These explicit members are reachable only through an IPvrConfiguration reference and
        /// return what DefaultAnalog returns.
        /// </summary>
        bool IPvrConfiguration.CanAcceptEPGMode(EPGDecoderMode decoderMode)
        {
            return base.CanAcceptEPGMode(decoderMode);
        }

        bool IPvrConfiguration.IsDisplayObject(object testObject)
        {
            return base.IsDisplayObject(testObject);
        }

        IChannelDescriptorEditor IPvrConfiguration.CreateChannelDescriptorEditor(PvrComponent pvrComponent, int antennaIndex)
        {
            return base.CreateChannelDescriptorEditor(pvrComponent, antennaIndex);
        }

        bool IPvrConfiguration.CanSupportChannelFinderCalibration
        {
            get { return base.CanSupportChannelFinderCalibration; }
        }

        bool IPvrConfiguration.CanSupportLNBConfiguration
        {
            get { return base.CanSupportLNBConfiguration; }
        }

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

        #region IConfiguration Members

        /// <summary>
        /// The match uses a culture-sensitive, case-sensitive IndexOf and ignores tunerName. For
        /// example, "My PCTV Stereo" gives index 3, so FullSupport; "pctv stereo" gives -1, so
        /// NotSupported. A null sourceName throws NullReferenceException.
        /// </summary>
        public PvrConfigurationAcceptType CanAccept(string sourceName, string tunerName)
        {
            if (sourceName.IndexOf("PCTV Stereo") >= 0)
            {
                return PvrConfigurationAcceptType.FullSupport;
            }
            return PvrConfigurationAcceptType.NotSupported;
        }

        #endregion
    }
}
