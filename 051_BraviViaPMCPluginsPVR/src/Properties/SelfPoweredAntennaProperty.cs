/*
 * Exposes a device's self-powered antenna setting as a PVR property, as either an on/off flag or a
 * three-state choice depending on the device name. The value lives in _value and can be changed
 * through Value, Reset or Restore. Each real change is pushed to the connected hook's current
 * input and then announced through ValueChanged. Restore reads the saved setting and Apply writes
 * it back, keyed by device name and antenna index.
 */
using System;
using System.Windows.Forms;

namespace BraviVia.PMC.Plugins.PVR.Properties
{
    public class SelfPoweredAntennaProperty : IPvrProperty
    {
        string _deviceName;
        SelfPoweredAntennaStates _value;
        SelfPoweredAntennaStates _default;
        Type _valueType;
        PvrHook _pvrHook;
        int _antennaIndex;

        object[] _possibleValues = null;
        public SelfPoweredAntennaProperty(string deviceName) : this(deviceName, 0) { }
        public SelfPoweredAntennaProperty(string deviceName, int antennaIndex)
        {
            _valueType = typeof(bool);
            // Names containing "260e" expose the three states as strings, so PossibleValues is
            // filled; every other device gets a bool and PossibleValues stays null.
            if (deviceName.IndexOf("260e") >= 0)
            {
                _valueType = typeof(string);
                _possibleValues = new object[]
                {
                    SelfPoweredAntennaStates.Disabled.ToString(),
                    SelfPoweredAntennaStates.AntennaPower.ToString(),
                    SelfPoweredAntennaStates.SignalAmplifier.ToString()
                };
            }
            _deviceName = deviceName;
            _antennaIndex = antennaIndex;
            // Reset runs before Restore, so a stored setting overrides the default. No hook is
            // connected yet, so neither step reaches the device.
            Reset();
            Restore();
        }

        #region IPvrProperty Members
        public void Connect(PvrHook pvrHook)
        {
            _pvrHook = pvrHook;
            // Pushes the current value at once, so settings changed while disconnected take effect
            // on connect.
            UpdatePvr(_pvrHook);
        }
        public void Disconnect() { _pvrHook = null; }
        public void ChannelChanged() { }
        public void UpdatePvr(PvrHook pvrHook)
        {
            if (pvrHook == null) return;

            try
            {
                // Unlock sits outside the inner try, so a failing input call is logged and the
                // lock is still released. The outer catch swallows Lock or Unlock failures.
                pvrHook.Lock();
                try
                {
                    Interop.TaldeVel.IInput input = (pvrHook.Pvr.Source as Interop.TaldeVel.IDeviceSource).CurrentInput;
                    if (input is Interop.TaldeVel.IAntennaConfig3)
                    {
                        int antennaIndex = 0;
                        (input as Interop.TaldeVel.IAntennaConfig3).GetCurrentAntenna(out antennaIndex);
                        QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "SetAntennaPower for antenna " + antennaIndex + " to " + _value);
                        (input as Interop.TaldeVel.IAntennaConfig3).SetAntennaPower(antennaIndex, (int)_value);
                    }
                }
                catch (Exception ex)
                {
                    QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
                }
                pvrHook.Unlock();
            }
            catch { }
        }
        public bool AllowProxyProperty { get { return true; } }
        public object[] PossibleValues { get { return _possibleValues; } }
        public string Name { get { return "Device.SelfPoweredAntenna"; } }
        public string Category { get { return "Device.SelfPoweredAntenna.Category"; } }
        public string Description { get { return "Device.SelfPoweredAntenna.Category"; } }
        public bool ReadOnly { get { return false; } }
        public bool Available { get { return true; } }
        public bool Enabled { get { return true; } }
        public Type ValueType { get { return _valueType; } }
        public Object Value
        {
            get
            {
                // In bool mode only Disabled reads as false. AntennaPower and SignalAmplifier both
                // read as true.
                if (_valueType == typeof(bool))
                    return (_value == SelfPoweredAntennaStates.Disabled) ? false : true;
                else
                    return _value.ToString();
            }
            set
            {
                SelfPoweredAntennaStates oldValue = _value;
                SelfPoweredAntennaStates newValue = SelfPoweredAntennaStates.Disabled;

                // Accepts the enum, a bool or an enum name. True maps to SignalAmplifier, and any
                // other type becomes Disabled. A string that is not an enum name makes Enum.Parse
                // throw out of the setter.
                if (value is SelfPoweredAntennaStates)
                {
                    newValue = (SelfPoweredAntennaStates)value;
                }
                else if (value is bool)
                {
                    newValue = (bool)value ? SelfPoweredAntennaStates.SignalAmplifier : SelfPoweredAntennaStates.Disabled;
                }
                else if (value is string)
                {
                    newValue = (SelfPoweredAntennaStates)Enum.Parse(typeof(SelfPoweredAntennaStates), value.ToString());
                }


                // Unchanged values neither touch the device nor raise ValueChanged. Handler
                // exceptions are swallowed, so they cannot undo a change already sent to the
                // device.
                if (newValue != oldValue)
                {
                    _value = newValue;
                    UpdatePvr(_pvrHook);
                    if (ValueChanged != null)
                    {
                        try { ValueChanged(this, new EventArgs()); } catch { }
                    }
                }
            }
        }
        public Object Default
        {
            get { return _default; }
            // Uses the same conversion as Value but only stores it, with no device update or
            // event.
            set
            {
                SelfPoweredAntennaStates defaultValue = SelfPoweredAntennaStates.Disabled;

                if (value is SelfPoweredAntennaStates)
                {
                    defaultValue = (SelfPoweredAntennaStates)value;
                }
                else if (value is bool)
                {
                    defaultValue = (bool)value ? SelfPoweredAntennaStates.SignalAmplifier : SelfPoweredAntennaStates.Disabled;
                }
                else if (value is string)
                {
                    defaultValue = (SelfPoweredAntennaStates)Enum.Parse(typeof(SelfPoweredAntennaStates), value.ToString());
                }
                _default = defaultValue;
            }
        }
        public Object ValueStepping { get { return null; } }
        public event EventHandler ValueChanged;
        public void Restore()
        {
            try
            {
                // Any exception here, such as a missing setting, is swallowed by the outer catch
                // and leaves the current value in place.
                string value = SettingsHelper.GetValue("General.EnableAntenna", _deviceName, _antennaIndex.ToString()).ToString();
                if (value != null)
                {
                    try
                    {
                        // Apply saves enum names, but a saved "True" or "False" fails the enum
                        // parse and falls back to Boolean.Parse. For example, "True" becomes
                        // SignalAmplifier.
                        Value = (SelfPoweredAntennaStates)Enum.Parse(typeof(SelfPoweredAntennaStates), value);
                    }
                    catch
                    {
                        Value = Boolean.Parse(value);
                    }
                }
            }
            catch { }
        }

        public void Reset()
        {
            Value = Default;
        }

        public void Apply()
        {
            // Saves the enum name even in bool mode, so Restore can recover the exact state.
            SettingsHelper.SetValue("General.EnableAntenna", _value.ToString(), _deviceName, _antennaIndex.ToString());
        }
        #endregion        
    }
}
