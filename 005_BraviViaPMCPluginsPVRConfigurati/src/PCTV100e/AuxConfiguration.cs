/*
 * Accepts only the composite or S-Video inputs of a source whose name contains "PCTV 110i",
 * inheriting the rest of its behaviour from DefaultAnalogAux.
 */
using System;

namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTV100e
{
	/// <summary>
	/// Summary description for AuxConfiguration.
	/// </summary>
	public class AuxConfiguration : DefaultAnalogAux, IPvrConfiguration
	{
		#region IPvrConfiguration Members

		public bool CanAccept(string sourceName, string tunerName)
		{
            if (sourceName.IndexOf("PCTV 110i") >= 0)
            {
                // The tuner name is lowercased first, so "Composite 1" or "SVideo" both match,
                // while the source check above stays case-sensitive.
                if (tunerName.ToLower().StartsWith("composite") || tunerName.ToLower().StartsWith("svideo"))
                    return true;
            }

            return false;
		}

		#endregion
	}
}
