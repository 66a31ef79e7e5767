/*
 * Defines a DVB-S configuration for this device family that cannot be constructed without the
 * MPEG2 feature and never claims any source or tuner. Settings, channel finders and device names
 * go through ConfigurationHelper as in the other configurations, so an odd-indexed component
 * shares its master's settings and channel scan.
 */
namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTVx010iX
{
	using System;
	using BraviVia.PMC.Base;
	using BraviVia.PMC.Base.EPG;
	using Interop.TaldeVel;
	using BraviVia.PMC.Plugins.PVR;
	using FeatureChecker = BraviVia.PMC.Plugins.PVR.FeatureChecker;
	using BraviVia.PMC.Base.MediaItems;

	public class ConfigurationDVBS : global::BraviVia.PMC.Plugins.PVR.Configuration.DefaultDVBS, IPvrConfiguration
	{
		public ConfigurationDVBS()
		{
			// Throwing here means no instance exists when the MPEG2 feature is absent.
			if( !FeatureChecker.HasFeature( FeatureChecker.FeatureType.MPEG2 ) )
				throw new Exception( "MPEG2 feature not installed" );
		}
		
		public PvrConfigurationAcceptType CanAccept( string sourceName, string tunerName )
		{
			return PvrConfigurationAcceptType.NotSupported;
		}

		public override void InitializeSettings( PvrHook pvrHook )
		{
			base.InitializeSettings( pvrHook );
			PvrComponent masterComponent = ConfigurationHelper.GetMasterComponent( pvrHook.PvrComponent );
			if( pvrHook.PvrComponent != masterComponent )
				ConfigurationHelper.InitializeConfigurationProxy( pvrHook.PvrComponent, masterComponent );
		}
		
		public override IChannelFinder CreateChannelFinder( PvrComponent pvrComponent, int antennaIndex )
		{
			return ConfigurationHelper.CreateChannelFinder( pvrComponent, antennaIndex );
		}

		public override string GetDeviceName( PvrComponent pvrComponent )
		{
			return ConfigurationHelper.GetDeviceName( pvrComponent );
		}
	}
}
