using System;
using System.Linq;
using System.Threading;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
//using OOF.Win.Design; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC.PMCSettingsManager;
//using PcleControls; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC;

namespace BraviVia.PMC.Plugins.PVR.Properties
{
	/// <summary>
	/// The SPDIFProperty contains the on/off state of the SPDIF audio output.
	/// </summary>
	public class SPDIFProperty: IPvrProperty
	{
		#region Constructors...
		/// <summary>
		/// Default constructor.
		/// </summary>
		public SPDIFProperty()
		{
			_deviceName = null;
			_lnbName = "";
			_default = false;
		}
		#endregion

		#region IPvrPropery Members...
		/// <summary>
		/// Connect to a pvr. 
		/// </summary>
		///<param name="pvrHook">Pvr hook object</param>
		public void Connect(PvrHook pvrHook)
		{
			_pvrHook = pvrHook;
			// Pushes the stored setting to the newly connected decompressor, so the output matches
			// the saved choice right away.
			UpdatePvr( _pvrHook );
		}

		/// <summary>
		/// Disconnect from a pvr.
		/// </summary>
		public void Disconnect()
		{
			_pvrHook = null;
		}

		/// <summary>
		/// The channel has changed. 
		/// </summary>
		public void ChannelChanged()
		{
		}

		/// <summary>
		/// Pvr hook changed. 
		/// </summary>
		/// <param name="pvrHook">New Pvr hook object</param>
		public void UpdatePvr(PvrHook pvrHook)
		{
			if ( pvrHook == null ) 
			{
				return;
			}

			// If the lock cannot be taken, nothing is written and Unlock is not called.
			try
			{
				pvrHook.Lock();
			}
			catch
			{
				return;
			}

			try
			{
				// Only decompressors exposing this parameter interface are touched; any other kind
				// is left as it is.
				Interop.TaldeVel.IGetSetParamDisp paramDisp = pvrHook.Pvr.Decompressor as Interop.TaldeVel.IGetSetParamDisp;

				if(paramDisp != null)
				{
					int SPDIF =0;
					paramDisp.GetLongParam( 1, ref SPDIF );

					// The value read just above is overwritten; the stored setting always wins,
					// written as 1 for on and 0 for off.
					SPDIF = (bool)this.Value ? 1 : 0;
					paramDisp.SetLongParam( 1, SPDIF );
				}
			}
			catch
			{
				
			}
			// Reached after both success and a swallowed failure, so the lock taken above is
			// always released.
			pvrHook.Unlock();
		}

		/// <summary>
		/// Specifies if the property uses the proxy pvr.
		/// </summary>
		public bool AllowProxyProperty 
		{
			get { return true; }
		}

		/// <summary>
		/// Name of the property.
		/// </summary>
		public string Name 
		{
			get { return "Player.SPDIF"; }
		}

		/// <summary>
		/// Category of the property.
		/// </summary>
		public string Category 
		{
			get { return "Player.SPDIF.Category"; }
		}

		/// <summary>
		/// Description of the property.
		/// </summary>
		public string Description 
		{
			get { return "Player.SPDIF.Description"; }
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
		/// Value of the property.
		/// </summary>
		public object Value 
		{
			get
			{
				// The value lives in the settings store, not in this object, so it is shared by
				// every instance and persists across runs.
				return PmcSettingsManager.GetInstance().GetPropertyAsBool(@"Audio.Output.SPDIF", _default);
			}
			set
			{
				// Writes and notifies only on a real change; value must be a bool or the cast
				// throws.
				if((bool)this.Value != (bool)value)
				{
					// Stored as the bool's text form, which is what GetPropertyAsBool reads back.
					PmcSettingsManager.GetInstance().SetProperty(@"Audio.Output.SPDIF", value.ToString());
					UpdatePvr( _pvrHook );
					RaiseValueChangedEvent();
				}
			}
		}

		/// <summary>
		/// Possible values of the property.
		/// </summary>
		public object[] PossibleValues
		{
			get 
			{
				return null;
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
		/// Type of the value.
		/// </summary>
		public System.Type ValueType
		{
			get 
			{ 
				return typeof(bool);
			}
		}

		/// <summary>
		/// Value stepping used when going between possible values.
		/// </summary>
		public object ValueStepping 
		{
			get { return null; }
		}
		#endregion

		#region Events...

		/// <summary>
		/// Notification when the value of the property has changed.
		/// </summary>
		public event EventHandler ValueChanged;
		#endregion

		#region Private functions...
		/// <summary>
		/// Raises the value changed event. 
		/// </summary>
		private void RaiseValueChangedEvent()
		{
			if( ValueChanged != null)
			{
				try
				{
					ValueChanged(this, EventArgs.Empty);
				}
				catch
				{}
			}
		}
		#endregion

		#region Private data members...
		private bool	_default;			// property default value
		PvrHook         _pvrHook;					// Pointer to a pvr hook object
		private string	_lnbName;					// _lnbName
		private string  _deviceName;				// _deviceName
		#endregion
	}
}
