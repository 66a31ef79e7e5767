/*
 * Claims the DVB-T tuner of a PCTV 300i source and otherwise relies on DefaultDVBT for PVR
 * configuration. CanAccept grades a pair of source and tuner names as FullSupport or NotSupported.
 * The explicit IPvrConfiguration members forward to the base class. Unlike the analog class, this
 * set adds ConfigureScan and has no IsDisplayObject.
 */
using System;


using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Plugins.PVR;


namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTV300i
{
    public class ConfigurationDigital : DefaultDVBT, IPvrConfiguration
	{
		public PvrConfigurationAcceptType CanAccept( string sourceName, string tunerName )
		{
            // The exact digital device name is accepted regardless of the tuner name, and the
            // comparison is ordinal and case-sensitive.
            if (sourceName == "Elreno PCTV 300i Stereo DVB-T Digital (PCI)")
            {
                return PvrConfigurationAcceptType.FullSupport;
            }
            // Otherwise the lowercased tuner name only has to contain "dvbt" somewhere, not start
            // with it: "Hybrid DVBT Tuner" becomes "hybrid dvbt tuner" and matches, while "DVB-T
            // Tuner" fails because of the hyphen.
            if (sourceName.IndexOf("PCTV 300i") >= 0 && tunerName.ToLower().IndexOf("dvbt") >= 0)
            {
                return PvrConfigurationAcceptType.FullSupport;
            }

			// A PCTV 300i source whose tuner is analog or composite lands here as NotSupported.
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

		void IPvrConfiguration.ConfigureScan( PvrHook hook, int antennaIndex )
		{
			// Scan setup is left entirely to DefaultDVBT, with the hook and antenna index passed
			// on as received.
			base.ConfigureScan( hook, antennaIndex );
		}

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
