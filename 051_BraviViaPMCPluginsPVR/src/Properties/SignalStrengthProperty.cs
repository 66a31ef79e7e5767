using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
//using OOF.Win.Design; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC.PMCSettingsManager;

namespace BraviVia.PMC.Plugins.PVR.Properties
{
	/// <summary>
	/// The SignalStrengthProperty contains the value of the Signal Strength and
	/// provides functions to get notification of value changes and so on. It 
	/// is a read only property.
	/// </summary>
	public class SignalStrengthProperty: IPvrProperty
	{
		#region Constructors...
		/// <summary>
		/// Default constructor. No initialization needed.
		/// </summary>
		public SignalStrengthProperty()
		{
			_timerEventHandlerAdded = false;
		}
		#endregion

		#region IPvrProperty Members...
		/// <summary>
		/// Connect to a pvr. After the connection is established the value of the 
		/// property will be updated from the pvr hook object.
		/// </summary>
		///<param name="pvrHook">Pvr hook object</param>
		public void Connect(PvrHook pvrHook)
		{
			// Stop any previous polling first, so reconnecting never leaves the handler subscribed
			// twice to the shared timer.
			EnableTimer = false;

			_pvrHook = pvrHook;

			if (_pvrHook != null)
			{
				// Read once right away so the value is current before the first timer tick;
				// listeners hear of it only if it differs from the last reading.
				int oldVal = this._value;
				// Update value
				this._value = GetValue();
            
				if ( oldVal != this._value && ValueChanged != null )
				{
					try
					{
						this.ValueChanged( this, EventArgs.Empty );
					}
					catch ( Exception )
					{
					}
				}

				// Set only after the hook is stored, because EnableTimer does nothing while the
				// hook is null or its component is not registered.
				EnableTimer = true;
			}
		}

		/// <summary>
		/// Disconnect from a pvr.
		/// </summary>
		public void Disconnect()
		{
			// Must run before the hook is cleared; once the hook is null, EnableTimer returns
			// early and the handler would stay on the shared timer.
			EnableTimer = false;
			_pvrHook = null;
		}

		/// <summary>
		/// The channel has changed. Update the value of the property.
		/// </summary>
		public void ChannelChanged()
		{
		}

		/// <summary>
		/// Pvr hook changed. Update the value of the property.
		/// </summary>
		/// <param name="pvrHook">New Pvr hook object</param>
		public void UpdatePvr(PvrHook pvrHook)
		{
		}

		/// <summary>
		/// Specifies if the property uses the proxy pvr.
		/// </summary>
		public bool AllowProxyProperty 
		{
			get { return false; }
		}

		/// <summary>
		/// Specifies if the proerty is read-only.
		/// </summary>
		public bool ReadOnly 
		{
			get { return true; }
		}

		/// <summary>
		/// Specifies if the proerty is available.
		/// </summary>
		public bool Available 
		{
			get { return true; }
		}

		/// <summary>
		/// Specifies if the proerty is enabled.
		/// </summary>
		public bool Enabled 
		{
			get { return true; }
		}

		/// <summary>
		/// Name of the property.
		/// </summary>
		public string Name 
		{
			get { return "Tuner.SignalStrength"; }
		}

		/// <summary>
		/// Category of the property.
		/// </summary>
		public string Category 
		{
			get { return "Tuner"; }
		}

		/// <summary>
		/// Description of the property.
		/// </summary>
		public string Description 
		{
			get { return "Tuner.SignalStrengthProperty.Description"; }
		}

		/// <summary>
		/// Type of the value.
		/// </summary>
		public System.Type ValueType
		{
			get { return typeof(int); }
		}

		/// <summary>
		/// Value of the property.
		/// </summary>
		public object Value 
		{
			get 
			{ 
				return this._value; 
			}
			set 
			{
			}
		}

		/// <summary>
		/// Default value of the property.
		/// </summary>
		public object Default 
		{
			get { return 0; }
		}

		/// <summary>
		/// Possible values of the property.
		/// </summary>
		public object[] PossibleValues
		{
			get { return new object[] { 0, 100 }; }
		}

		/// <summary>
		/// Value stepping used when going between possible values.
		/// </summary>
		public object ValueStepping 
		{
			get { return 1; }
		}
		#endregion

		#region Events...

		/// <summary>
		/// Notification when the value of the property has changed.
		/// </summary>
		public event EventHandler ValueChanged;
		#endregion

		/// <summary>
		/// Returns or sets the enable state for the timer. If the timer is enabled
		/// the value is updated periodically.
		/// </summary>
		public bool EnableTimer
		{
			get { return _timerEnable; }
			set
			{
				// Without a registered hook the call is ignored entirely, so the flag keeps its
				// previous state rather than taking the new value.
				if ( _pvrHook == null || !_pvrHook.PvrComponent.Registered )
				{
					return;
				}

				_timerEnable = value;
				// If enabled then setup the periodic timer that updates 'value'

				if ( _timerEnable )
				{
					if ( !_timerEventHandlerAdded )
					{
						// The added flag guards against subscribing twice, which would make each
						// tick fetch and notify twice.
						PropertyUpdateTimer.Instance.Elapsed += new System.Timers.ElapsedEventHandler( _timer_Elapsed );
						_timerEventHandlerAdded = true;
					}

					PropertyUpdateTimer.Instance.Start();
				}
					// If disabled then kill the timer
				else
				{
					// PropertyUpdateTimer counts Start and Stop, so this releases only this
					// property's Start; the timer runs on while other properties poll.
					PropertyUpdateTimer.Instance.Stop();
					if ( _timerEventHandlerAdded )
					{
						PropertyUpdateTimer.Instance.Elapsed -= new System.Timers.ElapsedEventHandler( _timer_Elapsed );
						_timerEventHandlerAdded = false;
					}
				}
			}
		}
		#region Private functions...
		/// <summary>
		/// Called when the timer expires. Update 'value' of the property.
		/// </summary>
		private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// A tick can still arrive after unsubscribing, since timer events run on pool threads;
			// this check drops it.
			if ( !_timerEnable )
			{
				return;
			}

			// Update 'Value' every 6:th time
			if ( _skipCount > 0 )
			{
				// With the reset value of 5, one tick in six does a fetch; for example, a 500 ms
				// timer gives a reading every 3 s.
				_skipCount--;
				return;
			}

			// Reset skip counter
			_skipCount = 5;
			
			// Skips this tick when a previous fetch is still running on another pool thread, so
			// slow tuner reads never overlap.
			if (_fetchingValue)
			{
				return;
			}

			_fetchingValue = true;
			if ( _pvrHook != null )
			{
				int oldVal = this._value;
				// Update value
				this._value = GetValue();
            
				if ( oldVal != this._value && ValueChanged != null )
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
			_fetchingValue = false;
		}

		/// <summary>
		/// Gets the signal strength value.
		/// </summary>
		/// <returns>Value</returns>
		private int GetValue()
		{
			if ( _pvrHook != null )
			{
				try
				{
					// Any failure reading the tuner is reported as 0, the same as no signal.
					return _pvrHook.Tuner.SignalStrength;
				}
				catch
				{
					
				}
			}

			return 0;
		}
		#endregion

		#region Private data members...
		private int _value;					// The value of the property.
		private PvrHook _pvrHook;			// Pointer to a pvr hook object
		private bool _timerEnable;			// The periodic update of 'value' is enabled
		private bool _timerEventHandlerAdded = false;
		int _skipCount = 0;					// Counter for the number of times the timer elapsed function will be skipped before updating the value
		bool _fetchingValue = false;		// Flag that is set when a new value is being fetched.
		#endregion
	}
}
