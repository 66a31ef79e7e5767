/*
 * Claims the analog TV tuner of a PCTV 300i source and otherwise relies on DefaultAnalog for PVR
 * configuration. CanAccept grades a pair of source and tuner names as FullSupport or NotSupported.
 * The explicit IPvrConfiguration members pass every call straight to the base class, including the
 * antenna index for the channel editor.
 */
using System;

using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Plugins.PVR;


namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTV300i
{
    public class ConfigurationAnalog : DefaultAnalog, IPvrConfiguration
	{
		public PvrConfigurationAcceptType CanAccept( string sourceName, string tunerName )
		{
			// An exact, ordinal and case-sensitive match on the full device name is accepted
			// without looking at the tuner name at all.
			if( sourceName == "Elreno PCTV 300i Stereo DVB-T Analog (PCI)" )
			{
				return PvrConfigurationAcceptType.FullSupport;
			}
            // Otherwise the model text may appear anywhere in the source name, index 0 included,
            // and the lowercased tuner name must begin with "analogtv". For example, source "PCTV
            // 300i (PCI)" with tuner "AnalogTV Tuner" gives FullSupport.
            if (sourceName.IndexOf("PCTV 300i") >= 0 && tunerName.ToLower().StartsWith("analogtv"))
            {
                return PvrConfigurationAcceptType.FullSupport;
            }

			// Any other pair ends here, such as a PCTV 300i source with a "Composite" tuner, or a
			// null-free name without the model text.
			return PvrConfigurationAcceptType.NotSupported;
		}

		//---------------------------------------------------------------------
		// IPvrConfiguration
		//---------------------------------------------------------------------
		#region IPvrConfiguration members
		bool IPvrConfiguration.CanAcceptEPGMode( EPGDecoderMode mode )
		{
			return base.CanAcceptEPGMode( mode );
		}

		bool IPvrConfiguration.IsDisplayObject( object obj )
		{
			return base.IsDisplayObject( obj );
		}

		/// <summary>
		/// The antenna index is passed through unchanged, and this class adds no per-antenna
		/// handling of its own.
		/// </summary>
		IChannelDescriptorEditor IPvrConfiguration.CreateChannelDescriptorEditor( PvrComponent component, int antennaIndex )
		{
			return base.CreateChannelDescriptorEditor( component, antennaIndex );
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
