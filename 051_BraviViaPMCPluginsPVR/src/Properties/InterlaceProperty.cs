/*
 * Holds the player's interlace choice as the string "0" or "2" and pushes it to the PVR renderer.
 * Connect and every changed Value call UpdatePvr, which locks the hook, sets the renderer's
 * "Video.Interlacing" parameter and the VMR deinterlacing mode, then unlocks. Restore and Apply
 * read and write the choice through SettingsHelper under "TV.Interlace" plus the LNB name, scoped
 * by device name.
 */
using System;
using CODEC.PVRBox.VMRControl;
using Interop.TaldeVel;
using BraviVia.PMC;
using BraviVia.PMC.PMCSettingsManager;

namespace BraviVia.PMC.Plugins.PVR.Properties
{
	public class InterlaceProperty : IPvrProperty
	{
		/// <summary>
		/// Lists the offered choices, but the Value setter does not check against them, so any
		/// string can be stored.
		/// </summary>
		private string[] _possibleValues;
		private string _currentValue;
		private string _default;
		private PvrHook _pvrHook;
		private string _lnbName;
		private string _deviceName;

		public InterlaceProperty()
		{
			_deviceName = null;
			_lnbName = "";
			_possibleValues = new string[] {"0", "2"};
			_default = "2";
			_currentValue = _default;
		}

		public void Connect(PvrHook pvrHook)
		{
			_pvrHook = pvrHook;
			// Applies the current value at once, so a newly connected hook matches the stored
			// setting.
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
			}
			catch
			{
				// If the lock cannot be taken, the method returns without touching the renderer or
				// calling Unlock.
				return;
			}
			try
			{
				IController renderer = pvrHook.GetRenderer();
				// Thrown only so that the catch below absorbs it and Unlock still runs.
				if (renderer == null)
					throw new Exception("No Renderer available");
				IVMRControlMain vmrControl = renderer as IVMRControlMain;

				// only supported for the VMR controller
				IParameter interlaceParam = renderer.Parameters["Video.Interlacing"];
				// Both the VMR interface and the "Video.Interlacing" parameter must exist; other
				// renderers are left as they are.
				if ((vmrControl != null) && (interlaceParam != null))
				{
					// Use better deinterlacing method with hardware acceleration where available
					bool useHardwareAccel = PmcSettingsManager.GetInstance().GetPropertyAsBool("General.UseHardwareAccel", false);
					// VMR has no direct support for progressive play, so what we do is deinterlace the fields so that possible
					// interlace artifacts are smoothened out by the full frame deinterlacing process which makes pictures look
					// a little better.
					if (Value.Equals("2"))
					{
						interlaceParam.Value = "Deinterlaced";
						vmrControl.DeinterlacingMode = useHardwareAccel ? 4 : 1;
					}
					else
					{
						// Any value other than "2", including "0" or an unknown string, selects
						// "Interlaced".
						interlaceParam.Value = "Interlaced";
						vmrControl.DeinterlacingMode = useHardwareAccel ? 4 : 1;
					}
				}
			}
			catch
			{
				// do nothing as we are testing for a VMR control on the renderer
			}
			// Sits outside the try/catch, so the lock is released whether the update succeeded or
			// threw.
			pvrHook.Unlock();
		}

		#region IProperty Members

		public bool AllowProxyProperty
		{
			get
			{
				return true;
			}
		}

		public string Name
		{
			get
			{
				return "Player.Interlace";
			}
		}

		public string Category
		{
			get
			{
				return "Player.Interlace.Category";
			}
		}

		public string Description
		{
			get
			{
				return "Player.Interlace.Description";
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

		public object Value
		{
			get
			{
				return _currentValue;
			}

			set
			{
				// Compares as strings, so setting the same value again does nothing and raises no
				// event; a null value throws on ToString.
				if (_currentValue != value.ToString())
				{
					_currentValue = value.ToString();
					UpdatePvr(_pvrHook);
					this.RaiseValueChangedEvent();
				}
			}
		}

		public object[] PossibleValues
		{
			get
			{
				return _possibleValues;
			}
		}

		public object Default
		{
			get
			{
				return _default;
			}
		}

		public Type ValueType
		{
			get
			{
				return typeof(string);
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
				// The key has an empty LNB suffix here, so it is plain "TV.Interlace"; any failure
				// in the read leaves the current value unchanged.
				this.Value = SettingsHelper.GetValue("TV.Interlace" + _lnbName, _deviceName).ToString();
			}
			catch{}
		}

		public void Reset()
		{
			// Goes through the setter, so the hook is updated and ValueChanged fires only if the
			// value actually changes.
			this.Value = Default;
		}

		public void Apply()
		{
			// Only persists the value; the renderer was already updated when Value was set.
			SettingsHelper.SetValue("TV.Interlace" + _lnbName, _currentValue, _deviceName);
		}

		#endregion
		
		#region private members

		/// <summary>
		/// Exceptions thrown by handlers are swallowed, so a failing subscriber cannot break a
		/// value change.
		/// </summary>
		private void RaiseValueChangedEvent()
		{
			if (this.ValueChanged != null)
			{
				try
				{
					this.ValueChanged(this, EventArgs.Empty);
				}
				catch{}
			}
		}
		#endregion
	}
}
