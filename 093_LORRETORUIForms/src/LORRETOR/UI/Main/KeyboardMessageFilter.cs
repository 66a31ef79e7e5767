/*
 * Process-wide keyboard filter with two modes. In arrow mode, the mapped keys DIGIT_2, 4, 5, 6 and
 * 8 become Up, Left, Enter, Right and Down: their key-down is swallowed, and on key-up the
 * replacement is sent through SendKeys and MultiFunctionKeyPressed is raised. On key-up of
 * TOGGLE_REMOTE_MODE it switches between arrow and digit mode and raises RemoteModeChanged. In
 * digit mode, and for every other message, the message passes through.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using LORRETOR.UI.Forms;

namespace LORRETOR.UI.Main
{
	class KeyboardMessageFilter : IMessageFilter
	{
		#region Public methods

		public KeyboardMessageFilter()
		{
			mode = RemoteMode.ArrowMode;
		}

		public event EventHandler RemoteModeChanged;

		public event EventHandler MultiFunctionKeyPressed;

		#endregion

		#region IMessageFilter members

		public bool PreFilterMessage(ref Message m)
		{
			// Only key messages get a key value; for any other message it stays 0.
			Keys key = 0;

			// Only WM_KEYDOWN and WM_KEYUP carry a virtual-key code in WParam.
			if ((m.Msg == LORRETOR.UI.FX.User32.WM_KEYUP) || (m.Msg == LORRETOR.UI.FX.User32.WM_KEYDOWN))
			{
				key = (Keys)((int)m.WParam);
				// GetKeyState returns a negative short while a key is held, so pressed modifiers
				// are merged into the key, e.g. WParam Keys.D5 with Ctrl held becomes Keys.D5 |
				// Keys.Control.
				if (KeyboardMessageFilter.GetKeyState(VK_CONTROL) < 0)
				{
					key |= Keys.Control;
				}
				if (KeyboardMessageFilter.GetKeyState(VK_SHIFT) < 0)
				{
					key |= Keys.Shift;
				}
				if (KeyboardMessageFilter.GetKeyState(VK_ALT) < 0)
				{
					key |= Keys.Alt;
				}
			}

			if (m.Msg == LORRETOR.UI.FX.User32.WM_KEYUP)
			{
				if (mode == RemoteMode.ArrowMode)
				{
					if (MappedKey.DIGIT_5.IsEqual(key))
					{
                        OnMFKeyPressed("{ENTER}");
						// Returning true removes the message, so the focused control never sees
						// the original key.
						return true;
					}
					if (MappedKey.DIGIT_8.IsEqual(key))
					{
						OnMFKeyPressed("{DOWN}");
						return true;
					}
					if (MappedKey.DIGIT_2.IsEqual(key))
					{
						OnMFKeyPressed("{UP}");
						return true;
					}					
					if (MappedKey.DIGIT_4.IsEqual(key))
					{
						OnMFKeyPressed("{LEFT}");
						return true;
					}
					if (MappedKey.DIGIT_6.IsEqual(key))
					{
						OnMFKeyPressed("{RIGHT}");
						return true;
					}
				}

				// Also reached in arrow mode whenever none of the digit mappings matched; the
				// toggle's key-up itself is not swallowed.
				if (MappedKey.TOGGLE_REMOTE_MODE.IsEqual(key))
				{
					mode = (mode == RemoteMode.ArrowMode) ? RemoteMode.DigitMode : RemoteMode.ArrowMode;
					if (RemoteModeChanged != null)
					{
						RemoteModeChanged(this, EventArgs.Empty);
					}
				}
			}
			else if (m.Msg == LORRETOR.UI.FX.User32.WM_KEYDOWN)
			{
				if (mode == RemoteMode.ArrowMode)
				{
					// Swallows the matching key-down too, so the control gets neither half of the
					// original keystroke; the replacement goes out on key-up.
					if (MappedKey.DIGIT_5.IsEqual(key)
						|| MappedKey.DIGIT_8.IsEqual(key)
						|| MappedKey.DIGIT_2.IsEqual(key)
						|| MappedKey.DIGIT_4.IsEqual(key)
						|| MappedKey.DIGIT_6.IsEqual(key))
					{
						return true;
					}
				}
			}

			return false;
		}

		[DllImport("User32.dll")]
		static extern short GetKeyState(int keyCode);

        #endregion

        #region Public properties

        public RemoteMode RemoteMode
		{
			get { return mode; }
		}

		#endregion

		#region Privates

		/// <summary>
		/// Windows virtual-key codes for Ctrl, Shift and Alt, as read by GetKeyState.
		/// </summary>
		private readonly int VK_CONTROL = 17;
		private readonly int VK_SHIFT = 16;
		private readonly int VK_ALT = 18;

		private void OnMFKeyPressed(string key)
		{			
			// SendKeys.Send puts the keystrokes into the active application's input, where they
			// pass through this filter again.
			SendKeys.Send(key);
			if (MultiFunctionKeyPressed != null)
			{
				MultiFunctionKeyPressed(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Starts as ArrowMode, set in the constructor.
		/// </summary>
		private RemoteMode mode;

		#endregion
	}
}
