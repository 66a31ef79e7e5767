using BraviVia.PMC.Plugins.PVR.Properties;

namespace BraviVia.PMC.Plugins.PVR.Configuration
{
	/// <summary>
	/// Scan settings of one antenna input: the country whose channel table is scanned. The
	/// values are stored under the device name and the antenna index.
	/// </summary>
	public class DefaultScanSettings : PvrPropertyList
	{
		protected string _deviceName;
		private int _antennaIndex;
		private CountryCodeProperty _countryCodeProperty;

		public DefaultScanSettings(PvrComponent pvrComponent, int antennaIndex)
		{
			_deviceName = pvrComponent.FullName;
			_antennaIndex = antennaIndex;

			_countryCodeProperty = new CountryCodeProperty(_deviceName, antennaIndex);
			Add(_countryCodeProperty);
		}

		public int AntennaIndex
		{
			get { return _antennaIndex; }
		}

		public CountryCodeProperty CountryCodeProperty
		{
			get { return _countryCodeProperty; }
		}

		public CountryCode CountryCode
		{
			get { return _countryCodeProperty.CountryCode; }
		}
	}
}
