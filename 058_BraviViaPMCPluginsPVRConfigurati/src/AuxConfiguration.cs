/*
 * Configures the composite and S-Video inputs of PCTV 3010i and 7010i sources, building on the
 * default analog auxiliary setup. InitializeSettings lets the base class run first. Then, when the
 * component is the odd-indexed partner of another, it swaps matching properties for proxies of
 * that master's properties through ConfigurationHelper.
 */
namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTVx010iX
{
	using System;
	using BraviVia.PMC.Base;
	using Interop.TaldeVel;
	using BraviVia.PMC.Plugins.PVR;
	using BraviVia.PMC.Plugins.PVR.Properties;
	using BraviVia.PMC.Base.MediaItems;

	public class AuxConfiguration : global::BraviVia.PMC.Plugins.PVR.Configuration.DefaultAnalogAux, IPvrConfiguration
	{
		public PvrConfigurationAcceptType CanAccept( string sourceName, string tunerName )
		{
			// Source names are matched case-sensitively and tuner names case-insensitively by
			// prefix, so source "PCTV 7010i" with tuner "SVideo 1" gives FullSupport.
			if( sourceName.IndexOf( "PCTV 3010i" ) >= 0 )
			{
				if( tunerName.ToLower().StartsWith( "composite" ) || tunerName.ToLower().StartsWith( "svideo" ) )
					return PvrConfigurationAcceptType.FullSupport;
			}
			if( sourceName.IndexOf( "PCTV 7010i" ) >= 0 )
			{
				if( tunerName.ToLower().StartsWith( "composite" ) || tunerName.ToLower().StartsWith( "svideo" ) )
					return PvrConfigurationAcceptType.FullSupport;
			}
			return PvrConfigurationAcceptType.NotSupported;
		}

		public override void InitializeSettings( PvrHook pvrHook )
		{
			// The base call comes first, so any properties it adds are among those considered for
			// proxy replacement.
			base.InitializeSettings( pvrHook );
			PvrComponent masterComponent = ConfigurationHelper.GetMasterComponent( pvrHook.PvrComponent );
			if( pvrHook.PvrComponent != masterComponent )
				ConfigurationHelper.InitializeConfigurationProxy( pvrHook.PvrComponent, masterComponent );
		}

		public override string GetDeviceName( PvrComponent pvrComponent )
		{
			return ConfigurationHelper.GetDeviceName( pvrComponent );
		}
	}
}
