/*
 * Extends the default per-antenna scan settings with a file-import option, whose enabled flag and
 * file name are stored under the device name and antenna index. Each override handles these two
 * values and then defers to the base class.
 */
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Plugins.PVR.Configuration
{
	public class ScanSettingsFMRadio : DefaultScanSettings
	{
		FileImportProperty	_fileImport;
		
		public ScanSettingsFMRadio(PvrComponent pvrComponent, int antennaIndex) : base(pvrComponent, antennaIndex)
		{
			_fileImport = new FileImportProperty("ImportFilename");
			Add(_fileImport);
		}

		public override void Apply()
		{
			SettingsHelper.SetValue("FileImport.Enabled", _fileImport.Enabled.ToString(), _deviceName, AntennaIndex.ToString());
			SettingsHelper.SetValue("FileImport.Filename", _fileImport.FileName, _deviceName, AntennaIndex.ToString());

			base.Apply();
		}
		
		public override void Reset()
		{
			_fileImport.Enabled    = false;
			_fileImport.FileName   = null;
			
			base.Reset();
		}

		public override void Restore()
		{
			try
			{
				// A missing value, a null or text that is not a boolean ends up in the catch. The
				// catch resets both fields, even when the first one was read.
				_fileImport.Enabled	= bool.Parse(SettingsHelper.GetValue("FileImport.Enabled", _deviceName, AntennaIndex.ToString()).ToString());
				_fileImport.FileName= SettingsHelper.GetValue("FileImport.Filename", _deviceName, AntennaIndex.ToString()).ToString();
			}
			catch
			{
				_fileImport.Enabled	= false;
				_fileImport.FileName= null;
			}

			base.Restore();
		}
	}
}
