using System;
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
	/// The ZoomProperty contains the zoom factor of the player.
	/// </summary>
	public class ZoomProperty: IPvrProperty
	{
		#region Constructors...
		/// <summary>
		/// Default constructor.
		/// </summary>
		public ZoomProperty()
		{
			_deviceName = null;
			_lnbName = "";
			_possibleValues = new String[] { "0.0", "0.1", "0.2", "0.3", "0.4" };
			_default = "0.01";
			// Set directly rather than through Value, so construction neither touches a pvr nor
			// raises ValueChanged.
			_currentValue = _default;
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

			try
			{
				pvrHook.Lock();
			}
			catch
			{
				return;
			}
		

			pvrHook.Unlock();
		}

		/// <summary>
		/// Shrinks a "left,top,width,height" rectangle by factor on each side. For example,
		/// "0,0,720,576" with 0.1 gives deltas of 72 and 57, which yields "72,57,576,462".
		/// </summary>
		string InflateRect(string src, double factor)
		{
			// Cap the factor to the range of the possible values.
			if ( factor < 0.0 ) 
			{
				factor = 0.0;
			}
			else if ( factor > 0.4 )
			{
				factor = 0.4;
			}

			int left = 0;
			int top = 0;
			int width = 0;
			int height = 0;
            
			src = GetValue( src, ref left);
			src = GetValue( src, ref top);
			src = GetValue( src, ref width);
			src = GetValue( src, ref height);

			// The cast truncates toward zero, so small rectangles may not shrink at all.
			int deltaX = (int) (width  * factor);
			int deltaY = (int) (height * factor);

			left += deltaX;
			top += deltaY;
			width -= 2 * deltaX;
			height -= 2 * deltaY;

			return left + "," + top + "," + width + "," + height;
		}

		/// <summary>
		/// Parses the leading integer into v and returns the text after the first comma, or an
		/// empty string for the last field. A non-numeric field throws FormatException.
		/// </summary>
		string GetValue( string src, ref int v)
		{
			int idx = src.IndexOf(",");
			if (idx == -1)
			{
				v = int.Parse(src);
				return "";
			}

			v = int.Parse(src.Substring(0, idx));
			return src.Substring(idx + 1);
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
			get { return "Player.Zoom"; }
		}

		/// <summary>
		/// Category of the property.
		/// </summary>
		public string Category 
		{
			get { return "Player.Zoom.Category"; }
		}

		/// <summary>
		/// Description of the property.
		/// </summary>
		public string Description 
		{
			get { return "Player.Zoom.Description"; }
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
				return _currentValue;
			}
			set
			{
				// Compared as text, so "0.1" and "0.10" count as different values.
				if(this._currentValue != value.ToString())
				{
					this._currentValue = value.ToString();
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
				return _possibleValues;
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
				return typeof(string);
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

		#region Event helpers...
		/// <summary>
		/// Update the value to the last one saved in the database.
		/// </summary>
		public void Restore()
		{
			try
			{
				// The key is the base name plus _lnbName, so each LNB keeps its own zoom per
				// device.
				Value = SettingsHelper.GetValue( @"TV.Zoom" + _lnbName, _deviceName ).ToString();
			}
			catch
			{}
		}

		/// <summary>
		/// Resets the value to its default.
		/// </summary>
		public void Reset()
		{
			Value = Default;
		}

		/// <summary>
		/// Save the current value to the database.
		/// </summary>
		public void Apply()
		{
			SettingsHelper.SetValue( @"TV.Zoom" + _lnbName, _currentValue, _deviceName );
		}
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
		private string[] _possibleValues;	// Possible values
		private string	_currentValue;		// current value
		private string	_default;			// property default value

		PvrHook         _pvrHook;					// Pointer to a pvr hook object
		private string	_lnbName;					// _lnbName
		private string  _deviceName;				// _deviceName

		#endregion
	}
}
