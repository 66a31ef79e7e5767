/*
 * Exposes one named parameter of a PVR's source or renderer controller as a property with a value,
 * default, range, stepping and change event. Connect attaches a PvrHook, and UpdatePvr looks up
 * the parameter on the chosen controller and caches its current value, default and range. A write
 * through Value goes to the device parameter first and is kept only if the device accepts it.
 * Restore and Apply move the value to and from stored settings. EnableTimer subscribes the
 * property to a shared timer, and each tick re-reads the device value and raises ValueChanged when
 * it differs.
 */
using System;
using System.Runtime.CompilerServices;
using BraviVia.PMC.Base;
using BraviVia.PMC.Plugins.PVR.Properties;
using BraviVia.QUASL;
using Interop.TaldeVel;

namespace BraviVia.PMC.Plugins.PVR
{
	public class PvrProperty : IPvrProperty
	{
		private string _parameterName;
		private string _categoryName;
		private string _description;
		private Type _valueType;
		private object _value;
		private object _default;
		/// <summary>
		/// Filled by UpdatePvr from the controller's 1-based range, so index 0 here holds the
		/// device's first entry; null until a parameter has been found.
		/// </summary>
		private object[] _range;
		private object _stepping;
		private bool _readOnly;
		private bool _timerEnable;
		/// <summary>
		/// Guards against subscribing Instance_Elapsed to the shared timer twice.
		/// </summary>
		private bool _timerEventAdded;

		private PvrComponent _pvrComponent;
		private PvrHook _pvrHook;

		private PvrProperty.ControllerType _controllerType;
		/// <summary>
		/// Device parameter found by UpdatePvr; null while disconnected or when the controller has
		/// no parameter of this name, and then Value only changes the local field.
		/// </summary>
		private Interop.TaldeVel.IParameter _parameter;

		public enum ControllerType { Source, Renderer };

		public PvrProperty( PvrComponent pvrComponent, string parameterName, string categoryName,
			string description, Type valueType, ControllerType controllerType )
			: this( pvrComponent, parameterName, categoryName, description, valueType, controllerType, false )
		{ }

		public PvrProperty( PvrComponent pvrComponent, string parameterName, string categoryName,
			string description, Type valueType, ControllerType controllerType, bool readOnly )
		{
			this._controllerType = controllerType;
			this._pvrComponent = pvrComponent;
			this._parameterName = parameterName;
			this._categoryName = categoryName;
			this._description = description;
			this._valueType = valueType;
			this._readOnly = readOnly;
			this._timerEventAdded = false;
		}

		#region IProperty

		public string Name
		{
			get { return _parameterName; }
		}

		public string Category
		{
			get { return _categoryName; }
		}

		public string Description
		{
			get { return _description; }
		}

		public Type ValueType
		{
			get { return _valueType; }
		}

		private bool _available = false;
		public bool Available
		{
			get { return _available; }
		}

		private bool _enabled = false;
		public bool Enabled
		{
			get { return _enabled; }
		}

		public object Value
		{
			get { return _value; }
			// Pushes to the device before storing, so a rejected value leaves both _value and the
			// listeners untouched; exceptions from listeners are swallowed and cannot undo the
			// change.
			set
			{
				if ( _value != value )
				{
					if ( _parameter != null )
					{
						try
						{
							_parameter.Value = value;
						}
						catch
						{
							// we suppose the new value is not supported
							return;
						}
					}

					_value = value;

					if ( _valueChanged != null )
					{
						try
						{
							_valueChanged( this, new EventArgs() );
						}
						catch
						{
						}
					}
				}
			}
		}

		public object[] PossibleValues
		{
			get { return _range; }
		}

		public object Default
		{
			get { return _default; }
		}

		public object ValueStepping
		{
			get { return _stepping; }
		}

		public bool ReadOnly
		{
			get { return _readOnly; }
		}

		// used to connect to the Pvr
		public void Connect( PvrHook pvrHook )
		{
			// Reconnecting the same hook, including null to null, does nothing.
			if ( pvrHook == _pvrHook )
				return;

			if ( pvrHook != null )
				PTrace.D2( PTraceConfig.DefaultTraceModule, "Connect " + Name + " to PVR " + pvrHook.PvrComponent.FullName );
			else
				PTrace.D2( PTraceConfig.DefaultTraceModule, "Connect " + Name + " to NULL-PVR" );

			// The old hook is dropped first, so its timer subscription and parameter are released
			// before the new one is read.
			if ( _pvrHook != null )
				Disconnect();

			_pvrHook = pvrHook;

			// Connect(null) ends here with the property disconnected, since UpdatePvr ignores a
			// null hook.
			UpdatePvr( _pvrHook );
		}

		// used to disconnect from the Pvr
		public void Disconnect()
		{
			if ( _pvrHook != null )
			{
				PTrace.D2( PTraceConfig.DefaultTraceModule, "Disconnect " + Name + " from PVR " + _pvrHook.PvrComponent.FullName );

				// Must run before _pvrHook is cleared: the EnableTimer setter ignores changes once
				// the hook is null, which would leave the timer handler attached.
				EnableTimer = false;

				_pvrHook = null;
				_parameter = null;
				_enabled = false;
			}
		}

		public void ChannelChanged()
		{
		}

		public void UpdatePvr( PvrHook pvrHook )
		{
			if ( pvrHook == null )
				return;

			// retrieve all information from the Pvr
			_parameter = GetParameter( pvrHook );
			// On failure the property keeps its earlier cached value, default and range.
			if ( _parameter == null )
				return;

			_available = true;
			_enabled = true;

			object prevValue = _value;

			_value = _parameter.Value;
			_default = _parameter.DefaultValue;

			Interop.TaldeVel.IParameterRange range = _parameter.Range;

			_stepping = range.Stepping;
			_range = new object[ range.Count ];

			for ( int i = 0; i < _range.Length; i++ )
			{
				// The device range is indexed from 1; for a Count of 3, _range[0], _range[1] and
				// _range[2] receive Range[1], Range[2] and Range[3].
				_range[i] = _parameter.Range[ i + 1 ];
			}

			// notify listeners
			if ( prevValue != _value && _valueChanged != null )
			{
				try
				{
					_valueChanged( this, new EventArgs() );
				}
				catch
				{ }
			}
		}

		public bool AllowProxyProperty
		{
			get { return true; }
		}

		private Interop.TaldeVel.IParameter GetParameter( PvrHook pvrHook )
		{
			try
			{
				// Any failure, including a null controller for an unknown controller type, is
				// caught below and turns into a null parameter.
				return GetController( pvrHook ).Parameters[ _parameterName ];
			}
			catch ( Exception e )
			{
				PTrace.D2( PTraceConfig.DefaultTraceModule, "Parmaeter not available. " + e.Message );
				return null;
			}
		}

		private Interop.TaldeVel.IController GetController( PvrHook pvrHook )
		{
			if ( pvrHook == null )
				return null;

			// Source reads the PVR's source controller directly; Renderer asks the hook for its
			// renderer.
			switch ( this._controllerType )
			{
			case ControllerType.Source:
				return pvrHook.Pvr.Source;

			case ControllerType.Renderer:
				return pvrHook.GetRenderer();

			default:
				return null;
			}
		}

		#endregion

		#region - Settings -

		public void Restore()
		{
			try
			{
				// The settings key is "PVR." plus the property name, scoped by the owning
				// component's full name.
				object v = SettingsHelper.GetValue( "PVR." + this.Name, _pvrComponent.FullName );
				if ( v != null )
				{
					// Enums are parsed by name. Other types need a public static Parse(string),
					// found by reflection; for example, an Int32 stored as "42" becomes 42 through
					// Int32.Parse. Types without one, such as String, keep their current value.
					if ( ValueType.IsSubclassOf( typeof( Enum ) ) )
					{
						this.Value = Enum.Parse( ValueType, v.ToString() );
					}
					else
					{
						System.Reflection.MethodInfo p = ValueType.GetMethod( "Parse", new Type[] { typeof( string ) } );
						if ( p != null )
							this.Value = p.Invoke( ValueType, new object[1] { v.ToString() } );
					}
				}
			}
			catch ( Exception e )
			{
				// Any parse or device failure falls back to the default, which goes through the
				// Value setter and so is pushed to the device too.
				PTrace.DERR( PTraceConfig.DefaultTraceModule, e );
				Value = Default;
			}
		}

		public void Reset()
		{
			// Goes through the Value setter, so the default is written to the device parameter as
			// well.
			Value = Default;
		}

		public void Apply()
		{
			// Value must be non-null, because its ToString result is what gets stored.
			SettingsHelper.SetValue( "PVR." + Name, Value.ToString(), _pvrComponent.FullName );
		}

		#endregion

		#region - Events -

		private EventHandler _valueChanged;

		public event EventHandler ValueChanged
		{
			// Synchronized add and remove lock on this instance, so concurrent subscribers don't
			// lose each other's handlers.
			[MethodImpl( MethodImplOptions.Synchronized )]
			add
			{
				_valueChanged += value;
			}

			[MethodImpl( MethodImplOptions.Synchronized )]
			remove
			{
				_valueChanged -= value;
			}
		}

		#endregion

		#region - TimerSource -

		public bool EnableTimer
		{
			get { return _timerEnable; }
			set
			{
				// Ignored when no hook is connected or its component isn't registered; the flag
				// then keeps its old value.
				if ( _pvrHook == null || !_pvrHook.PvrComponent.Registered )
					return;

				if ( value != _timerEnable )
				{
					_timerEnable = value;

					if ( _timerEnable )
					{
						if ( !_timerEventAdded )
						{
							// Start is called on every enable, while the handler is attached only
							// once.
							PropertyUpdateTimer.Instance.Elapsed += new System.Timers.ElapsedEventHandler( Instance_Elapsed );
							_timerEventAdded = true;
						}
						PropertyUpdateTimer.Instance.Start();
					}
					else
					{
						// PropertyUpdateTimer counts Start and Stop, so this releases only this
						// property's Start; the timer runs on while other properties poll.
						PropertyUpdateTimer.Instance.Stop();
						if ( _timerEventAdded )
						{
							PropertyUpdateTimer.Instance.Elapsed -= new System.Timers.ElapsedEventHandler( Instance_Elapsed );
							_timerEventAdded = false;
						}
					}
				}
			}
		}

		private void Instance_Elapsed( object sender, System.Timers.ElapsedEventArgs e )
		{
			PTrace.D2( PTraceConfig.DefaultTraceModule, "timer elapsed" );

			// A tick that arrives after the property was disabled is dropped here.
			if ( !_timerEnable )
				return;

			if ( _parameter != null )
			{
				object prevValue = Value;

				// Polls the device straight into the field rather than through Value, so nothing
				// is written back to the parameter.
				_value = _parameter.Value;

				// notify listeners
				if ( prevValue != Value && _valueChanged != null )
				{
					try
					{
						_valueChanged( this, new EventArgs() );
					}
					catch
					{ }
				}
			}
		}

		#endregion
	}
}
