/*
 * Holds DVB-T scan settings for one antenna. It adds file import and scrambled-channel options to
 * the base scan settings and, for antenna 0 only, a self-powered antenna option. Values are stored
 * through SettingsHelper under the device name and the antenna index, and the base class then
 * handles its own part.
 */
using System.ComponentModel;
using BraviVia.PMC.Base;
using Interop.TaldeVel;
using BraviVia.PMC.Plugins.PVR;
using BraviVia.QUASL;
using BraviVia.PMC.Plugins.PVR.Properties;

namespace BraviVia.PMC.Plugins.PVR.Configuration
{
	/// <summary>
	/// Scan settings for devices that support DVB-T
	/// </summary>
	public class ScanSettingsDVBT : DefaultScanSettings
	{
		private bool _ignoreScrambled = false;

		private SelfPoweredAntennaProperty _selfPoweredAntennaProperty;
		private FileImportProperty _fileImport;


		public ScanSettingsDVBT(PvrComponent pvrComponent, int antennaIndex) : base(pvrComponent, antennaIndex)
		{	
			_fileImport = new FileImportProperty("ImportFilename");
			Add(_fileImport);

			// Only the first antenna gets the self-powered property; for any other antenna it
			// stays null.
			if (antennaIndex == 0)
			{
				_selfPoweredAntennaProperty = new SelfPoweredAntennaProperty(pvrComponent.FullName, antennaIndex);
				Add(_selfPoweredAntennaProperty);
			}

		}

		[Browsable(false)]
		public SelfPoweredAntennaProperty SelfPoweredAntennaProperty
		{
			get { return _selfPoweredAntennaProperty; }
		}

	
		[Browsable(false)]
		[Category("Misc")]
		public bool SelfPoweredAntenna
		{
			get 
			{ 
				// Reads as false when the property does not exist, and in that case the setter
				// does nothing.
				return _selfPoweredAntennaProperty != null && (bool)_selfPoweredAntennaProperty.Value;
			}
			set
			{ 
				if (_selfPoweredAntennaProperty != null)
				{
					_selfPoweredAntennaProperty.Value = value;
				}
			}
		}

		
		[Category("Misc")]
		public bool IgnoreScrambled
		{
			get { return _ignoreScrambled; }
			set { _ignoreScrambled = value; }
		}

		public override void Apply()
		{
			// Stored under the device name plus the antenna index, so each antenna keeps its own
			// values.
			SettingsHelper.SetValue("FileImport.Enabled", _fileImport.Enabled.ToString(), _deviceName, AntennaIndex.ToString());
			SettingsHelper.SetValue("FileImport.Filename", _fileImport.FileName, _deviceName, AntennaIndex.ToString());
			SettingsHelper.SetValue("Scan.NoScrambled", _ignoreScrambled.ToString(), _deviceName, AntennaIndex.ToString());

			base.Apply();
		}

		public override void Reset()
		{
			_ignoreScrambled = false;
			_fileImport.Enabled = false;
			_fileImport.FileName = null;
			

			base.Reset();
		}

		public override void Restore()
		{
			// Unlike Reset, this sets no defaults first: a missing scrambled-channel entry keeps
			// the current value, while a failed file import read resets both import values.
			try
			{
				_fileImport.Enabled = bool.Parse(SettingsHelper.GetValue("FileImport.Enabled", _deviceName, AntennaIndex.ToString()).ToString());
				_fileImport.FileName = SettingsHelper.GetValue("FileImport.Filename", _deviceName, AntennaIndex.ToString()).ToString();
			}
			catch
			{
				_fileImport.Enabled = false;
				_fileImport.FileName = null;
			}
		
			try
			{
				_ignoreScrambled = bool.Parse(SettingsHelper.GetValue("Scan.NoScrambled", _deviceName, AntennaIndex.ToString()).ToString());
			}
			catch
			{
			}

			base.Restore();
		}
		
	}
}
