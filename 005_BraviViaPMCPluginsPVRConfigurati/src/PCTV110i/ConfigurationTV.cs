/*
 * Claims PCTV 110i analog TV tuners for the analog setup inherited from DefaultAnalog, answering
 * with full support or none and never with partial support.
 */
using System;

namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTV110i
{
    /// <summary>
    /// Summary description for ConfigurationTV.
    /// </summary>
    public class ConfigurationTV : DefaultAnalog, IPvrConfiguration
    {
        #region IPvrConfiguration Members

        public PvrConfigurationAcceptType CanAccept(string sourceName, string tunerName)
        {
            // The tuner name must begin with "analogtv" in any case: "AnalogTV Tuner" matches, but
            // "PCTV AnalogTV" does not.
            if (sourceName.IndexOf("PCTV 110i") >= 0 && tunerName.ToLower().StartsWith("analogtv"))
                return PvrConfigurationAcceptType.FullSupport;

            return PvrConfigurationAcceptType.NotSupported;
        }

        #endregion
    }
}
