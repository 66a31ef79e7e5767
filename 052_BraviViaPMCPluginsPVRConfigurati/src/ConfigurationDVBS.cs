/*
 * Accepts, with generic support, any tuner whose name contains "dvbs" in any letter case, on top
 * of the inherited DefaultDVBS behaviour.
 */
namespace BraviVia.PMC.Plugins.PVR.Configuration.Generic
{
	using System;
	using System.Windows.Forms;
	
	using BraviVia.PMC.Plugins.PVR ;
	
	public class ConfigurationDVBS : DefaultDVBS, IPvrConfiguration
	{
		/// <summary>
		/// Throws when the MPEG2 feature is missing, so no instance exists without it.
		/// </summary>
		public ConfigurationDVBS() : base()
		{
			if(!FeatureChecker.HasFeature(FeatureChecker.FeatureType.MPEG2))
				throw new Exception("MPEG2 feature not installed");
		}
		#region IPvrConfiguration Members

		public PvrConfigurationAcceptType CanAccept(string sourceName, string tunerName)
		{
            if (tunerName.ToLower().IndexOf("dvbs") >= 0)
				return PvrConfigurationAcceptType.GenericSupport;

			return PvrConfigurationAcceptType.NotSupported;
		}

		#endregion
		
	
	}
}
