/*
 * Accepts the composite and S-Video inputs of a capture source whose name mentions the PCTV 300i
 * model, and takes every other PVR setting from DefaultAnalogAux. CanAccept decides from a source
 * name and a tuner name. Each IPvrConfiguration member below is an explicit implementation that
 * forwards to the base member of the same name, so behaviour changes belong in the base class.
 */
using System;

using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Plugins.PVR;


namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTV100e
{
    public class AuxConfiguration : DefaultAnalogAux, IPvrConfiguration
	{
		/// <summary>
		/// Returns a plain bool, unlike the PvrConfigurationAcceptType result of the PCTV300i
		/// classes. A null sourceName throws NullReferenceException on the first call made on it.
		/// </summary>
		public bool CanAccept( string sourceName, string tunerName )
		{
			if( sourceName.IndexOf( "PCTV 300i" ) > 0 )
			{
				// The tuner name is lowercased first so case does not matter: "SVideo In" becomes
				// "svideo in" and matches, while "S-Video" fails because of the hyphen.
				if( tunerName.ToLower().StartsWith( "composite" ) || tunerName.ToLower().StartsWith( "svideo" ) )
				{
					return true;
				}
			}

			return false;
		}

		//---------------------------------------------------------------------
		// IPvrConfiguration
		//---------------------------------------------------------------------
		#region IPvrConfiguration members
		bool IPvrConfiguration.CanAcceptEPGMode( EPGDecoderMode mode )
		{
			// These explicit members can be called only through an IPvrConfiguration reference,
			// and each returns the base result unchanged.
			return base.CanAcceptEPGMode( mode );
		}

		bool IPvrConfiguration.IsDisplayObject( object obj )
		{
			return base.IsDisplayObject( obj );
		}

		/// <summary>
		/// This editor factory takes only the component, with no antenna index.
		/// </summary>
		IChannelDescriptorEditor IPvrConfiguration.CreateChannelDescriptorEditor( PvrComponent component )
		{
			return base.CreateChannelDescriptorEditor( component );
		}

		bool IPvrConfiguration.CanSupportChannelFinderCalibration
		{
			get { return base.CanSupportChannelFinderCalibration; }
		}

		bool IPvrConfiguration.CanSupportLNBConfiguration
		{
			get { return base.CanSupportLNBConfiguration; }
		}

		object IPvrConfiguration.DeviceSettings
		{
			get { return base.DeviceSettings; }
		}

		object IPvrConfiguration.ScanSettings
		{
			get { return base.ScanSettings; }
		}

		object IPvrConfiguration.PlayerSettings
		{
			get { return base.PlayerSettings; }
		}

		object IPvrConfiguration.RecorderSettings
		{
			get { return base.RecorderSettings; }
		}
		#endregion //IPvrConfiguration members
	}
}
