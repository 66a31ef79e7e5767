/*
 * Satellite builds a name and numeric code from an XML node; the static Get overloads look
 * satellites up in SatelliteTable.Instance. SatelliteCodeProperty lets the user choose a satellite
 * by name and accepts only names found in that table. It passes the satellite's code to the
 * current input when that input is a DVB-S tuner. Its constructor sets the default from the
 * table's first entry, then Reset and Restore pick the value before the sorted name list is built.
 * The choice is saved under "TV.SatelliteCode" plus the LNB name.
 */
using System;
using System.Collections;
using BraviVia.PMC;
using System.Xml;
using Interop.TaldeVel;

namespace BraviVia.PMC.Plugins.PVR.Properties
{
	public class Satellite
	{
		private int _code;
		private string _name;

		public static Satellite Get(int code)
		{
			return SatelliteTable.Instance.GetByCode(code);
		}

		public static Satellite Get(string name)
		{
			return SatelliteTable.Instance.GetByName(name);
		}

		public Satellite(XmlNode node)
		{
			// Throws if the "Name" or "Id" attribute is missing, and int.Parse throws if Id is not
			// an integer.
			_name = node.Attributes["Name"].Value;
			_code = int.Parse(node.Attributes["Id"].Value);
		}

		public string Name
		{
			get{return _name;}
		}

		public int Code
		{
			get{return _code;}
		}
	}

	public class SatelliteCodeProperty : IPvrProperty	
	{
		private static SatelliteCodeProperty _instance;
		private string _lnbName;
		private string _deviceName;
		private string _value;
		private string _default;
		private string[] _possibleValues;
		/// <summary>
		/// Static and set by every constructor to the same SatelliteTable.Instance.
		/// </summary>
		private static SatelliteTable _satellites;
		private PvrHook _pvrHook;

		public static SatelliteCodeProperty Instance
		{
			get
			{
				// Created once, on first access, with a null device name and an empty LNB name.
				if (_instance == null)
					_instance = new SatelliteCodeProperty(null);
				return _instance;
			}
		}

		public SatelliteCodeProperty(string deviceName) : this(deviceName, "")
		{
		}

		public SatelliteCodeProperty(string deviceName, string lnbname)
		{
			_deviceName = deviceName;
			_lnbName = lnbname;
			_satellites = SatelliteTable.Instance;
			if (_satellites.Count > 0)
				_default = ((Satellite)(_satellites[0])).Name;
			// Reset applies the default first; Restore then replaces it only with a stored name
			// found in the table. With no hook connected yet, UpdatePvr does nothing here.
			Reset();
			Restore();	
			ArrayList names = new ArrayList();
			foreach (Satellite s in _satellites)
			{
				names.Add(s.Name);
			}
			// Names are sorted alphabetically, so the list order can differ from the table order
			// that chose the default.
			names.Sort();
			_possibleValues = (string[])names.ToArray(typeof(string));
		}

		public void Connect(PvrHook pvrHook)
		{
			_pvrHook = pvrHook;
			UpdatePvr(_pvrHook);
		}

		public void Disconnect()
		{
			_pvrHook = null;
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
				IInput input = (pvrHook.Pvr.Source as IDeviceSource).CurrentInput;
				// Only a DVB-S tuner input receives the code; other inputs and any exception are
				// ignored.
				if (input is IDVBSTuner)
				{
					(input as IDVBSTuner).SetSatellite(SatelliteCode);
				}
			}
			catch{}
		}

		#region IProperty Members

		public bool AllowProxyProperty
		{
			get
			{
				return true;
			}
		}

		public object[] PossibleValues
		{
			get
			{
				return _possibleValues;
			}
		}

		public string Name
		{
			get
			{
				// With the default empty LNB name the result ends in a dot:
				// "Device.SatelliteCode.".
				return "Device.SatelliteCode." + _lnbName;
			}
		}
		
		public string Category
		{
			get
			{
				return "Device.SatelliteCode.Category";
			}
		}

		public string Description
		{
			get
			{
				return "Device.SatelliteCode.Category";
			}
		}

		public bool ReadOnly
		{
			get
			{
				return false;
			}
		}

		public bool Available
		{
			get
			{
				return true;
			}
		}

		public bool Enabled
		{
			get
			{
				return true;
			}
		}

		public Type ValueType
		{
			get
			{
				return typeof(string);
			}
		}

		public object Value
		{
			get
			{
				return _value;
			}

			set
			{
				if (value.ToString() != _value)
				{
					// Names not in the satellite table are ignored silently, with no change and no
					// event.
					if (_satellites.GetByName(value.ToString()) != null)
					{
						_value = value.ToString();
						UpdatePvr(_pvrHook);
						if (this.ValueChanged != null)
						{
							try
							{
								this.ValueChanged(this, EventArgs.Empty);
							}
							catch{}
						}
					}
				}
			}
		}

		public object Default
		{
			get
			{
				return _default;
			}
		}

		public object ValueStepping
		{
			get
			{
				return null;
			}
		}

		public event EventHandler ValueChanged;

		public void Restore()
		{
			try
			{
				string newValue =
					SettingsHelper.GetValue("TV.SatelliteCode" + _lnbName, _deviceName).ToString();
				// Empty or unknown stored names keep the current value.
				if ((newValue != null) && (newValue != "") && (_satellites.GetByName(newValue) != null))
					Value = newValue;
			}
			catch
			{
			}
		}

		public void Reset()
		{
			this.Value = Default;
		}

		public void Apply()
		{
			SettingsHelper.SetValue("TV.SatelliteCode" + _lnbName, _value, _deviceName);
		}

		#endregion
		
		public int SatelliteCode
		{
			get
			{
				// _value must name a table entry, since the lookup's result is dereferenced
				// directly.
				return _satellites.GetByName(_value).Code;
			}
			set
			{
				// Codes not in the table are ignored; a known code is applied by name through
				// Value.
				Satellite s = _satellites.GetByCode(value);
				if (s != null)
					Value = s.Name;
			}
		}
	}
}
