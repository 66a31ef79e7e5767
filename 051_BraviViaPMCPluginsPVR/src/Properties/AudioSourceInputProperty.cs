/*
 * Exposes which input of the chosen audio source is used, as a string property whose allowed
 * values depend on AudioSourceProperty. At construction it builds a table from each audio source
 * name to that source's input names. It then takes the list for the source property's current
 * value, normalizes default and value, and applies any saved setting. When the source property
 * raises ValueChanged, the list is swapped, the value is checked again and the result is pushed to
 * the device. Device writes happen only while a hook from Connect is held, and they run under that
 * hook's lock.
 */
using System;
using System.Collections;

using BraviVia.PMC.Base;


namespace BraviVia.PMC.Plugins.PVR.Properties
{

public class AudioSourceInputProperty : IPvrProperty
{


	private string _deviceName;
	private string _value;
	private string _default;
	private string[] _possibleValues;
	
	/// <summary>
	/// Null until Connect and again after Disconnect; while null, value changes are only kept
	/// locally and UpdatePvr returns at once.
	/// </summary>
	private PvrHook _pvrHook;
	private AudioSourceProperty _audioSourceProperty;
	private PvrComponent _pvrComponent;
	/// <summary>
	/// Maps each audio source name to a string array of its input names; Available is true as soon
	/// as it holds at least one entry.
	/// </summary>
	private Hashtable _possibleValuesTable;

	public AudioSourceInputProperty(PvrComponent pvrComponent, AudioSourceProperty audioSourceProperty)
	{
		_deviceName = pvrComponent.FullName;
		
		_audioSourceProperty = audioSourceProperty;

		_pvrComponent = pvrComponent;
		InitializePossibleValues(pvrComponent);

		try
		{
			// A source name missing from the Hashtable yields null, which leaves the property
			// disabled and makes every value valid.
			_possibleValues = this._audioSourceProperty.Value != null ? 
				(string[])(this._possibleValuesTable[this._audioSourceProperty.Value.ToString()]) : 
				null;
		}
		
		catch{}

		// Order matters: AdjustValues picks the default from the list before Reset applies it, and
		// Restore then overrides it only with a saved name that passes IsValid.
		AdjustValues();
		
		Reset();
		Restore();

		_audioSourceProperty.ValueChanged +=new EventHandler(_audioSourceProperty_ValueChanged);
	}



	#region IPvrProperty Members

	public void Connect(PvrHook pvrHook)
	{
		this._pvrHook = pvrHook;
		
		AdjustValues();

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
				Interop.TaldeVel.IAudioSource currentAudioSource = currentInput.CurrentAudioSource;
				// Selects the input by name on the device's current audio source, then reads back
				// the name the device reports, so _value follows what the device actually chose.
				currentAudioSource.SetInput(currentAudioSource.Inputs[_value]);
				_value = currentAudioSource.CurrentInput.Name;
			}
			catch
			{
			}
			// The inner catch swallows device errors, so Unlock is reached after any failure that
			// happens after Lock succeeded.
			pvrHook.Unlock();
		}
		catch
		{
		}
	}

	#endregion

	#region IProperty Members

	public bool AllowProxyProperty{get{return true;}}
	public string Name{get{return "Device.Audio.SourceInput";}}
	public string Category{get{return "Device.Audio.SourceInput.Category";}}
	public string Description{get{return "Device.Audio.SourceInput.Category";}}
	public bool ReadOnly{get{return false;}}
	public bool Available{get{return _possibleValuesTable != null && _possibleValuesTable.Count > 0;}}
	public bool Enabled{get{return _possibleValues != null && _possibleValues.Length > 0;}}
	public Type ValueType{get{return typeof(string);}}

	public object Value
	{
		get{return _value;}
		set
		{
			// Proceeds only on a real change, counting null-to-name and name-to-null; a name that
			// fails IsValid is dropped silently and no event is raised.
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

	public object[] PossibleValues{get {return this._possibleValues;}	}
	public object ValueStepping{get{return null;}}

	public event EventHandler ValueChanged;

	public void Restore()
	{
		try
		{
			string audioSource = SettingsHelper.GetValue("Audio.AudioSource.Input", _deviceName).ToString();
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
		SettingsHelper.SetValue("Audio.AudioSource.Input", _value, _deviceName);
	}

	#endregion

	private void InitializePossibleValues(PvrComponent pvrComponent)
	{
		this._possibleValuesTable = new Hashtable();
		try 
		{
			Interop.TaldeVel.IInput input = PvrHelper.GetInput(pvrComponent.SourceName, pvrComponent.TunerName);
			Interop.TaldeVel.IAudioSources audioSources = input.AudioSources;
			int count = audioSources.Count;
			// Device collections are indexed from 1, so both loops run from 1 to Count inclusive.
			for (int ix = 1; ix <= count; ix++)
			{
				Interop.TaldeVel.IAudioSource audioSource = audioSources[ix];
				ArrayList inputList = new ArrayList();
				Interop.TaldeVel.IAudioInputs audioInputs = audioSource.Inputs;
				int inputCount = audioInputs.Count;
				for (int iy = 1; iy <= inputCount; iy++)
				{
					Interop.TaldeVel.IAudioInput audioInput = audioInputs[iy];
					inputList.Add(audioInput.Name);
				}
				// Hashtable.Add throws on a repeated source name, and the outer catch then ends
				// the scan with only the sources added so far.
				this._possibleValuesTable.Add(audioSource.Name, (string[])inputList.ToArray(typeof(string)));
			}
		}
		catch{}
	}

	private void AdjustValues()
	{
		// Example: with the list {"Line","Mic"} and a stored value "CD", the value is cleared and
		// then set to "Line" through the Value setter, which pushes it to the device and raises
		// ValueChanged.
		if (_possibleValues != null && _possibleValues.Length > 0)
		{
			if (_default != null && !IsValid(_default))
				_default = null;
			if (_default == null)
				_default = _possibleValues[0];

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
	}

	private bool IsValid(string audioSource)
	{
		// With no list, every name counts as valid, including null.
		if (_possibleValues == null || _possibleValues.Length == 0)
			return true;
		foreach (string valid in _possibleValues)
			if (valid == audioSource)
				return true;
		return false;
	}

	private void _audioSourceProperty_ValueChanged(object sender, EventArgs e)
	{
		try 
		{
			this._possibleValues = this._audioSourceProperty.Value != null ? 
				(string[])(this._possibleValuesTable[this._audioSourceProperty.Value.ToString()]) : 
				null;
		}
		catch
		{
			this._possibleValues = null;
		}	
		AdjustValues();
		// Calling Connect again pushes the adjusted value to the device; with no hook held it
		// stores null and UpdatePvr returns.
		Connect(this._pvrHook);
	}
}
}
