/*
 * Exposes the capture device's audio source as a string property chosen from the source names the
 * device reports. The constructor loads those names and picks a default: the first name containing
 * "(PCI)" or "PCTV", otherwise the first name. It applies that default through Reset and then any
 * saved value through Restore. Connect stores the hook, checks the value against the list again
 * and sends it to the device. AudioSourceInputProperty subscribes to this class's ValueChanged to
 * swap its own list of inputs.
 */
using System;
using System.Collections;

using BraviVia.PMC.Base;
using BraviVia.QUASL;



namespace BraviVia.PMC.Plugins.PVR.Properties
{

public class AudioSourceProperty : IPvrProperty
{

	

	private string _deviceName;
	private string _value;
	private string _default;
	private string[] _possibleValues;
	
	private PvrHook _pvrHook;

	public AudioSourceProperty(PvrComponent pvrComponent)
	{
		_deviceName = pvrComponent.FullName;

		// initialize possible values
		InitializePossibleValues(pvrComponent);
		// initialize default value
		if (_default == null && _possibleValues.Length > 0)
		{
			foreach(string name in _possibleValues)
			{
				if (name.IndexOf("(PCI)") >= 0 || name.IndexOf("PCTV") >= 0)
				{
					_default = name;
					break;
				}
			}

			if (_default == null)
				_default = _possibleValues[0];
		}
		// Reset applies the computed default; Restore then replaces it only when the stored name
		// passes IsValid.
		Reset();
		Restore();
	}



	#region IPvrProperty Members

	public void Connect(PvrHook pvrHook)
	{
		_pvrHook = pvrHook;

		// A value no longer in the list is dropped and replaced by the first name; with an empty
		// list both default and value are cleared.
		if (_possibleValues.Length > 0)
		{
			if (_value != null && !IsValid(_value))
				_value = null;
			if (_value == null)
				Value = _possibleValues[0];
		}
		else
		{
			_default = null;
			Value = null;
		}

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
			pvrHook.Lock();
			try
			{
				Interop.TaldeVel.IDeviceSource deviceSource = pvrHook.Pvr.Source as Interop.TaldeVel.IDeviceSource;
				Interop.TaldeVel.IInput currentInput = deviceSource.CurrentInput;
				// Selects the source by name on the current input and reads the name back, so
				// _value matches what the device actually selected.
				currentInput.SetAudioSource(currentInput.AudioSources[_value]);
				_value = currentInput.CurrentAudioSource.Name;
			}
			catch
			{
			}
			
			pvrHook.Unlock();
		}
		catch
		{
		}
	}

	#endregion

	#region IProperty Members

	public bool AllowProxyProperty{get{return true;}}
	public string Name{get{return "Device.Audio.Source";}}
	public string Category{get{return "Device.Audio.Source.Category";}}
	public string Description{get{return "Device.Audio.Source.Category";}}
	public bool ReadOnly{get{return false;}}
	public bool Available{get{return _possibleValues != null && _possibleValues.Length > 0;}}
	public bool Enabled{get {return true;}}
	public Type ValueType{get{return typeof(string);}}

	public object Value
	{
		get{return _value;}		
		set
		{
			if (value == null && _value != null || value != null && value.ToString() != _value)
			{
				string newValue = value != null ? value.ToString() : null;
				if (!IsValid(newValue))
					return;
				_value = newValue;
			
				UpdatePvr(_pvrHook);
			
				if (ValueChanged != null)
				{
					try{ValueChanged(this, EventArgs.Empty);}
					catch{}
				}
			}
		}
	}
	
	public object Default
	{
		get{return this._default;}
		set{this._default = value != null ? value.ToString() : null;}
	}

	public object[] PossibleValues{get{return this._possibleValues;}	}
	public object ValueStepping{get{return null;}}

	public event EventHandler ValueChanged;

	public void Restore()
	{
		try
		{
			// The setting is stored under this key together with the device's full name, so each
			// device keeps its own source.
			string audioSource = SettingsHelper.GetValue("Audio.AudioSource.Device", _deviceName).ToString();
			if (audioSource != null)
			{
				Value = audioSource;
			}
		}
		catch
		{
		}
	}

	public void Reset()
	{
		this.Value = this.Default;
	}

	public void Apply()
	{
		SettingsHelper.SetValue("Audio.AudioSource.Device", _value, _deviceName);
	}

	#endregion

	private void InitializePossibleValues(PvrComponent pvrComponent)
	{
		ArrayList sourceNames = PvrHelper.GetAllAudioSourceNames(pvrComponent.SourceName, pvrComponent.TunerName) as ArrayList;
		if (sourceNames != null)
			_possibleValues = (string[])sourceNames.ToArray(typeof(string));
	}

	private bool IsValid(string audioSource)
	{
		// An empty list makes every name valid, including null.
		if (_possibleValues.Length == 0)
			return true;
		foreach (string valid in _possibleValues)
			if (valid == audioSource)
				return true;
		return false;
	}
}
}
