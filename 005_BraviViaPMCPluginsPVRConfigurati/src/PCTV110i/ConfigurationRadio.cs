/*
 * Offers the FM radio setup inherited from DefaultFMRadio for any source named with "PCTV 110i"
 * whose tuner mentions FM radio, reporting full support or none.
 */
using System;

namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTV110i
{
    /// <summary>
    /// Summary description for ConfigurationRadio.
    /// </summary>
    public class ConfigurationRadio : DefaultFMRadio, IPvrConfiguration
    {
        #region IPvrConfiguration Members

        public PvrConfigurationAcceptType CanAccept(string sourceName, string tunerName)
        {
            // The source name match is case-sensitive, but "fmradio" may appear anywhere in the
            // lowercased tuner name, so "Tuner FMRadio" qualifies.
            if (sourceName.IndexOf("PCTV 110i") >= 0 && tunerName.ToLower().IndexOf("fmradio") >= 0)
                return PvrConfigurationAcceptType.FullSupport;
            return PvrConfigurationAcceptType.NotSupported;
        }

        #endregion
    }
}
