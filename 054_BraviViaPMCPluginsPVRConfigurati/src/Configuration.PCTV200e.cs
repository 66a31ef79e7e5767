using System;

namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTV200e
{
	/// <summary>
	/// Configuration for the PCTV 60e / 200e DVB-T tuners.
	/// </summary>
	public class Configuration : DefaultDVBT, IPvrConfiguration
	{
		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public Configuration()
		{
			// Construction fails outright without MPEG-2, so no instance of this configuration
			// exists on a system lacking it.
			if (!FeatureChecker.HasFeature(FeatureChecker.FeatureType.MPEG2))
			{
				throw new Exception("MPEG2 feature not installed");
			}
		}


		#region IPvrConfiguration members

		/// <summary>
		/// Determine if this instance can accept a source name.
		/// </summary>
		/// <param name="sourceName">Source name (aka, recorder moniker display name)</param>
		/// <param name="tunerName">Tuner name (aka, tuner moniker display name)</param>
		/// <returns>Accept flags</returns>
		public PvrConfigurationAcceptType CanAccept(string sourceName, string tunerName)
		{
			// Substring, case-sensitive match, so any source name containing "PCTV 60e" is
			// accepted, including names with extra prefix or suffix text. A null sourceName throws
			// here.
			if (sourceName.IndexOf("PCTV 60e") >= 0)
			{
				return PvrConfigurationAcceptType.FullSupport;
			}

			if (sourceName.IndexOf("PCTV 200e") >= 0)
			{
				return PvrConfigurationAcceptType.FullSupport;
			}

			// Unlike the two checks above, this name must match exactly, with no extra text.
			if (sourceName == "Elreno PMC 200e")
			{
				return PvrConfigurationAcceptType.FullSupport;
			}

			// Any other name is answered NotSupported, so other configurations can still claim the
			// device.
			return PvrConfigurationAcceptType.NotSupported;
		}


		#endregion


		#region DefaultDVBT members

		/// <summary>
		/// Initialize settings.
		/// </summary>
		/// <param name="settings">Settings</param>
		/// <param name="pvrHook">Pvr hook</param>
		protected override void InitializeSettings(PvrPropertyList settings, PvrHook pvrHook)
		{
			ScanSettingsDVBT scanSettings = settings as ScanSettingsDVBT;
			if (scanSettings != null)
			{
				// Antenna power defaults to on only when the list is DVB-T scan settings; any
				// other settings list passes to the base unchanged.
				scanSettings.SelfPoweredAntennaProperty.Default = true;
			}

			base.InitializeSettings(settings, pvrHook, true);
		}


		#endregion

		#region IPvrConfiguration implementations

		/// <summary>
		/// These explicit interface members only forward to the DefaultDVBT base, so interface
		/// callers get the general terrestrial behaviour.
		/// </summary>
		bool IPvrConfiguration.CanAcceptEPGMode(PMC.Base.EPG.EPGDecoderMode epgDecoderMode)
		{
			return base.CanAcceptEPGMode(epgDecoderMode);
		}

		void IPvrConfiguration.ConfigureScan(PvrHook pvrHook, int frequency)
		{
			base.ConfigureScan(pvrHook, frequency);
		}

		IPvrChannelDescriptor IPvrConfiguration.CreateChannelDescriptor(PvrComponent pvrComponent)
		{
			return base.CreateChannelDescriptor(pvrComponent);
		}

		IPvrChannelDescriptor IPvrConfiguration.CreateChannelDescriptor(PvrComponent pvrComponent, Interop.TaldeVel.IGetSetParamDisp paramDisp, PvrTunerScanMode pvrTunerScanMode)
		{
			return base.CreateChannelDescriptor(pvrComponent, paramDisp, pvrTunerScanMode);
		}

		bool IPvrConfiguration.CanSupportChannelFinderCalibration
		{
			get
			{
				return base.CanSupportChannelFinderCalibration;
			}
		}

		bool IPvrConfiguration.CanSupportLNBConfiguration
		{
			get
			{
				return base.CanSupportLNBConfiguration;
			}
		}

		object IPvrConfiguration.DeviceSettings
		{
			get
			{
				return base.DeviceSettings;
			}
		}

		object IPvrConfiguration.ScanSettings
		{
			get
			{
				return base.ScanSettings;
			}
		}

		object IPvrConfiguration.PlayerSettings
		{
			get
			{
				return base.PlayerSettings;
			}
		}

		object IPvrConfiguration.RecorderSettings
		{
			get
			{
				return base.RecorderSettings;
			}
		}
		#endregion
	}
}
