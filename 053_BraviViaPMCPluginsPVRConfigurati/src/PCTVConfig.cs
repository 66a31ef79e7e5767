/*
 * Two configurations accept capture sources whose name contains "PCTV 100e": one for the analog TV
 * tuner, one for composite and S-Video inputs, each returning NotSupported for other tuners and
 * disabling teletext.
 */
using System;

using Microsoft.Win32;

using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Plugins.PVR;
using Interop.TaldeVel;

namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTV100e
{
	// the device configuration
	public class Configuration : DefaultAnalog, IPvrConfiguration
	{
		public PvrConfigurationAcceptType CanAccept( string sourceName, string tunerName )
		{
			// The source name match is case-sensitive, but tuner names are lowercased first, so
			// "AnalogTV 1" matches while a source named "pctv 100e" does not.
			if( sourceName.IndexOf( "PCTV 100e" ) >= 0  && tunerName.ToLower().StartsWith( "analogtv" ) )
				return PvrConfigurationAcceptType.FullSupport;
			return PvrConfigurationAcceptType.NotSupported;
		}
		
		public override bool CanSupportTeletext
		{
			get { return false; }
		}

		/// <summary>
		/// Only the tuner configuration turns off EPG; the auxiliary one keeps whatever its base
		/// class provides.
		/// </summary>
		public override bool CanSupportEPG
		{
			get { return false; }
		}
	}

	// the device configuration
	public class AuxConfiguration : DefaultAnalogAux, IPvrConfiguration
	{
		public PvrConfigurationAcceptType CanAccept( string sourceName, string tunerName )
		{
			if( sourceName.IndexOf( "PCTV 100e" ) >= 0 )
			{
				if( tunerName.ToLower().StartsWith( "composite" ) || tunerName.ToLower().StartsWith( "svideo" ) )
					return PvrConfigurationAcceptType.FullSupport;
			}
			return PvrConfigurationAcceptType.NotSupported;
		}

		public override bool CanSupportTeletext
		{
			get { return false; }
		}
	}
}
