/*
 * Configures the FM radio tuner of PCTV 3010i and 7010i sources on top of the default FM radio
 * setup, reporting two antennas. Settings, channel finders and device names follow the same
 * master/slave pairing through ConfigurationHelper as the TV configurations.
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

	public class ConfigurationRadio : DefaultFMRadio, IPvrConfiguration
	{
		public PvrConfigurationAcceptType CanAccept( string sourceName, string tunerName )
		{
			// The tuner name must contain "fmradio" anywhere, in any case, while the source name
			// match is case-sensitive.
			if( sourceName.IndexOf( "PCTV 3010i" ) >= 0 && tunerName.ToLower().IndexOf( "fmradio" ) >= 0 )
				return PvrConfigurationAcceptType.FullSupport;
			if( sourceName.IndexOf( "PCTV 7010i" ) >= 0 && tunerName.ToLower().IndexOf( "fmradio" ) >= 0 )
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
			if( pvrHook.PvrComponent != masterComponent )
				ConfigurationHelper.InitializeConfigurationProxy( pvrHook.PvrComponent, masterComponent );
		}
		
		public override IChannelFinder CreateChannelFinder( PvrComponent pvrComponent, int antennaIndex )
		{
			// On an odd-indexed slave this returns a proxy for antenna 0 and null for antenna 1.
			return ConfigurationHelper.CreateChannelFinder( pvrComponent, antennaIndex );
		}

		public override string GetDeviceName( PvrComponent pvrComponent )
		{
			return ConfigurationHelper.GetDeviceName( pvrComponent );
		}
	}
}
