/*
 * Exposes the TV country as a string property holding a country name from CountryCodeTable, and
 * pushes that country's numeric code to the current input when it is a supported tuner type. A
 * lazily created shared instance has no device name and antenna 0, while other instances are made
 * per device and antenna. The constructor picks a value from the culture, from the install
 * settings or from a fixed name, then overrides it with any saved setting, and only then fills the
 * sorted list of names. Unlike the audio properties, Connect only stores the hook and does not
 * push the value.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Threading;

using BraviVia.PMC.Base;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.QUASL;



namespace BraviVia.PMC.Plugins.PVR.Properties
{
	public class CountryCodeProperty : IPvrProperty
	{
		private static CountryCodeProperty _instance;

		private string _deviceName;
		private string _value;
		private string[] _possibleValues;
		private CountryCodeTable _countryCodes;
		private PvrHook _pvrHook;
		private int _antennaIndex;

		public static CountryCodeProperty Instance
		{
			get
			{
				if (_instance == null)
					_instance = new CountryCodeProperty(null, 0);
				return _instance;
			}
		}
        
		public CountryCodeProperty(string deviceName, int antennaIndex)
		{
			_deviceName = deviceName;
			_antennaIndex = antennaIndex;
			_countryCodes = CountryCodeTable.Instance;
			Reset();
			Restore();

			// initialize all possible values
			ArrayList names = new ArrayList();
			foreach(CountryCode countryCode in this._countryCodes)
			{
				names.Add(countryCode.Name);
			}
			// ArrayList.Sort compares strings with the current culture, so PossibleValues is
			// alphabetical and does not follow the table's order.
			names.Sort();
			this._possibleValues = (string[])names.ToArray(typeof(string));
		}

		

		#region IPvrProperty Members

		public void Connect(PvrHook pvrHook)
		{
			this._pvrHook = pvrHook;
		}

		public void Disconnect()
		{
			this._pvrHook = null;
		}

		public void ChannelChanged()
		{
		}

		public void UpdatePvr(PvrHook pvrHook)
		{
			if (pvrHook == null)
				return;

			try
			{
				Interop.TaldeVel.IDeviceSource deviceSource = pvrHook.Pvr.Source as Interop.TaldeVel.IDeviceSource;
				Interop.TaldeVel.IInput currentInput = deviceSource.CurrentInput;
                
				// if the device is an analog tv tuner, set the country code
				if (currentInput is Interop.TaldeVel.IAnalogTvTuner) 
				{
					(currentInput as Interop.TaldeVel.IAnalogTvTuner).SetCountryCode(this.CountryCode.Code);
				}
				// if the device is a FM Radio tuner, set the country code
				else if (currentInput is Interop.TaldeVel.IFMRadioTuner) 
				{
					(currentInput as Interop.TaldeVel.IFMRadioTuner).SetCountryCode(this.CountryCode.Code);
				}
				// if the device is a DVBT tuner, set the country code
				else if (currentInput is Interop.TaldeVel.IDVBTTuner) 
				{
					(currentInput as Interop.TaldeVel.IDVBTTuner).SetCountryCode(this.CountryCode.Code);
				}
			}	
			catch {}	
		}

		#endregion
		#region IProperty Members

		public bool AllowProxyProperty{get{return true;}}
		public object[] PossibleValues{get {return this._possibleValues;}	}
		public string Name{get{return "Device.CountryCode";}}
		public string Category{get{return "Device.CountryCode.Category";}}
		public string Description{get{return "Device.CountryCode.Category";}}
		public bool ReadOnly{get{return false;}}
		public bool Available{get{return true;}}
		public bool Enabled{get{return true;}}
		public Type ValueType{get{return typeof(string);}}
		public object Value
		{
			get{return _value;}
			set
			{
				// A name not found in the table is ignored and no event is raised.
				if (value.ToString() != _value && this._countryCodes.GetByName(value.ToString()) != null)
				{
					_value = value.ToString();
			
					UpdatePvr(_pvrHook);
			
					if (ValueChanged != null)
					{
						try{ValueChanged(this, EventArgs.Empty);}
						catch{}
					}
				}
			}
		}
		public object Default{get{return null;}}

		public object ValueStepping{get{return null;}}
		
		public event EventHandler ValueChanged;

		public void Restore()
		{
			try
			{
				// The setting is keyed by device name and antenna index, so each antenna can keep
				// its own country.
				string countryCode = SettingsHelper.GetValue("TV.CountryCode", _deviceName, _antennaIndex.ToString()).ToString();
				if (countryCode != null && countryCode != "" && this._countryCodes.GetByName(countryCode) != null) 
				{
					Value = countryCode;
				}
			}
			catch
			{}
		}

		public void Reset()
		{
			// Tried in order: the country in parentheses in the culture's English name, then the
			// numeric country code from the install settings, then this fixed name.
			string defaultValue = "Germany"; 
			CultureInfo cultureinfo = Thread.CurrentThread.CurrentCulture;
			string cName = cultureinfo.EnglishName;
			
			PTrace.D2(PTraceConfig.DefaultTraceModule,"CultureName: " + cName);
			PTrace.D2(PTraceConfig.DefaultTraceModule,"Name: " + cultureinfo.Name);
			PTrace.D2(PTraceConfig.DefaultTraceModule,"NativeName: " + cultureinfo.NativeName);
			PTrace.D2(PTraceConfig.DefaultTraceModule,"LCID: " +  cultureinfo.LCID);
			PTrace.D2(PTraceConfig.DefaultTraceModule,"3L-ISO: " + cultureinfo.ThreeLetterISOLanguageName);
			PTrace.D2(PTraceConfig.DefaultTraceModule,"DisplayName: " + cultureinfo.DisplayName);
 
			// Example: "German (Austria)" has "(" at 7, so index becomes 8, ")" is found at 15 and
			// Substring(8, 7) gives "Austria". A name without parentheses skips to the install
			// setting.
			int index = cName.IndexOf("(");
			if (index > 0)
			{
				index++;
				int index2 = cName.IndexOf(")", index);
				if (index2 > 0)
				{
					cName = cName.Substring(index, index2-index);
					PTrace.D2(PTraceConfig.DefaultTraceModule,"culture to lookup:" + cName);
					if (this._countryCodes.GetByName(cName) != null)
					{
						PTrace.D2(PTraceConfig.DefaultTraceModule,"culture found");
						Value = cName;
						return;
					}
				}
			}
			try
			{
				string code = PMCSettingsManager.PmcSettingsManager.GetInstance().GetProperty("TVChannel.Country");
				PTrace.D2(PTraceConfig.DefaultTraceModule,"CoutryCode from install: " + code );
				// int.Parse throws for a missing or non-numeric setting; the catch then falls
				// through to the fixed name.
				CountryCode countryCode = BraviVia.PMC.Plugins.PVR.Properties.CountryCode.GetCountyCodeFromCode(int.Parse(code));
				if (countryCode != null)
				{
					PTrace.D2(PTraceConfig.DefaultTraceModule,"culture found: " + countryCode.Name);
					Value = countryCode.Name;
					return;
				}
			}
			catch {}
			this.Value = defaultValue;			
		}

		public void Apply()
		{
			SettingsHelper.SetValue("TV.CountryCode", this._value, _deviceName, _antennaIndex.ToString());
		}

		#endregion

		/// <summary>
		/// Returns null when the current name is not in the table.
		/// </summary>
		public CountryCode CountryCode
		{
			get
			{
				return this._countryCodes.GetByName(this._value.ToString());
			}
		}
	}


}
