/*
 * Supplies the DVB-T form of the device configuration. It lazily builds one scan-settings entry
 * per antenna, plus player and recorder settings, and reports which configuration features the
 * device offers. It also prepares a DVB-T tuner before a channel scan and creates DVB-T channel
 * descriptors and editors. InitializeSettings has to run before ConfigureScan, because
 * ConfigureScan indexes the scan-settings array that InitializeSettings creates.
 */
using System;
using Interop.TaldeVel;
using BraviVia.PMC.Plugins.PVR;
using BraviVia.PMC.Base.MediaItems;
using QUASL=BraviVia.QUASL;
using PMCMedia = BraviVia.PMC;
//using FilterGraphChannelFinder = BraviVia.PMC.Plugins.PVR.FilterGraph.ChannelFinder; // declared nowhere, and nothing in this file uses it

namespace BraviVia.PMC.Plugins.PVR.Configuration
{
	public abstract class DefaultDVBT : DefaultDigital
	{
		/// <summary>
		/// One entry per antenna, indexed by antenna number; stays null until InitializeSettings
		/// runs.
		/// </summary>
		protected ScanSettingsDVBT[] _scanSettings = null;

		protected DefaultPlayerSettings		_playerSettings		= null;
		protected RecorderSettingsDigital	_recorderSettings	= null;

		#region IPvrDeviceConfiguration Members
		
		public override void InitializeSettings(PvrHook pvrHook)
		{
			// Base initialization runs first. Each settings object below is then built only while
			// still null, so a repeated call keeps the objects already created.
			base.InitializeSettings(pvrHook);
			
			if(_scanSettings == null)
			{
				_scanSettings = new ScanSettingsDVBT[AntennaCount];
				for(int i=0; i< _scanSettings.Length; i++)
				{
					_scanSettings[i]	= new ScanSettingsDVBT(pvrHook.PvrComponent, i);
				}
				// Only the first antenna's entry is passed to InitializeSettings here; the other
				// entries are created but not passed on.
				InitializeSettings(_scanSettings[0], pvrHook);
			}
				
			if(_playerSettings == null)
			{
				_playerSettings		= new PlayerSettingsDigital(pvrHook.PvrComponent);
				InitializeSettings(_playerSettings, pvrHook);
			}
			
			if(_recorderSettings == null)
			{
					_recorderSettings	= new RecorderSettingsDigital(pvrHook.PvrComponent);
					InitializeSettings(_recorderSettings, pvrHook);
			}
		}

		public object ScanSettings
		{
			get
			{
				return _scanSettings;
			}
		}
		
		public object PlayerSettings
		{
			get
			{
				return _playerSettings;
			}
		}
		
		public object RecorderSettings
		{
			get
			{
				return _recorderSettings;
			}
		}

		public bool CanSupportChannelFinderCalibration
		{
			get
			{
				return true;
			}
		}
		
		public bool CanSupportLNBConfiguration
		{
			get
			{
				return false;
			}
		}

        public override bool CanSupportChannelCreation
        {
            get
            {
                return true;
            }
        }

		public void ConfigureScan(PvrHook pvrHook, int antennaIndex)
		{
			// A tuner that is not a DVB-T tuner makes the method return at once, so neither the
			// country code nor the mute below is applied.
			IDVBTTuner dvbtTuner = pvrHook.Tuner.Tuner as IDVBTTuner;
			if(dvbtTuner == null)
			{
				return;
			}
			// This call sits outside the try block, so an exception here leaves the method without
			// muting; antennaIndex must lie between 0 and AntennaCount - 1.
			dvbtTuner.SetCountryCode(_scanSettings[antennaIndex].CountryCode.Code);

			try
			{
				// The power flag comes from the scan-settings entry at antennaIndex.
				bool power			= _scanSettings[antennaIndex].SelfPoweredAntenna;
				QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "Settings SelfPoweredAntenna to " + power);
				// The power flag goes to the antenna the tuner reports as current, not to
				// antennaIndex, and is sent as 1 for true and 0 for false. Any failure in this
				// block is only traced, so the mute still happens.
				if(dvbtTuner is IAntennaConfig3)
				{
					int currentAntenna;
					(dvbtTuner as IAntennaConfig3).GetCurrentAntenna(out currentAntenna);
					QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "SetAntennaPower for antenna " + currentAntenna + " to " + power);
					(dvbtTuner as IAntennaConfig3).SetAntennaPower(currentAntenna, power ? 1 : 0); 
				}
			}
			catch(Exception ex)
			{
				QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
			}

			pvrHook.AudioController.Mute		= true;
		}
		public IPvrChannelDescriptor CreateChannelDescriptor(PvrComponent pvrComponent)
		{
			return new DVBTPvrChannelDescriptor(pvrComponent);
		}
		
		public IPvrChannelDescriptor CreateChannelDescriptor(PvrComponent pvrComponent, IGetSetParamDisp paramDisp, PvrTunerScanMode scanMode)
		{
			return new DVBTPvrChannelDescriptor(pvrComponent, paramDisp, scanMode);
		}

        public override PMCMedia.Base.MediaItems.IChannelDescriptorEditor CreateChannelDescriptorEditor(PvrComponent pvrComponent, int antennaIndex)
        {
            return new DVBTPvrChannelDescriptorEditor(pvrComponent, antennaIndex);
        }
		
		#endregion IPvrDeviceConfiguration Members

	}
}
