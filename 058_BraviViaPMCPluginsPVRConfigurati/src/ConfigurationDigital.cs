/*
 * Configures DVB-T tuners of PCTV 2000i, 3010i and 7010i sources and supplies their player
 * settings with language and S/PDIF properties. Construction fails without the MPEG2 feature.
 * InitializeSettings sets the antenna count from the source name, builds the player settings once
 * and runs the base setup. It then links an odd-indexed component to its master's settings through
 * ConfigurationHelper.
 */
namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTVx010iX
{
	using System;
	using BraviVia.QUASL;
	using BraviVia.PMC.Base;
	using BraviVia.PMC.Base.EPG;
	using Interop.TaldeVel;
	using BraviVia.PMC.Plugins.PVR;
	using FeatureChecker = BraviVia.PMC.Plugins.PVR.FeatureChecker;
	using BraviVia.PMC.Plugins.PVR.Properties;
	using BraviVia.PMC.Base.MediaItems;

	public class PlayerSettingsDigitalx010 : DefaultPlayerSettings
	{
		public PlayerSettingsDigitalx010( PvrComponent pvrComponent )
		{
			this.Add( new LanguageProperty( pvrComponent ) );
			this.Add( new SPDIFProperty() );
		}
	}

	public class ConfigurationDigital : DefaultDVBT, IPvrConfiguration
	{
		/// <summary>
		/// Starts at 2 and drops to 1 in InitializeSettings for a PCTV 2000i source; nothing here
		/// raises it again for this instance.
		/// </summary>
		public int _antennaCount = 2;

		public ConfigurationDigital()
		{
			if( !FeatureChecker.HasFeature( FeatureChecker.FeatureType.MPEG2 ) )
				throw new Exception( "MPEG2 feature not installed" );
		}

        public PvrConfigurationAcceptType CanAccept( string sourceName, string tunerName )
		{
			// The tuner match is a case-insensitive substring, so "Tuner DVBT" qualifies as well
			// as "dvbt0".
			if( sourceName.IndexOf( "PCTV 2000i" ) >= 0 && tunerName.ToLower().IndexOf( "dvbt" ) >= 0 )
				return PvrConfigurationAcceptType.FullSupport;
			if( sourceName.IndexOf( "PCTV 3010i" ) >= 0 && tunerName.ToLower().IndexOf( "dvbt" ) >= 0 )
				return PvrConfigurationAcceptType.FullSupport;
			if( sourceName.IndexOf( "PCTV 7010i" ) >= 0 && tunerName.ToLower().IndexOf( "dvbt" ) >= 0 )
                return PvrConfigurationAcceptType.FullSupport;
			return PvrConfigurationAcceptType.NotSupported;
		}

		public override int AntennaCount
		{
			get
			{
				return _antennaCount;
			}
		}

		public override void InitializeSettings( PvrHook pvrHook )
		{
			if( pvrHook.PvrComponent.SourceName.IndexOf( "PCTV 2000i" ) >= 0 )
				_antennaCount = 1;
			// The player settings are created only on the first call and before the base setup
			// runs, so later calls reuse the same list.
			if( _playerSettings == null )
			{
				_playerSettings = new PlayerSettingsDigitalx010( pvrHook.PvrComponent );
				InitializeSettings( _playerSettings, pvrHook );
			}
				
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
