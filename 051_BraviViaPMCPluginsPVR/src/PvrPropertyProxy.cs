/*
 * Wraps another IPvrProperty so a second component can expose it. Every property read and write is
 * forwarded to the wrapped instance, while the proxy keeps its own hook and its own ValueChanged
 * subscribers. When the wrapped property raises ValueChanged, the proxy refreshes it against the
 * proxy's hook and re-raises the event with itself as sender.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BraviVia.QUASL;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Plugins.PVR
{
	public class PvrPropertyProxy : IPvrProperty, IComponentProxy
	{
		private IPvrProperty _property;

		private PvrComponent _pvrComponent;
		private PvrHook _pvrHook;

		public PvrPropertyProxy( PvrComponent pvrComponent, IPvrProperty property )
		{
			this._pvrComponent = pvrComponent;
			this._property = property;

			// Subscribing here means changes made to the wrapped property through any path also
			// reach the proxy's listeners.
			_property.ValueChanged += new EventHandler( Property_ValueChanged );
		}

		#region IComponentProxy

		public IComponent ProxiedComponent
		{
			// Null when the wrapped property doesn't implement IComponent.
			get { return _property as IComponent; }
		}

		#endregion

		#region IProperty

		public string Name
		{
			get { return _property.Name; }
		}

		public string Category
		{
			get { return _property.Category; }
		}

		public string Description
		{
			get { return _property.Description; }
		}

		public Type ValueType
		{
			get { return _property.ValueType; }
		}

		public bool Available
		{
			get { return _property.Available; }
		}

		public bool Enabled
		{
			get { return _property.Enabled; }
		}

		public object Value
		{
			get { return _property.Value; }
			set { _property.Value = value; }
		}

		public object[] PossibleValues
		{
			get { return _property.PossibleValues; }
		}

		public object Default
		{
			get { return _property.Default; }
		}

		public object ValueStepping
		{
			get { return _property.ValueStepping; }
		}

		public bool ReadOnly
		{
			get { return _property.ReadOnly; }
		}

		// used to connect to the Pvr
		public void Connect( PvrHook pvrHook )
		{
			if ( pvrHook == _pvrHook )
				return;

			if ( pvrHook != null )
				PTrace.D2( PTraceConfig.DefaultTraceModule, "Connect " + Name + " to PVR " + pvrHook.PvrComponent.FullName );
			else
				PTrace.D2( PTraceConfig.DefaultTraceModule, "Connect " + Name + " to NULL-PVR" );

			if ( _pvrHook != null )
				Disconnect();

			// Only the proxy's own hook is stored; the wrapped property's connection isn't
			// replaced, only refreshed through UpdatePvr.
			_pvrHook = pvrHook;

			UpdatePvr( _pvrHook );
		}

		// used to disconnect from the Pvr
		public void Disconnect()
		{
			if ( _pvrHook != null )
			{
				PTrace.D2( PTraceConfig.DefaultTraceModule, "Disconnect " + Name + " from PVR " + _pvrHook.PvrComponent.FullName );

				_pvrHook = null;
			}
		}

		public void ChannelChanged()
		{
		}

		public void UpdatePvr( PvrHook pvrHook )
		{
			_property.UpdatePvr( pvrHook );
		}

		public bool AllowProxyProperty
		{
			// Returns false, unlike PvrProperty, which returns true.
			get { return false; }
		}

		#endregion

		private bool _handleValueChanged = false;

		private void Property_ValueChanged( object sender, EventArgs e )
		{
			// Re-entrancy guard: on a PvrProperty, UpdatePvr raises ValueChanged again when the
			// value moved, which would otherwise recurse back into this handler.
			if ( _handleValueChanged )
				return;

			_handleValueChanged = true;

			try
			{
				// With a null hook, a PvrProperty's UpdatePvr returns at once, so only the
				// re-raise happens.
				UpdatePvr( _pvrHook );

				if ( _valueChanged != null )
				{
					try
					{
						_valueChanged( this, e );
					}
					catch
					{ }
				}
			}
			catch
			{
			}

			// Reached even after failures, because both the refresh and the listeners are wrapped
			// in catch blocks.
			_handleValueChanged = false;
		}

		#region - Events -

		private EventHandler _valueChanged;

		public event EventHandler ValueChanged
		{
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
	}
}
