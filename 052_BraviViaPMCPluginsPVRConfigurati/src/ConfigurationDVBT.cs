/*
 * Accepts, with generic support, any tuner whose name contains "dvbt" in any letter case, building
 * on DefaultDVBT; construction fails without MPEG2.
 */
namespace BraviVia.PMC.Plugins.PVR.Configuration.Generic
{
	using System;
	using System.Windows.Forms;
	using System.Security.Principal;
	
	using BraviVia.PMC.Plugins.PVR ;
	
	public class ConfigurationDVBT : DefaultDVBT, IPvrConfiguration
	{
		public ConfigurationDVBT() : base()
		{
			if(!FeatureChecker.HasFeature(FeatureChecker.FeatureType.MPEG2))
				throw new Exception("MPEG2 feature not installed");
		}
		#region IPvrConfiguration Members

		public PvrConfigurationAcceptType CanAccept(string sourceName, string tunerName)
		{
            // Substring match: "MyDVBT-Tuner" lowercases to "mydvbt-tuner" and qualifies.
            if (tunerName.ToLower().IndexOf("dvbt") >= 0)
				return PvrConfigurationAcceptType.GenericSupport;

			return PvrConfigurationAcceptType.NotSupported;
		}

		#endregion
	}
}
