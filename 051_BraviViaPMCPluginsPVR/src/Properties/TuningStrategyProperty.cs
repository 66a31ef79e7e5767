using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
//using OOF.Win.Design; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC.PMCSettingsManager;

namespace BraviVia.PMC.Plugins.PVR.Properties
{
	/// <summary>
	/// The tuning strategy property for selecting between autodetect, microtune, and conexant
	/// (softop) tuning.
	/// </summary>
	public class TuningStrategyProperty: BraviVia.PMC.Base.IProperty
	{
		#region Constructors...
		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="deviceName">Name of the BDA device, typically from IBDACapture</param>
		/// <param name="antennaIndex">Index to LNB cards, always 0 for broadcast tuners</param>
		public TuningStrategyProperty(string deviceName, int antennaIndex)
			: this(deviceName, antennaIndex, Interop.TaldeVel.tagTuningStrategy.TuningStrategy_Default)
		{}

		/// <summary>
		/// Well... a default constructor.
		/// </summary>
		/// <param name="deviceName">Name of the BDA device, typically from IBDACapture</param>
		/// <param name="antennaIndex">Index to LNB cards, always 0 for broadcast tuners</param>
		public TuningStrategyProperty(string deviceName, int antennaIndex, Interop.TaldeVel.tagTuningStrategy tuningStrategy)
			: this(deviceName, antennaIndex, tuningStrategy, null)
		{}

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="deviceName">Name of the BDA device, typically from IBDACapture</param>
		/// <param name="antennaIndex">Index to LNB cards, always 0 for broadcast tuners</param>
		/// <param name="tuningStrategy">Default tuning strategy</param>
		/// <param name="countryCodeProperty">Country code property holding the default to use</param>
		public TuningStrategyProperty(string deviceName, int antennaIndex, Interop.TaldeVel.tagTuningStrategy tuningStrategy, CountryCodeProperty countryCodeProperty)
		{
			// The device name and antenna index together key the saved value, so each tuner input
			// keeps its own strategy.
			_deviceName = deviceName;
			_antennaIndex = antennaIndex;
			_possibleValues = new string[] {
				Interop.TaldeVel.tagTuningStrategy.TuningStrategy_Default.ToString(),
				Interop.TaldeVel.tagTuningStrategy.TuningStrategy_Conexant.ToString(),
				Interop.TaldeVel.tagTuningStrategy.TuningStrategy_Microtune.ToString()
			};
			// Kept as text because Reset assigns it through Value, which parses the enum name.
			_default = tuningStrategy.ToString();

			_countryCodeProperty = countryCodeProperty;
			if ( null != _countryCodeProperty )
			{
				// The country code's default replaces the one passed in, and is refreshed again
				// whenever the country changes.
				UpdateFromCountryCodeProperty();
				_countryCodeProperty.ValueChanged += new EventHandler( countryCodeProperty_ValueChanged );
			}
            
			// Reset comes first so a missing or unreadable saved value still leaves the default;
			// Restore then overrides it when a saved one exists.
			Reset();
			Restore();
		}
		#endregion

		#region IProperty Members...
		/// <summary>
		/// Possible values of the property.
		/// </summary>
		public object[] PossibleValues
		{
			get 
			{
				return _possibleValues;
			}
		}

		/// <summary>
		/// Name of the property.
		/// </summary>
		public string Name 
		{
			get { return "Scan.TuningStrategy"; }
		}

		/// <summary>
		/// Category of the property.
		/// </summary>
		public string Category 
		{
			get { return "Scan.TuningStrategy.Category"; }
		}

		/// <summary>
		/// Description of the property.
		/// </summary>
		public string Description 
		{
			get { return "Scan.TuningStrategy.Description"; }
		}

		/// <summary>
		/// Specifies if the proerty is read-only.
		/// </summary>
		public bool ReadOnly 
		{
			get { return false; }
		}

		/// <summary>
		/// Specifies if the proerty is available.
		/// </summary>
		public bool Available 
		{
			get { return true;}
		}

		/// <summary>
		/// Specifies if the proerty is enabled.
		/// </summary>
		public bool Enabled 
		{
			get { return true; }
		}

		/// <summary>
		/// Type of the value.
		/// </summary>
		public System.Type ValueType
		{
			get 
			{ 
				return typeof(string);
			}
		}

		/// <summary>
		/// Value of the property.
		/// </summary>
		public object Value 
		{
			get
			{
				// Returned as the enum name, matching the strings in PossibleValues.
				return _value.ToString();
			}
			set
			{
				try
				{
					// Unknown names fail Enum.Parse and are silently ignored, leaving the current
					// value; a null value is ignored the same way.
					Interop.TaldeVel.tagTuningStrategy newValue = 
						(Interop.TaldeVel.tagTuningStrategy)Enum.Parse(typeof(Interop.TaldeVel.tagTuningStrategy), value.ToString());

					// Listeners are told only on a real change, so Reset followed by Restore to
					// the same value raises nothing.
					if( ( newValue != _value ) )
					{
						_value = newValue;

						// Notify upper layers
						if ( ValueChanged != null )
						{
							try
							{
								this.ValueChanged( this, EventArgs.Empty );
							}
							catch ( Exception )
							{
							}
						}						
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Default value of the property.
		/// </summary>
		public object Default 
		{
			get 
			{ 
				return _default;
			}
		}

		/// <summary>
		/// Value stepping used when going between possible values.
		/// </summary>
		public object ValueStepping 
		{
			get { return null; }
		}

		/// <summary>
		/// Notification when the value of the property has changed.
		/// </summary>
		public event EventHandler ValueChanged;		
		#endregion

		#region Properties...
		/// <summary>
		/// Gets the enum representing the last read value
		/// </summary>
		public Interop.TaldeVel.tagTuningStrategy TuningStrategy
		{
			get { return _value; }
		}
		#endregion

		#region Methods...
		/// <summary>
		/// Updates the value based on the current values of the contained CountryCode.
		/// </summary>
		public void UpdateFromCountryCodeProperty()
		{
			if ( null != _countryCodeProperty &&
				null != _countryCodeProperty.CountryCode )
			{
				// Changes only the default; the current value moves only when Reset runs
				// afterwards.
				_default = _countryCodeProperty.CountryCode.DefaultTuningStrategy.ToString();
			}
		}
		#endregion

		#region Handlers...
		void countryCodeProperty_ValueChanged(object sender, EventArgs args)
		{
			UpdateFromCountryCodeProperty();
			// A country change discards the user's choice in favour of the new country's default,
			// without saving it.
			Reset();
		}
		#endregion

		#region Event helpers...
		///<summary>
		///	Update the value to the last one saved in the database.
		///</summary>
		public void Restore()
		{
			try
			{
				// Any failure reading the saved value is swallowed, so the current value stays as
				// it was.
				Value = SettingsHelper.GetValue( @"Scan.Strategy", _deviceName, _antennaIndex.ToString() ).ToString();
			}
			catch
			{}
		}

		/// <summary>
		/// This function resets all values according to this components default values.
		/// </summary>
		public void Reset()
		{
			Value = _default;
		}

		/// <summary>
		/// Save the current value to the database.
		/// </summary>
		public void Apply()
		{
			// Writes only on Apply; changing Value alone is not saved.
			SettingsHelper.SetValue(@"Scan.Strategy", _value.ToString(), _deviceName, _antennaIndex.ToString() );
		}
		#endregion

		#region Private member variables...
		private string _deviceName;
		private Interop.TaldeVel.tagTuningStrategy _value;
		private string _default;
		private string[] _possibleValues;
		private CountryCodeProperty _countryCodeProperty;
		private int _antennaIndex;
		#endregion
	}
}
