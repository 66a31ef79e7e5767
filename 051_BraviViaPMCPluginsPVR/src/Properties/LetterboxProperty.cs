/*
 * Holds a boolean letterbox switch, true by default, and writes it to the renderer's
 * "Video.LetterBox" parameter as 1 or 0 while the PVR hook is locked. Connect and every changed
 * Value push it to the renderer. Restore and Apply keep it through SettingsHelper as
 * "True"/"False" text under "TV.LetterBox" plus the LNB name.
 */
using System;
using Interop.TaldeVel;
using BraviVia.PMC;

namespace BraviVia.PMC.Plugins.PVR.Properties
{
	public class LetterboxProperty : IPvrProperty
	{
		private bool _currentValue;
		private bool _default;
		private PvrHook _pvrHook;
		private string _lnbName;
		private string _deviceName;

		public LetterboxProperty()
		{
			_deviceName = null;
			_lnbName = "";
			_default = true;
			_currentValue = _default;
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
				// If locking fails, the method returns without calling Unlock.
				pvrHook.Lock();
			}
			catch
			{
				return;
			}
			try
			{
				IController renderer = pvrHook.GetRenderer();
				// Thrown only so that the catch below absorbs it and Unlock still runs.
				if (renderer == null)
					throw new Exception("No Renderer available");
				IParameter param = renderer.Parameters["Video.LetterBox"];
				// Renderers without a "Video.LetterBox" parameter are skipped.
				if (param != null)
					param.Value = Convert.ToBoolean(Value) ? 1 : 0;
			}
			catch
			{
				// do nothing as we are checking whether the renderer accepts Video.LetterBox
			}
			// Sits outside the try/catch, so the lock is released after both success and a
			// swallowed failure.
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
				return "Player.Letterbox";
			}
		}

		public string Category
		{
			get
			{
				return "Player.Letterbox.Category";
			}
		}

		public string Description
		{
			get
			{
				return "Player.Letterbox.Description";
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
				// Convert.ToBoolean accepts bools and "true"/"false" strings, turns null into
				// false, and throws on other text.
				if (_currentValue != Convert.ToBoolean(value))
				{
					_currentValue = Convert.ToBoolean(value);
					UpdatePvr(_pvrHook);
					this.RaiseValueChangedEvent();
				}
			}
		}

		public object[] PossibleValues
		{
			get
			{
				// Null because a boolean needs no list of choices.
				return null;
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
				return typeof(bool);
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
				// Text that Boolean.Parse rejects, or a failed read, leaves the current value in
				// place.
				this.Value =
					Boolean.Parse(
					SettingsHelper.GetValue("TV.LetterBox" + _lnbName, _deviceName).ToString());
			}
			catch{}
		}

		public void Reset()
		{
			this.Value = Default;
		}

		public void Apply()
		{
			// bool.ToString writes "True" or "False", which Boolean.Parse in Restore accepts.
			SettingsHelper.SetValue("TV.LetterBox" + _lnbName, _currentValue.ToString(), _deviceName);
		}

		#endregion
		
		#region private members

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
