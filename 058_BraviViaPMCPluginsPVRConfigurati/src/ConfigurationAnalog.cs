/*
 * Configures the analog TV tuner of PCTV 3010i and 7010i sources on top of the default analog
 * setup, with two antennas. A component with an odd source index and an even-indexed partner takes
 * proxies of that partner's settings. Through ConfigurationHelper it also gets a proxy channel
 * finder for antenna 0 and none for higher antennas.
 */
namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTVx010iX
{
	using System;
	using BraviVia.QUASL;
	using BraviVia.PMC.Base;
	using Interop.TaldeVel;
	using BraviVia.PMC.Plugins.PVR;
	using BraviVia.PMC.Plugins.PVR.Properties;
	using BraviVia.PMC.Base.EPG;
	using BraviVia.PMC.Base.MediaItems;

	public class ConfigurationAnalog : global::BraviVia.PMC.Plugins.PVR.Configuration.DefaultAnalog, IPvrConfiguration
	{
		public PvrConfigurationAcceptType CanAccept( string sourceName, string tunerName )
		{
			tunerName = tunerName.ToLower();
			// Only tuner names beginning with "analogtv" in any case qualify, so "AnalogTV2"
			// matches but "DVBT" does not.
			if( sourceName.IndexOf( "PCTV 3010i" ) >= 0 && tunerName.ToLower().StartsWith( "analogtv" ) )
				return PvrConfigurationAcceptType.FullSupport;
			if( sourceName.IndexOf( "PCTV 7010i" ) >= 0 && tunerName.ToLower().StartsWith( "analogtv" ) )
				return PvrConfigurationAcceptType.FullSupport;
			return PvrConfigurationAcceptType.NotSupported;
		}

		public override int AntennaCount
		{
			get
			{
				return 2;
			}
		}
				
		public override void InitializeSettings( PvrHook pvrHook )
		{
			base.InitializeSettings( pvrHook );
			PvrComponent masterComponent = ConfigurationHelper.GetMasterComponent( pvrHook.PvrComponent );
			// A component that is its own master keeps its own settings unchanged.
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
