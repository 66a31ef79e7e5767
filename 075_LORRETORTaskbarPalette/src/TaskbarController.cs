/*
 * Carries the palette's side of a window-message protocol with another program whose handle is
 * held in clientId. Commands go out as WM_ACTION with a control id in wparam and a value in
 * lparam; most are posted, while TaskbarMode and Ping are sent. Incoming messages come from the
 * shared WinMessageReceiver, which the constructor subscribes to and Uninitialize unsubscribes
 * from. OnMessageReceived turns each known message into one of six events. ClientId or Ping must
 * set the target first; until then clientId is 0 and messages go to handle zero.
 */
using System;
using System.Runtime.InteropServices;

using System.Windows.Forms;
using BraviVia.PMC.Base.IPC;
using BraviVia.Misc.Windows;
using LORRETOR.UI.Palettes;

namespace LORRETOR.Taskbar.Palette
{
	public abstract class TaskbarController
	{
		/// <summary>
		/// Backing delegates for the six events below; each is null while no handler is attached,
		/// which OnMessageReceived checks before raising it.
		/// </summary>
		private VisibleChangedHandler			onShow;
		private VisibleChangedHandler			onHide;
		private ControlEnabledChangedHandler	onEnableButton;
		private ControlEnabledChangedHandler	onSubscribeButton;
		private ControlPropertyChangedHandler	onControlPropertyChanged;
		private SetToolTipHandler				onSetToolTip;

		/// <summary>
		/// Target handle for every outgoing message; set by ClientId or Ping.
		/// </summary>
		protected int					clientId;
		private WinMessageReceiver		receiver;

		#region TaskbarController public events
		
		public event VisibleChangedHandler Show
		{
			add
			{
				onShow += value;
			}
			remove
			{
				onShow -= value;
			}
		}

		public event VisibleChangedHandler Hide
		{
			add
			{
				onHide += value;
			}
			remove
			{
				onHide -= value;
			}
		}

		public event ControlEnabledChangedHandler EnableButton
		{
			add
			{
				onEnableButton += value;
			}
			remove
			{
				onEnableButton -= value;
			}
		}

		public event ControlEnabledChangedHandler SubscribeButton
		{
			add
			{
				onSubscribeButton += value;
			}
			remove
			{
				onSubscribeButton -= value;
			}
		}

		public event ControlPropertyChangedHandler ControlPropertyChanged
		{
			add
			{
				onControlPropertyChanged += value;
			}
			remove
			{
				onControlPropertyChanged -= value;
			}
		}

		public event SetToolTipHandler SetToolTip
		{
			add
			{
				onSetToolTip += value;
			}
			remove
			{
				onSetToolTip -= value;
			}
		}

		#endregion // TaskbarController public events

		public TaskbarController()
		{
			Log.Write("TaskbarController: create");

			receiver = WinMessageReceiver.Instance;
			// The receiver is one shared instance, so this controller's handler stays attached to
			// it until Uninitialize removes it.
			receiver.MessageReceived += new MessageReceivedHandler(OnMessageReceived);
		}

		public int ClientId
		{
			set
			{
				Log.Write("TaskbarController: set clientId = " + value);
				clientId = value;
			}
		}

		public int Volume
		{
			set
			{
				// The slider value goes unchanged into lparam, e.g. 40 posts WM_ACTION with VOLUME
				// and 40.
				PostMessage((int)WindowMessages.WM_ACTION,
							(int)ControlIdsEnum.VOLUME,
							value);
			}
		}

		public bool Mute
		{
			set
			{
				PostMessage((int)WindowMessages.WM_ACTION,
							(int)ControlIdsEnum.MUTE,
							value ? 1 : 0);
			}
		}

		#region TaskbarController public methods

		public void Initialize()
		{
		}

		public void Uninitialize()
		{
			receiver.MessageReceived -= new MessageReceivedHandler(OnMessageReceived);
		}

		/// <summary>
		/// checkStatus becomes lparam 1 or 0, so a checked Play button posts WM_ACTION with PLAY
		/// and 1.
		/// </summary>
		public void Play(bool checkStatus)
		{
			PostMessage((int)WindowMessages.WM_ACTION,
						(int)ControlIdsEnum.PLAY,
						checkStatus ? 1 : 0);
		}

		public void Stop()
		{
			PostMessage((int)WindowMessages.WM_ACTION,
						(int)ControlIdsEnum.STOP,
						0);
		}

		public void Record(bool checkStatus)
		{
			PostMessage((int)WindowMessages.WM_ACTION,
						(int)ControlIdsEnum.RECORD,
						checkStatus ? 1 : 0);
		}

		public void FastForward()
		{
			PostMessage((int)WindowMessages.WM_ACTION,
						(int)ControlIdsEnum.FAST_FORWARD,
						0);
		}

		public void FastReverse()
		{
			PostMessage((int)WindowMessages.WM_ACTION,
						(int)ControlIdsEnum.FAST_REVERSE,
						0);
		}

		public void JumpBegin()
		{
			PostMessage((int)WindowMessages.WM_ACTION,
						(int)ControlIdsEnum.JUMP_BEGIN,
						0);
		}

		public void JumpEnd()
		{
			PostMessage((int)WindowMessages.WM_ACTION,
						(int)ControlIdsEnum.JUMP_END,
						0);
		}

		/// <summary>
		/// Sent rather than posted, unlike the button actions; TaskbarPalette.Uninitialize also
		/// calls this after the receiver has been detached.
		/// </summary>
		public void TaskbarMode()
		{
			SendMessage((int)WindowMessages.WM_ACTION,
						(int)ControlIdsEnum.TASKBAR_MODE,
						0);
		}

		public void Ping(int clientId)
		{
			// The pinging client becomes the target of all later commands, and the receiver's own
			// handle is sent to it as wparam.
			this.clientId = clientId;
			SendMessage((int)WindowMessages.WM_PING,
						receiver.Handle.ToInt32(),
						0);
		}

		#endregion // TaskbarController public methods

		protected void SendMessage(int message, int wparam, int lparam)
		{
			Log.Write("TaskbarController: Send Message - clientId = " + clientId +
						"message = " + message + " wparam = " + wparam + " lparam = " + lparam);

			Messages.SendMessage(new IntPtr(clientId),
									message,
									new IntPtr(wparam),
									new IntPtr(lparam));
		}

		protected void PostMessage(int message, int wparam, int lparam)
		{
			Log.Write("TaskbarController: Post Message - clientId = " + clientId +
						"message = " + message + " wparam = " + wparam + " lparam = " + lparam);

			Messages.PostMessage(new IntPtr(clientId),
									(uint)message,
									new IntPtr(wparam),
									new IntPtr(lparam));
		}

		#region TaskbarController private methods

		/// <summary>
		/// sender is not used; dispatch is by message id alone, and a message whose event has no
		/// handler, or any unknown message, is dropped.
		/// </summary>
		private void OnMessageReceived(int sender, int message, int wparam, int lparam)
		{
			if (message == (int)WindowMessages.WM_SHOW)
			{
				if (onShow != null)
				{
					// For show and hide, lparam carries the palette type and wparam is ignored.
					onShow(lparam);
				}
			}
			else if (message == (int)WindowMessages.WM_HIDE)
			{
				if (onHide != null)
				{
					onHide(lparam);
				}
			}
			else if (message == (int)WindowMessages.WM_ENABLE_BUTTON)
			{
				if (onEnableButton != null)
				{
					// Any nonzero lparam means true: WM_ENABLE_BUTTON with wparam PLAY and lparam
					// 0 raises EnableButton(PLAY, false).
					onEnableButton(wparam, lparam != 0 ? true : false);
				}
			}
			else if (message == (int)WindowMessages.WM_BUTTON_SUBSCRIBE)
			{
				if (onSubscribeButton != null)
				{
					onSubscribeButton(wparam, lparam != 0 ? true : false);
				}
			}
			else if (message == (int)WindowMessages.WM_CONTROL_PROPERTY_CHANGED)
			{
				if (onControlPropertyChanged != null)
				{
					// wparam is the control id and lparam the new value, passed through
					// unconverted.
					onControlPropertyChanged(wparam, lparam);
				}
			}
			else if (message == (int)WindowMessages.WM_COPYDATA)
			{
				if (onSetToolTip != null)
				{
					// WM_COPYDATA is read here as a tooltip only: lparam points to a
					// COPYDATASTRUCT whose data is read as a UTF-16 string of at most cbData bytes,
					// cut at the first null, and
					// wparam is the control id. The pointer is only valid while the sender waits
					// in its SendMessage, so the string must be copied out here and not kept as a
					// pointer.
					COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure((IntPtr)lparam, typeof(COPYDATASTRUCT));
					// Example: cbData 12 yields 6 characters, and "Play\0\0" is cut at index 4 to
					// "Play"; an odd byte count drops its last byte through integer division.
					string s = Marshal.PtrToStringUni(cds.lpData, cds.cbData / 2);
					int end = s.IndexOf('\0');
					if (end >= 0)
					{
						s = s.Substring(0, end);
					}

					onSetToolTip(wparam, s);
				}
			}
			else
			{
				// ignore any other messages
			}
		}

		#endregion // TaskbarController private methods
	}
}
