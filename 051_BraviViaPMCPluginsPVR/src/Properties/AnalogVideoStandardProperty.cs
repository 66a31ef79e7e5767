using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
//using OOF.Win.Design; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC.PMCSettingsManager;

namespace BraviVia.PMC.Plugins.PVR.Properties
{
	/// <summary>
	/// The analogVideoStandardProperty property for selecting between different analog video standards.
	/// </summary>
	public class AnalogVideoStandardProperty: BraviVia.PMC.Base.IProperty
	{
		#region Constructors...
		/// <summary>
		/// Constructor.  All values retrieved from the database.
		/// </summary>
		/// <param name="deviceName">Name of the BDA device, typically from IBDACapture</param>
		public AnalogVideoStandardProperty(string deviceName)
			: this(deviceName, Interop.TaldeVel.tagAnalogVideoStandard.AnalogVideo_None)
		{}

		/// <summary>
		/// Constructor.  All values retrieved from the database.
		/// </summary>
		/// <param name="deviceName">Name of the BDA device, typically from IBDACapture</param>
		public AnalogVideoStandardProperty(string deviceName, int antennaIndex)
			: this(deviceName, antennaIndex, Interop.TaldeVel.tagAnalogVideoStandard.AnalogVideo_None)
		{}

		/// <summary>
		/// Constructor with an explicit default value. The current value
		/// is restored from the database.
		/// </summary>
		/// <param name="deviceName">Name of the BDA device, typically from IBDACapture</param>
		public AnalogVideoStandardProperty(string deviceName, Interop.TaldeVel.tagAnalogVideoStandard analogVideoStandard)
			: this(deviceName, 0, analogVideoStandard)
		{}

		/// <summary>
		/// Constructor with an explicit default value. The current value
		/// is restored from the database.
		/// </summary>
		/// <param name="deviceName">Name of the BDA device, typically from IBDACapture</param>
		public AnalogVideoStandardProperty(string deviceName, int antennaIndex, Interop.TaldeVel.tagAnalogVideoStandard analogVideoStandard)
		{
			// The device name and antenna index together key the saved value, so each input keeps
			// its own standard.
			_deviceName = deviceName;
			// Kept as text because Reset assigns it through Value, which parses the enum name.
			_default = analogVideoStandard.ToString();
 			_antennaIndex = antennaIndex;				

			// Offers every name the enum defines, so the list follows the interop enum without
			// manual upkeep.
			ArrayList list = new ArrayList();
			EnumConverter converter = new EnumConverter(typeof(Interop.TaldeVel.tagAnalogVideoStandard));
			ICollection col = converter.GetStandardValues();
			foreach(object item in col)
			{
				list.Add(item.ToString());
			}
			_possibleValues = (string[])list.ToArray(typeof(string));
			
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
			get { return "Device.AnalogVideoStandard"; }
		}

		/// <summary>
		/// Category of the property.
		/// </summary>
		public string Category 
		{
			get { return "Device.AnalogVideoStandard.Category"; }
		}

		/// <summary>
		/// Description of the property.
		/// </summary>
		public string Description 
		{
			get { return "Device.AnalogVideoStandard.Description"; }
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
				return _value.ToString();
			}
			set
			{
				try
				{
					// Unknown names fail Enum.Parse and are silently ignored, leaving the current
					// value; a null value is ignored the same way.
					Interop.TaldeVel.tagAnalogVideoStandard newValue = 
						(Interop.TaldeVel.tagAnalogVideoStandard)Enum.Parse(typeof(Interop.TaldeVel.tagAnalogVideoStandard), value.ToString());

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
		/// Returns enum value based on the current string value
		/// </summary>
		public Interop.TaldeVel.tagAnalogVideoStandard AnalogVideoStandard
		{
			get { return _value; }
		}
		#endregion

		#region Event helpers...
		/// <summary>
		/// Update the value to the last one saved in the database.
		/// </summary>
		public void Restore()
		{
			try
			{
				// Any failure reading the saved value is swallowed, so the current value stays as
				// it was.
				Value = SettingsHelper.GetValue( @"Video.Standard", _deviceName, _antennaIndex.ToString() ).ToString();
			}
			catch
			{}
		}

		/// <summary>
		/// Resets the value to its default.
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
			SettingsHelper.SetValue(@"Video.Standard", _value.ToString(), _deviceName, _antennaIndex.ToString() );
		}
		#endregion

		#region Private member variables...
		private string _deviceName;
		private Interop.TaldeVel.tagAnalogVideoStandard _value;
		private string _default;
		private string[] _possibleValues;
		private int _antennaIndex;									// Antenna index
		#endregion
	}
}
