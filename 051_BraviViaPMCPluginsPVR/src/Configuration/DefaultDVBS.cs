/*
 * Holds the DVB-S configuration of a device and the device strategy that builds it. Each
 * LNBSettings object stores its values through SettingsHelper under keys suffixed with its DiSEqC
 * type and scoped to the component's full name. ScanSettingsDVBS owns one LNBSettings per DiSEqC
 * type and keeps the component's LNB channel list in step with them: Apply saves the settings and
 * then adds, updates or removes LNBs in the list. Restore works the other way: it reads the saved
 * settings and then lets the LNBs found in the list override them. DefaultDVBS creates these
 * settings lazily, handles audio channels and the EPG choice itself, and otherwise defers to
 * DefaultDigital.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Microsoft.Win32;
using Interop.TaldeVel;
using Interop.PcleEpgDecoderLib;
using BraviVia.QUASL;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Plugins.PVR.RecordingFormats;
using BraviVia.PMC.Plugins.PVR.RecordingDestinations;
using BraviVia.PMC.Base.Record;
using BraviVia.LORRETOR.Base.Record;
using BraviVia.PMC.Plugins.PVR.Properties;

namespace BraviVia.PMC.Plugins.PVR.Configuration
{
	/// <summary>
	/// Device settings for a LNB on a device that supports DVB-S
	/// </summary>
	public class LNBSettings : PvrPropertyList
	{
		/// <summary>
		/// Full name of the component; every saved key is stored under it, so two components keep
		/// separate LNB settings.
		/// </summary>
		private string _deviceName;
		private PvrComponent _pvrComponent;

		/// <summary>
		/// Set once in the constructor; its string form ends every settings key and is matched
		/// against the DiSEqC type of LNBs in the channel list.
		/// </summary>
		private DiSEqCType _diseqcType;
		private FileImportProperty _fileImport;
		private SatelliteCodeProperty _satelliteCode;
		/// <summary>
		/// Neither Apply nor Restore in this class reads or writes this value;
		/// ScanSettingsDVBS.Restore sets it to true when the channel list holds an LNB of this
		/// type, and ScanSettingsDVBS.Apply uses it to decide whether that LNB is kept or created.
		/// </summary>
		private bool _enabled;
		private bool _ignoreScrambled;
		private int _lowFrequency;
		private int _highFrequency;
		private int _switchFrequency;

		public LNBSettings(PvrComponent pvrComponent, DiSEqCType diseqcType) : base()
		{
			_enabled = false;
			_ignoreScrambled = false;

			_pvrComponent = pvrComponent;
			_deviceName = pvrComponent.FullName;
			_diseqcType = diseqcType;

			// These are the same three defaults that Reset restores.
			_lowFrequency = 9750000;
			_highFrequency = 10600000;
			_switchFrequency = 11700000;

			// The file import key includes the DiSEqC type, so the four LNBs of one device each
			// keep their own import file name.
			_satelliteCode = new SatelliteCodeProperty(_deviceName, _diseqcType.ToString());
			Add(_satelliteCode);

			_fileImport = new FileImportProperty("ImportFilename." + _diseqcType.ToString());
			Add(_fileImport);
		}

		public string Name
		{
			// The display name is the enum name of the DiSEqC type.
			get { return DiSEqC.ToString(); }
		}

		[Browsable(false)]
		public DiSEqCType DiSEqC
		{
			get { return _diseqcType; }
		}

		[Browsable(false)]
		public SatelliteCodeProperty SatelliteCodeProperty
		{
			get { return _satelliteCode; }
		}

		[Browsable(false)]
		public FileImportProperty FileImportProperty
		{
			get{ return _fileImport; }
		}

		[Browsable(false)]
		public int SatelliteCode
		{
			// The value lives in the satellite code property rather than in a field, so this
			// accessor and the property list always see the same value.
			get { return _satelliteCode.SatelliteCode; }
			set { _satelliteCode.SatelliteCode = value; }
		}

		[Browsable(false)]
		public int LowFrequency
		{
			get { return _lowFrequency; }
			set { _lowFrequency = value; }
		}

		[Browsable(false)]
		public int HighFrequency
		{
			get { return _highFrequency; }
			set { _highFrequency = value; }
		}

		[Browsable(false)]
		public int SwitchFrequency
		{
			get { return _switchFrequency; }
			set { _switchFrequency = value; }
		}

		[Category("Misc")]
		public bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		[Category("Misc")]
		public bool IgnoreScrambled
		{
			get { return _ignoreScrambled; }
			set { _ignoreScrambled = value; }
		}

		/// <summary>
		/// Writes each value as a string under a key of the form prefix.DiSEqCType for this device;
		/// Enabled is not among the saved values.
		/// </summary>
		public override void Apply()
		{
			SettingsHelper.SetValue("Scan.NoScrambled." + _diseqcType.ToString(), _ignoreScrambled.ToString(), _deviceName);

			SettingsHelper.SetValue("FileImport." + _diseqcType.ToString() + ".Enabled", _fileImport.Enabled.ToString(), _deviceName);
			SettingsHelper.SetValue("FileImport." + _diseqcType.ToString() + ".Filename", _fileImport.FileName, _deviceName);

			SettingsHelper.SetValue("LNB.SatelliteCode." + _diseqcType.ToString(), SatelliteCode.ToString(), _deviceName);
			SettingsHelper.SetValue("LNB.LowFrequency." + _diseqcType.ToString(), _lowFrequency.ToString(), _deviceName);
			SettingsHelper.SetValue("LNB.HighFrequency." + _diseqcType.ToString(), _highFrequency.ToString(), _deviceName);
			SettingsHelper.SetValue("LNB.SwitchFrequency." + _diseqcType.ToString(), _switchFrequency.ToString(), _deviceName);
		
			// Apply after because only storing in registry
			base.Apply();
		}

		public override void Reset()
		{
			// Changes values in memory only; nothing is written until Apply is called.
			_enabled = false;
			_ignoreScrambled = false;

			_fileImport.Enabled = false;
			_fileImport.FileName = null;

			// Only the two option-A types get a default satellite code (192 and 130); for the
			// option-B types the current code is left unchanged.
			if (_diseqcType == DiSEqCType.PosAOptA)
			{
				SatelliteCode = 192;
			}
			if (_diseqcType == DiSEqCType.PosBOptA)
			{
				SatelliteCode = 130;
			}

			_lowFrequency = 9750000;
			_highFrequency = 10600000;
			_switchFrequency = 11700000;
		}

		public override void Restore()
		{
			// Reset runs first so that any key that is missing or fails to parse falls back to its
			// default instead of keeping an earlier value.
			Reset();
		
			// From registry

			try
			{
				// Each value is read in its own try block, so one bad or missing entry does not
				// stop the others from loading.
				_ignoreScrambled = bool.Parse(SettingsHelper.GetValue("Scan.NoScrambled." + _diseqcType.ToString(), _deviceName).ToString());
			}
			catch
			{
			}

			try
			{
				// The two file import values are restored as a pair: if either read fails, both go
				// back to disabled with no file name, even when the flag itself parsed correctly.
				_fileImport.Enabled = bool.Parse(SettingsHelper.GetValue("FileImport." + _diseqcType.ToString() + ".Enabled", _deviceName).ToString());
				_fileImport.FileName = SettingsHelper.GetValue("FileImport." + _diseqcType.ToString() + ".Filename", _deviceName).ToString();
			}
			catch
			{
				_fileImport.Enabled = false;
				_fileImport.FileName = null;
			}

			try
			{
				SatelliteCode = int.Parse(SettingsHelper.GetValue("LNB.SatelliteCode." + _diseqcType.ToString(), _deviceName).ToString());
			}
			catch
			{
			}

			try
			{
				_lowFrequency = int.Parse(SettingsHelper.GetValue("LNB.LowFrequency." + _diseqcType.ToString(), _deviceName).ToString());
			}
			catch
			{
			}

			try
			{
				_highFrequency = int.Parse(SettingsHelper.GetValue("LNB.HighFrequency." + _diseqcType.ToString(), _deviceName).ToString());
			}
			catch
			{
			}

			try
			{
				_switchFrequency = int.Parse(SettingsHelper.GetValue("LNB.SwitchFrequency." + _diseqcType.ToString(), _deviceName).ToString());
			}
			catch
			{
			}

			// Apply after because only restoring from registry
			base.Restore();
		}
	}

	/// <summary>
	/// Scan settings for devices that support DVB-S
	/// </summary>
	public class ScanSettingsDVBS : PvrPropertyList
	{
		/// <summary>
		/// Always the four LNBSettings built in the constructor, in that order; the update array in
		/// Apply uses the same indexes.
		/// </summary>
		private ArrayList _lnbSettings;
		private string _deviceName;
		private PvrComponent _pvrComponent;

		public ScanSettingsDVBS(PvrComponent pvrComponent) : base()
		{
			_pvrComponent = pvrComponent;
			_deviceName = pvrComponent.FullName;

			_lnbSettings = new ArrayList();
			// One settings object per DiSEqC type, each also added to the base property list.
			_lnbSettings.Add(new LNBSettings(pvrComponent, DiSEqCType.PosAOptA));
			_lnbSettings.Add(new LNBSettings(pvrComponent, DiSEqCType.PosBOptA));
			_lnbSettings.Add(new LNBSettings(pvrComponent, DiSEqCType.PosAOptB));
			_lnbSettings.Add(new LNBSettings(pvrComponent, DiSEqCType.PosBOptB));
			AddRange(_lnbSettings);
		}

		[Browsable(false)]
		public ArrayList LNBSettings
		{
			get { return _lnbSettings; }
		}

		/// <summary>
		/// Saves every LNB's settings, then makes the component's LNB channel list match the
		/// enabled types: existing LNBs are updated or removed, and each enabled type with no LNB
		/// gets a new one.
		/// </summary>
		public override void Apply()
		{
			// Apply everything
			bool[] update = new bool[_lnbSettings.Count];
			for (int loop = 0; loop < _lnbSettings.Count; loop++)
			{
				LNBSettings tmp = _lnbSettings[loop] as LNBSettings;
				tmp.Apply();

				// update[i] starts as "type i is enabled" and is cleared once an existing LNB of
				// that type has been updated, so any flag still set at the end marks a type that
				// needs a new LNB.
				update[loop] = tmp.Enabled;
			}
		
			// Update or delete LNBS in Channel List that points to the component
	
			PvrLNBList list = PvrChannelManager.Instance.GetChannelList(_pvrComponent) as PvrLNBList; 
			// If the channel list is not an LNB list, no syncing happens and base.Apply is skipped
			// as well.
			if (list == null)
			{
				return;
			}

			// Update/Delete

			ArrayList array = list.GetLNBs();
			ArrayList remove = new ArrayList();
			foreach (LNB lnb in array)
			{
				object channel = list.GetObject(lnb.Id);
				// An LNB with no object in the list is neither updated nor removed; its type stays
				// flagged, so a new LNB is created for that type further down.
				if (channel == null)
				{
					continue;
				}

				// Find diseqcType

				int index = -1;
				for (int loop = 0; loop < _lnbSettings.Count; loop++)
				{
					LNBSettings tmp = _lnbSettings[loop] as LNBSettings;
					if (tmp.DiSEqC == lnb.DiSEqC)
					{
						index = loop;
						break;
					}
				}

				// An LNB whose DiSEqC type matches none of the four settings objects is removed.
				if (index == -1)
				{
					remove.Add(lnb);
				}
				else
				{
					// Only the first LNB of an enabled type is updated. Clearing the flag sends
					// any later LNB of the same type to the else branch, where it is removed. For
					// example, with two PosAOptA LNBs and PosAOptA enabled, the first is kept and
					// the second is removed.
					if (update[index])
					{
						LNBSettings tmp = _lnbSettings[index] as LNBSettings;
					
						update[index] = false;
					
						lnb.SatelliteCode = tmp.SatelliteCode;
						lnb.LowFrequency = tmp.LowFrequency;
						lnb.HighFrequency = tmp.HighFrequency;
						lnb.SwitchFrequency = tmp.SwitchFrequency;

						list.AddOrUpdate(lnb);
					}
					else
					{
						// Reached when the type is disabled or an earlier LNB of the same type has
						// already been updated.
						remove.Add(lnb);
					}
				}
			}

			// Removals are collected during the scan and carried out afterwards as one batch,
			// between Lock and Commit/Unlock.
			if (remove.Count > 0)
			{
				list.Lock();

				// remove...
				foreach (LNB lnb in remove)
				{
					list.RemoveLNB(lnb);
				}

				list.Commit();
				list.Unlock();
			}

			// Add

			for (int loop = 0; loop < _lnbSettings.Count; loop++)
			{
				// A flag still set means the type is enabled but no existing LNB was updated for
				// it; CreateLNB supplies a fresh entry, which gets the DiSEqC type and the four
				// values.
				if (update[loop])
				{
					LNBSettings tmp = _lnbSettings[loop] as LNBSettings;

					LNB lnb = list.CreateLNB();
				
					lnb.DiSEqC = tmp.DiSEqC;
					lnb.SatelliteCode = tmp.SatelliteCode;
					lnb.LowFrequency = tmp.LowFrequency;
					lnb.HighFrequency = tmp.HighFrequency;
					lnb.SwitchFrequency = tmp.SwitchFrequency;

					list.AddOrUpdate(lnb);
				}
			}

			base.Apply();
		}

		public override void Reset()
		{
			// Resets values in memory only; the channel list is not touched.
			for (int loop = 0; loop < _lnbSettings.Count; loop++)
			{
				LNBSettings tmp = _lnbSettings[loop] as LNBSettings;
				tmp.Reset();
			}
		}

		public override void Restore()
		{
			Reset();

			// Each LNBSettings.Restore resets itself and then reads its saved keys.
			for (int loop = 0; loop < _lnbSettings.Count; loop++)
			{
				LNBSettings tmp = _lnbSettings[loop] as LNBSettings;
				tmp.Restore();
			}

			// Update LNBS in Channel List that points to the component
	
			PvrLNBList list = PvrChannelManager.Instance.GetChannelList(_pvrComponent) as PvrLNBList; 
			// Without an LNB list, the saved values stand and every Enabled flag stays false from
			// the reset.
			if (list == null)
			{
				return;
			}

			ArrayList array = list.GetLNBs();
			foreach (LNB lnb in array)
			{
				// Find diseqcType

				int index = -1;
				for (int loop = 0; loop < _lnbSettings.Count; loop++)
				{
					LNBSettings tmp = _lnbSettings[loop] as LNBSettings;
					if (tmp.DiSEqC == lnb.DiSEqC)
					{
						index = loop;
						break;
					}
				}

				// A listed LNB marks its type as enabled, and its satellite code and frequencies
				// replace the saved ones. Types with no LNB stay disabled, and an LNB of an
				// unknown type is ignored. If two LNBs share a type, the later one's values
				// remain.
				if (index != -1)
				{
					LNBSettings tmp = _lnbSettings[index] as LNBSettings;

					tmp.Enabled = true;
					tmp.SatelliteCode = lnb.SatelliteCode;
					tmp.LowFrequency = lnb.LowFrequency;
					tmp.HighFrequency = lnb.HighFrequency;
					tmp.SwitchFrequency = lnb.SwitchFrequency;
				}

			}
		}

		/// <summary>
		/// Points each LNB in the given list at the settings object for its DiSEqC type. An LNB
		/// whose type has no match ends up with null Settings, and a null list does nothing.
		/// </summary>
		public void ConnectLNBSToSettings(PvrLNBList lnbList)
		{
			if (lnbList == null)
			{
				return;
			}

			ArrayList lnbs = lnbList.GetLNBs();
			foreach (LNB lnb in lnbs)
			{
				lnb.Settings = null;

				foreach (LNBSettings settings in _lnbSettings)
				{
					if (settings.DiSEqC == lnb.DiSEqC)
					{
						lnb.Settings = settings;
						break;
					}
				}
			}
		}


	}

	/// <summary>
	/// Base implementation for devices that support DVB-S.
	/// </summary>
	public abstract class DefaultDVBS : DefaultDigital
	{
		/// <summary>
		/// One scan settings object per antenna, created on the first InitializeSettings call.
		/// </summary>
		private ScanSettingsDVBS[] _scanSettings;
		private PlayerSettingsDigital _playerSettings;
		private RecorderSettingsDigital _recorderSettings;

		/// <summary>
		/// Each settings group is created only once; later calls leave the existing objects and
		/// their values alone. This override does not call the base one, so the base device
		/// settings are not created here.
		/// </summary>
		public override void InitializeSettings(PvrHook pvrHook)
		{
			if (_scanSettings == null)
			{
				_scanSettings = new ScanSettingsDVBS[AntennaCount];

				for (int loop = 0; loop < _scanSettings.Length; loop++)
				{
					_scanSettings[loop] = new ScanSettingsDVBS(pvrHook.PvrComponent);
				}

				// Only the first antenna's scan settings are connected and restored from storage;
				// the others keep their constructor values.
				InitializeSettings(_scanSettings[0], pvrHook);
			}

			if (_playerSettings == null)
			{
				_playerSettings = new PlayerSettingsDigital(pvrHook.PvrComponent);
				InitializeSettings(_playerSettings, pvrHook);
			}

			if (_recorderSettings == null)
			{
				_recorderSettings = new RecorderSettingsDigital(pvrHook.PvrComponent);
				InitializeSettings(_recorderSettings, pvrHook);
			}
		}

		public override bool CanAcceptDeviceDestination(IRecordingDeviceDestination destination, object objectToRecord)
		{
			// Audio channels may only be recorded to a transcoded file destination; everything
			// else follows the base rule.
			if (objectToRecord is Channel)
			{	
				if ((objectToRecord as Channel).MediaType == MediaItemType.Audio)
				{
					if (destination is TranscodedFileRecordingDestination)
					{
						return true;
					}

					return false;
				}
			}
	
			return base.CanAcceptDeviceDestination(destination, objectToRecord);
		}

		public bool CanSupportChannelFinderCalibration
		{
			get { return false; }
		}

		
		public override bool IsDisplayObject(object obj)
		{
			// Audio channels and audio channel descriptors are hidden from display; other objects
			// follow the base rule, which hides channel finders.
			if (obj is Channel)
			{
				if ((obj as Channel).MediaType == MediaItemType.Audio)
				{
					return false;
				}
			}
			if (obj is IPvrChannelDescriptor)
			{
				if ((obj as PvrChannelDescriptor).MediaType == MediaItemType.Audio)
				{
					return false;
				}			
			}

			return base.IsDisplayObject(obj);
		}

		public override string GetComponentGroupName(PvrComponent pvrComponent)
		{
			return pvrComponent.FullName;
		}

		
		public override void ConfigureRecording(PvrHook pvrHook, IRecordingDeviceDestination destination, IPvrRecordingFormat format, IPvrChannelDescriptor channelDescriptor)
		{
			// Audio channels get a fixed chain: no compressor, no buffer, the DVB decompressor,
			// the AV renderer, and the MPAFileRenderer destination writing to the recording file.
			// Video channels go through the base setup.
			if (channelDescriptor.MediaType == MediaItemType.Audio)
			{	
				pvrHook.Pvr.Compressor = pvrHook.Pvr.AvailableCompressors["NullCompressor"];
				pvrHook.Pvr.Buffer = pvrHook.Pvr.AvailableBuffers["NullBuffer"];
				pvrHook.Pvr.Decompressor = pvrHook.Pvr.AvailableDecompressors["DVBDecompressor"];

				AddAVRenderer(pvrHook);

				FileRecordingDeviceDestination fileRecDest = destination as FileRecordingDeviceDestination;
				
				IDestination dest = pvrHook.Pvr.AvailableDestinations["MPAFileRenderer"];
				
				IFileDestination fileDest = dest as IFileDestination;
				if (fileDest != null)
				{
					fileDest.SetFile(fileRecDest.Filename);
					pvrHook.Pvr.Destinations.Add(fileDest);
				}
				else
				{
					// Nothing is added to Destinations in this case; the caller gets an exception
					// instead.
					throw new Exception("Configuration for DVBS-radio recording failed");
				}
			}
			else
			{
				base.ConfigureRecording(pvrHook, destination,  format,  channelDescriptor);
			}
		}

		public bool CanSupportLNBConfiguration
		{
			get { return true; }
		}

		public override tagEpgContent GetEPGContent(EPGDecoderMode mode)
		{
			// Returns the same result as the base for Normal mode; other modes fall through to the
			// base, which returns epgcontentSIEIT.
			if (mode ==	EPGDecoderMode.Normal)
			{
				return tagEpgContent.epgcontentEEPG;
			}

			return base.GetEPGContent(mode);
		}

		public object ScanSettings
		{
			get { return _scanSettings; }
		}

		public object PlayerSettings
		{
			get { return _playerSettings; }
		}

		public object RecorderSettings
		{
			get { return _recorderSettings; }
		}
		public void ConfigureScan(PvrHook pvrHook, int antennaIndex)
		{
			// Mutes audio only when the hooked tuner is a DVB-S tuner; otherwise it returns
			// without changing anything.
			IDVBSTuner tuner = pvrHook.Tuner.Tuner as IDVBSTuner;
			if (tuner == null)
			{
				return;
			}

			pvrHook.AudioController.Mute = true;
		}

		public override bool CanSupportChannelCreation
		{
			// DVB-S offers no manual channel creation, and CreateChannelDescriptorEditor below
			// returns no editor.
			get { return false; }
		}

		public IPvrChannelDescriptor CreateChannelDescriptor(PvrComponent pvrComponent)
		{
			// Both overloads build DVB-S descriptors; the second one also passes the tuner
			// parameters and the scan mode through.
			return new DVBSPvrChannelDescriptor(pvrComponent);
		}

		public IPvrChannelDescriptor CreateChannelDescriptor(PvrComponent pvrComponent, IGetSetParamDisp paramDisp, PvrTunerScanMode scanMode)
		{	
			return new DVBSPvrChannelDescriptor(pvrComponent, paramDisp, scanMode);
		}

		public override IChannelDescriptorEditor CreateChannelDescriptorEditor(PvrComponent pvrComponent, int antennaIndex)
		{
			return null;
		}
	}
}
