/*
 * Exposes one boolean per antenna of a device, stored in the settings under TV.Antenna.Enable and
 * keyed by device name and antenna index. Construction resets the value to its default and then
 * loads the stored one, so a missing or unreadable setting leaves it false. Apply writes the
 * current value back, and ValueChanged fires only when Value actually changes.
 */
using System;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Plugins.PVR.Properties
{
	/// <summary>
	/// Summary description for AntennaEnableProperty.
	/// </summary>
	public class AntennaEnableProperty: PvrPropertyList, IProperty
	{
		private string		_deviceName		= null;
		private int				_antennaIndex = 0;
		private	bool			_value				= false;
		private	bool			_default			= false;

    #region Construction, destruction

		public AntennaEnableProperty(string deviceName, int antennaIndex)
		{
			_deviceName = deviceName ;
			_antennaIndex = antennaIndex;
			Reset();
			// Restore runs after Reset so that the default stays in place when the setting cannot
			// be read. No handler can be attached yet, so neither call raises an event.
			Restore();
		}

		#endregion Construction, destruction

    #region IProperty impl


		public object[] PossibleValues
		{
			get {return null;}
		}

		/// <summary>See base class.</summary>
		public string Name
		{
			// One name per antenna; for example, index 2 gives Device.AntennaEnable.2.
			get {return "Device.AntennaEnable." + _antennaIndex;}
		}

		/// <summary>See base class.</summary>
		public string Category
		{
			get {return "Device.AntennaEnable.Category";}
		}

		/// <summary>See base class.</summary>
		public string Description
		{
			get {return "Device.AntennaEnable.Category";}
		}

		/// <summary>See base class.</summary>
		public bool Available
		{
			get {return true;}
		}

		/// <summary>See base class.</summary>
		public bool Enabled
		{
			get {return true;}
		}

		/// <summary>See base class.</summary>
		public bool ReadOnly
		{
			get {return false;}
		}

		/// <summary>See base class.</summary>
		public Type ValueType
		{
			get {return typeof(bool);}
		}

		/// <summary>See base class.</summary>
		public object Value
		{
			get {return _value;}
			set 
			{
				// A value that is not a bool throws on the cast. Exceptions from handlers are
				// swallowed, so a failing listener cannot undo the change.
				if ((bool)value != _value)
				{
					_value = (bool)value;
					if (ValueChanged != null)
					{
						try {ValueChanged(this, EventArgs.Empty);} catch {}
					}
				}
			}
		}

		/// <summary>See base class.</summary>
		public object Default
		{
			get 
			{
				return _default;
			}
			set 
			{
				_default = (bool)value;
			}
		}

		/// <summary>See base class.</summary>
		public object ValueStepping
		{
			get {return null;}
		}

		/// <summary>See base class.</summary>
		public event EventHandler ValueChanged;

    #endregion IProperty

    public override void Restore()
    {
			//Restore from settings
			try
			{
				// A null result from GetValue, or text that bool.Parse rejects, throws into the
				// empty catch and leaves the current value unchanged.
				string id = SettingsHelper.GetValue("TV.Antenna.Enable", _deviceName, _antennaIndex.ToString()).ToString();
				if(id != null) 
              Value = bool.Parse(id);
			}
			catch { }

			base.Restore();
    }

		#region Reset and Restore

    public override void Reset()
    {
			Value = Default;
      base.Reset();
    }

    public override void Apply()
    {
      // bool.ToString writes True or False, which bool.Parse in Restore reads back.
      SettingsHelper.SetValue("TV.Antenna.Enable", _value.ToString(), _deviceName, _antennaIndex.ToString());
      base.Apply();
    }

		#endregion Reset and Restore

	}
}
