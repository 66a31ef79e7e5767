/*
 * Drives a player palette that lives in a window under the Windows taskbar, talking to it only
 * through window messages. FindTaskbarWindow sends each direct child of the taskbar's rebar a
 * TASKBAR_PALETTE_ID message carrying this process's receiver handle. OnMessageReceived stores the
 * id sent back, and every later send targets that id. Property setters cache button checked
 * states, enabled flags and tooltips and send them at once. Show runs a fresh search and replays
 * the whole cache, so settings made before the palette was found still reach it. Incoming button
 * messages are routed by their wparam button id through an EventHandlerTable to the handlers added
 * via the events.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BraviVia.PMC.Base.IPC.WinMessages;
using BraviVia.PMC.Base.IPC;
using BraviVia.Misc.Windows;
using LORRETOR.Logging;
using LORRETOR.UI.FX;
using BraviVia.PMC.UI.Forms;

namespace LORRETOR.UI.Palettes
{
	/// <summary>
	/// Enables interaction with both a PMC media player, and a PMC channel player
	/// taskbar palettes. Via the bridge, you are able to subscribe to the palette's
	/// buttons, subscribe to the palette's events, enable the palette's buttons,
	/// disable the palette's buttons, etc.
	/// </summary>
	public class BridgePlayerPalette
	{
		/// <summary>
		/// Handlers keyed by button id, filled by the event accessors and invoked from
		/// OnMessageReceived.
		/// </summary>
		private EventHandlerTable eventTable;
		private PaletteMessageConverter paletteMessageConverter;
		/// <summary>
		/// Shared receiver; its window handle is what the taskbar children are given as the reply
		/// address.
		/// </summary>
		private WinMessageReceiver receiver;

		/// <summary>
		/// Palette window handle held as an int, 0 while unknown; it is reset by each
		/// FindTaskbarWindow and set only by a TASKBAR_PALETTE_ID reply. The Send* batch methods
		/// return early while it is 0.
		/// </summary>
		private int taskbarPaletteId;
		/// <summary>
		/// Checked states are kept as 1 or 0 because they travel as the int lParam of
		/// SET_PLAYER_BUTTON_PROPERTY; SendCheckPaletteButtons replays them on Show.
		/// </summary>
		private int playButtonChecked;
		private int recordButtonChecked;
		private int muteButtonChecked;
		private int volumeValue;

		/// <summary>
		/// Cached so SendToolTips can resend each one on Show.
		/// </summary>
		private string playToolTip;
		private string recordToolTip;
		private string muteToolTip;
		private string stopToolTip;
		private string fastForwardToolTip;
		private string fastReverseToolTip;
		private string nextItemToolTip;
		private string prevItemToolTip;
		private string beginToolTip;
		private string endToolTip;
		private string jumpForwardToolTip;
		private string jumpBackToolTip;

		/// <summary>
		/// Every button starts disabled, so Show sends "disabled" for any button whose Enabled
		/// property was never set.
		/// </summary>
		private bool playButtonEnabled = false;
		private bool recordButtonEnabled = false;
		private bool muteButtonEnabled = false;
		private bool stopButtonEnabled = false;
		private bool fastForwardButtonEnabled = false;
		private bool fastReverseButtonEnabled = false;
		private bool nextItemButtonEnabled = false;
		private bool prevItemButtonEnabled = false;
		private bool beginButtonEnabled = false;
		private bool endButtonEnabled = false;
		private bool jumpForwardButtonEnabled = false;
		private bool jumpBackButtonEnabled = false;

		/// <summary>
		/// Receiving is on by default; it is needed both for the id reply and for any button event
		/// to arrive.
		/// </summary>
		public BridgePlayerPalette()
		{
			InitializeBridge(true);
		}

		/// <summary>
		/// With false, OnMessageReceived is never attached, so no reply can set taskbarPaletteId,
		/// Show finds no palette, and no event fires.
		/// </summary>
		public BridgePlayerPalette(bool isReceivingEnabled)
		{
			InitializeBridge(isReceivingEnabled);
		}

		/// <summary>
		/// Runs a full search as a side effect and replaces the cached id with whatever the search
		/// leaves. Example: if no child's reply has set the id by the time FindTaskbarWindow
		/// returns, the id stays 0 and this returns false.
		/// </summary>
		public bool TaskbarExists
		{
			get
			{
				taskbarPaletteId = 0;

				FindTaskbarWindow();

				return (taskbarPaletteId == 0) ? false : true;
			}
		}

		/// <summary>
		/// The value is sent as-is as the slider property, with no range check here, and Show
		/// replays it.
		/// </summary>
		public int VolumeValue
		{
			set
			{
				volumeValue = value;

				SetButtonProperty((int)PaletteMessageConverter.PaletteButton.VOLUME_SLIDER, value);
			}
		}

		/// <summary>
		/// True goes on the wire as 1 and false as 0, and the cached int is what Show replays.
		/// </summary>
		public bool MuteButtonChecked
		{
			set
			{
				muteButtonChecked = value ? 1 : 0;

				SetButtonProperty((int)PaletteMessageConverter.PaletteButton.MUTE_BUTTON, muteButtonChecked);
			}
		}

		public bool PlayButtonChecked
		{
			set
			{
				playButtonChecked = value ? 1 : 0;

				SetButtonProperty((int)PaletteMessageConverter.PaletteButton.PLAY_BUTTON, playButtonChecked);
			}
		}

		public bool RecordButtonChecked
		{
			set
			{
				recordButtonChecked = value ? 1 : 0;

				SetButtonProperty((int)PaletteMessageConverter.PaletteButton.RECORD_BUTTON, recordButtonChecked);
			}
		}

		/// <summary>
		/// Each Enabled setter caches its flag for SendEnablePaletteButtons, then sends
		/// ENABLE_PLAYER_BUTTON with 1 or 0 right away.
		/// </summary>
		public bool EnabledRecordButton
		{
			set
			{
				recordButtonEnabled = value;

				SendEnableButton((int)PaletteMessageConverter.PaletteButton.RECORD_BUTTON, value);
			}
		}

		public bool EnabledPlayButton
		{
			set
			{
				playButtonEnabled = value;

				SendEnableButton((int)PaletteMessageConverter.PaletteButton.PLAY_BUTTON, value);
			}
		}

		public bool EnabledStopButton
		{
			set
			{
				stopButtonEnabled = value;

				SendEnableButton((int)PaletteMessageConverter.PaletteButton.STOP_BUTTON, value);
			}
		}

		/// <summary>
		/// The slider's enabled state is not cached, so Show does not resend it.
		/// </summary>
		public bool EnabledVolumeSlider
		{
			set
			{
				SendEnableButton((int)PaletteMessageConverter.PaletteButton.VOLUME_SLIDER, value);
			}
		}

		public bool EnabledMuteButton
		{
			set
			{
				muteButtonEnabled = value;

				SendEnableButton((int)PaletteMessageConverter.PaletteButton.MUTE_BUTTON, value);
			}
		}

		public bool EnabledFastForwardButton
		{
			set
			{
				fastForwardButtonEnabled = value;

				SendEnableButton((int)PaletteMessageConverter.PaletteButton.FAST_FORWARD_BUTTON, value);
			}
		}

		public bool EnabledFastReverseButton
		{
			set
			{
				fastReverseButtonEnabled = value;

				SendEnableButton((int)PaletteMessageConverter.PaletteButton.FAST_REVERSE_BUTTON, value);
			}
		}

		public bool EnabledNextItemButton
		{
			set
			{
				nextItemButtonEnabled = value;

				SendEnableButton((int)PaletteMessageConverter.PaletteButton.NEXT_ITEM_BUTTON, value);
			}
		}

		public bool EnabledPreviousItemButton
		{
			set
			{
				prevItemButtonEnabled = value;

				SendEnableButton((int)PaletteMessageConverter.PaletteButton.PREV_ITEM_BUTTON, value);
			}
		}

		public bool EnabledBeginButton
		{
			set
			{
				beginButtonEnabled = value;

				SendEnableButton((int)PaletteMessageConverter.PaletteButton.BEGIN_BUTTON, value);
			}
		}

		public bool EnabledJumpBackButton
		{
			set
			{
				jumpBackButtonEnabled = value;

				SendEnableButton((int)PaletteMessageConverter.PaletteButton.JUMP_BACK_BUTTON, value);
			}
		}

		public bool EnabledJumpForwardButton
		{
			set
			{
				jumpForwardButtonEnabled = value;

				SendEnableButton((int)PaletteMessageConverter.PaletteButton.JUMP_FORWARD_BUTTON, value);
			}
		}

		public bool EnabledEndButton
		{
			set
			{
				endButtonEnabled = value;

				SendEnableButton((int)PaletteMessageConverter.PaletteButton.END_BUTTON, value);
			}
		}

		/// <summary>
		/// Each tooltip setter caches the text and sends it at once through WM_COPYDATA; setting
		/// null caches null and sends nothing.
		/// </summary>
		public string PlayToolTip
		{
			set
			{
				playToolTip = value;

				SendToolTip((int)PaletteMessageConverter.PaletteButton.PLAY_BUTTON, value);
			}
		}

		public string RecordToolTip
		{
			set
			{
				recordToolTip = value;

				SendToolTip((int)PaletteMessageConverter.PaletteButton.RECORD_BUTTON, value);
			}
		}

		public string MuteToolTip
		{
			set
			{
				muteToolTip = value;

				SendToolTip((int)PaletteMessageConverter.PaletteButton.MUTE_BUTTON, value);
			}
		}

		public string StopToolTip
		{
			set
			{
				stopToolTip = value;

				SendToolTip((int)PaletteMessageConverter.PaletteButton.STOP_BUTTON, value);
			}
		}

		public string FastForwardToolTip
		{
			set
			{
				fastForwardToolTip = value;

				SendToolTip((int)PaletteMessageConverter.PaletteButton.FAST_FORWARD_BUTTON, value);
			}
		}

		public string FastReverseToolTip
		{
			set
			{
				fastReverseToolTip = value;

				SendToolTip((int)PaletteMessageConverter.PaletteButton.FAST_REVERSE_BUTTON, value);
			}
		}

		public string NextItemToolTip
		{
			set
			{
				nextItemToolTip = value;

				SendToolTip((int)PaletteMessageConverter.PaletteButton.NEXT_ITEM_BUTTON, value);
			}
		}

		public string PrevItemToolTip
		{
			set
			{
				prevItemToolTip = value;

				SendToolTip((int)PaletteMessageConverter.PaletteButton.PREV_ITEM_BUTTON, value);
			}
		}

		public string BeginToolTip
		{
			set
			{
				beginToolTip = value;

				SendToolTip((int)PaletteMessageConverter.PaletteButton.BEGIN_BUTTON, value);
			}
		}

		public string EndToolTip
		{
			set
			{
				endToolTip = value;

				SendToolTip((int)PaletteMessageConverter.PaletteButton.END_BUTTON, value);
			}
		}

		public string JumpForwardToolTip
		{
			set
			{
				jumpForwardToolTip = value;

				SendToolTip((int)PaletteMessageConverter.PaletteButton.JUMP_FORWARD_BUTTON, value);
			}
		}

		public string JumpBackToolTip
		{
			set
			{
				jumpBackToolTip = value;

				SendToolTip((int)PaletteMessageConverter.PaletteButton.JUMP_BACK_BUTTON, value);

			}
		}

		/// <summary>
		/// The event accessors store handlers under a button id rather than in a delegate field. A
		/// palette message whose wparam equals that id invokes them.
		/// </summary>
		public event System.EventHandler PreviousItem
		{
			add
			{
				eventTable.AddHandler((int)PaletteMessageConverter.PaletteButton.PREV_ITEM_BUTTON, value);
			}

			remove
			{
				eventTable.RemoveHandler((int)PaletteMessageConverter.PaletteButton.PREV_ITEM_BUTTON, value);
			}
		}

		public event System.EventHandler NextItem
		{
			add
			{
				eventTable.AddHandler((int)PaletteMessageConverter.PaletteButton.NEXT_ITEM_BUTTON, value);
			}

			remove
			{
				eventTable.RemoveHandler((int)PaletteMessageConverter.PaletteButton.NEXT_ITEM_BUTTON, value);
			}
		}

		/// <summary>
		/// The slider and the toggle buttons use their own delegate types, and
		/// PaletteMessageConverter.GetArguments builds the arguments passed to them.
		/// </summary>
		public event ValueChangedSliderHandler VolumeChanged
		{
			add
			{
				eventTable.AddHandler((int)PaletteMessageConverter.PaletteButton.VOLUME_SLIDER, value);
			}

			remove
			{
				eventTable.RemoveHandler((int)PaletteMessageConverter.PaletteButton.VOLUME_SLIDER, value);
			}
		}

		public event CheckedChangedHandler Mute
		{
			add
			{
				eventTable.AddHandler((int)PaletteMessageConverter.PaletteButton.MUTE_BUTTON, value);
			}

			remove
			{
				eventTable.RemoveHandler((int)PaletteMessageConverter.PaletteButton.MUTE_BUTTON, value);
			}
		}

		public event System.EventHandler Begin
		{
			add
			{
				eventTable.AddHandler((int)PaletteMessageConverter.PaletteButton.BEGIN_BUTTON, value);
			}

			remove
			{
				eventTable.RemoveHandler((int)PaletteMessageConverter.PaletteButton.BEGIN_BUTTON, value);
			}
		}

		public event System.EventHandler Stop
		{
			add
			{
				eventTable.AddHandler((int)PaletteMessageConverter.PaletteButton.STOP_BUTTON, value);
			}
			
			remove
			{
				eventTable.RemoveHandler((int)PaletteMessageConverter.PaletteButton.STOP_BUTTON, value);
			}
		}

		public event CheckedChangedHandler Record
		{
			add
			{
				eventTable.AddHandler((int)PaletteMessageConverter.PaletteButton.RECORD_BUTTON, value);
			}
			
			remove
			{
				eventTable.RemoveHandler((int)PaletteMessageConverter.PaletteButton.RECORD_BUTTON, value);
			}
		}

		public event CheckedChangedHandler Play
		{
			add
			{
				eventTable.AddHandler((int)PaletteMessageConverter.PaletteButton.PLAY_BUTTON, value);
			}
			
			remove
			{
				eventTable.RemoveHandler((int)PaletteMessageConverter.PaletteButton.PLAY_BUTTON, value);
			}
		}

		public event System.EventHandler FastReverse
		{
			add
			{
				eventTable.AddHandler((int)PaletteMessageConverter.PaletteButton.FAST_REVERSE_BUTTON, value);
			}
			
			remove
			{
				eventTable.RemoveHandler((int)PaletteMessageConverter.PaletteButton.FAST_REVERSE_BUTTON, value);
			}
		}

		public event System.EventHandler FastForward
		{
			add
			{
				eventTable.AddHandler((int)PaletteMessageConverter.PaletteButton.FAST_FORWARD_BUTTON, value);
			}
			
			remove
			{
				eventTable.RemoveHandler((int)PaletteMessageConverter.PaletteButton.FAST_FORWARD_BUTTON, value);
			}
		}

		public event System.EventHandler JumpBack
		{
			add
			{
				eventTable.AddHandler((int)PaletteMessageConverter.PaletteButton.JUMP_BACK_BUTTON, value);
			}

			remove
			{
				eventTable.RemoveHandler((int)PaletteMessageConverter.PaletteButton.JUMP_BACK_BUTTON, value);
			}
		}

		public event System.EventHandler JumpForward
		{
			add
			{
				eventTable.AddHandler((int)PaletteMessageConverter.PaletteButton.JUMP_FORWARD_BUTTON, value);
			}
			
			remove
			{
				eventTable.RemoveHandler((int)PaletteMessageConverter.PaletteButton.JUMP_FORWARD_BUTTON, value);
			}
		}

		public event System.EventHandler End
		{
			add
			{
				eventTable.AddHandler((int)PaletteMessageConverter.PaletteButton.END_BUTTON, value);
			}
			
			remove
			{
				eventTable.RemoveHandler((int)PaletteMessageConverter.PaletteButton.END_BUTTON, value);
			}
		}

		/// <summary>
		/// SendSubscribePaletteButtons sends no subscription for this id; these handlers run when a
		/// message whose wparam is TASKBAR_MODE arrives.
		/// </summary>
		public event CheckedChangedHandler TaskbarMode
		{
			add
			{
				eventTable.AddHandler((int)PaletteMessageConverter.PaletteButton.TASKBAR_MODE, value);
			}
			
			remove
			{
				eventTable.RemoveHandler((int)PaletteMessageConverter.PaletteButton.TASKBAR_MODE, value);
			}
		}

		/// <summary>
		/// Searches first and acts only if a reply set an id. It then shows the palette and replays
		/// subscriptions, checked states, enabled flags and tooltips, in that order. The closing
		/// search resets the id and repeats the handshake, so the id afterward depends on that
		/// second reply.
		/// </summary>
		public void Show()
		{
			FindTaskbarWindow();

			if (taskbarPaletteId != 0)
			{
				SendShowMessage();
				SendSubscribePaletteButtons();
				SendCheckPaletteButtons();
				SendEnablePaletteButtons();
				SendToolTips();

				FindTaskbarWindow();
			}
			else
			{
				// With no reply nothing is sent and only a warning is logged; cached settings wait
				// for the next Show.
				LORRETOR.Logging.Logger.GetLogger().Warn("Taskbar window handle was not found!");
			}
		}

		/// <summary>
		/// Uses the id from the last search without searching again, and does nothing while that id
		/// is 0.
		/// </summary>
		public void Hide()
		{
			SendHideMessage();
		}

		/// <summary>
		/// Sent as the lParam of the SHOW and HIDE messages; the base returns 0 and subclasses
		/// return their palette type.
		/// </summary>
		protected virtual int GetPaletteType()
		{
			return 0;
		}

		private void InitializeBridge(bool isReceivingEnabled)
		{
			// One table per bridge, so handlers are never shared between bridge instances.
			eventTable = new EventHandlerTable();
			// Both collaborators are process-wide singletons, so every bridge shares one receiver
			// window, and each bridge with receiving enabled adds its own handler to the same
			// MessageReceived event.
			paletteMessageConverter = PaletteMessageConverter.Instance;
			receiver = WinMessageReceiver.Instance;

			if (isReceivingEnabled)
			{
				receiver.MessageReceived += new MessageReceivedHandler(OnMessageReceived);
			}
		}

		private void SendShowMessage()
		{
			if (taskbarPaletteId == 0)
			{
				return;
			}

			int palette = GetPaletteType();

			Messages.SendMessage(new IntPtr(taskbarPaletteId), (int)WinMappedMessages.SHOW_PLAYER_PALETTE,
				IntPtr.Zero, (IntPtr)palette);
		}

		private void SendHideMessage()
		{
			if (taskbarPaletteId == 0)
			{
				return;
			}

			int palette = GetPaletteType();

			Messages.SendMessage(new IntPtr(taskbarPaletteId), (int)WinMappedMessages.HIDE_PLAYER_PALETTE,
				IntPtr.Zero, (IntPtr)palette);
		}

		/// <summary>
		/// Each subscription's lParam is the handler count at this moment, so handlers added after
		/// Show are not reported until Show runs again.
		/// </summary>
		private void SendSubscribePaletteButtons()
		{
			if (taskbarPaletteId == 0)
			{
				return;
			}

			SendSubscribeButton((int)PaletteMessageConverter.PaletteButton.PREV_ITEM_BUTTON);
			SendSubscribeButton((int)PaletteMessageConverter.PaletteButton.NEXT_ITEM_BUTTON);
			SendSubscribeButton((int)PaletteMessageConverter.PaletteButton.VOLUME_SLIDER);
			SendSubscribeButton((int)PaletteMessageConverter.PaletteButton.MUTE_BUTTON);
			SendSubscribeButton((int)PaletteMessageConverter.PaletteButton.BEGIN_BUTTON);
			SendSubscribeButton((int)PaletteMessageConverter.PaletteButton.STOP_BUTTON);
			SendSubscribeButton((int)PaletteMessageConverter.PaletteButton.RECORD_BUTTON);
			SendSubscribeButton((int)PaletteMessageConverter.PaletteButton.PLAY_BUTTON);
			SendSubscribeButton((int)PaletteMessageConverter.PaletteButton.FAST_REVERSE_BUTTON);
			SendSubscribeButton((int)PaletteMessageConverter.PaletteButton.FAST_FORWARD_BUTTON);
			SendSubscribeButton((int)PaletteMessageConverter.PaletteButton.JUMP_BACK_BUTTON);
			SendSubscribeButton((int)PaletteMessageConverter.PaletteButton.JUMP_FORWARD_BUTTON);
			SendSubscribeButton((int)PaletteMessageConverter.PaletteButton.END_BUTTON);
		}

		private void SendCheckPaletteButtons()
		{
			if (taskbarPaletteId == 0)
			{
				return;
			}

			// Volume is replayed together with the checked states because it uses the same
			// property message.
			SetButtonProperty((int)PaletteMessageConverter.PaletteButton.PLAY_BUTTON, playButtonChecked);
			SetButtonProperty((int)PaletteMessageConverter.PaletteButton.RECORD_BUTTON, recordButtonChecked);
			SetButtonProperty((int)PaletteMessageConverter.PaletteButton.MUTE_BUTTON, muteButtonChecked);
			SetButtonProperty((int)PaletteMessageConverter.PaletteButton.VOLUME_SLIDER, volumeValue);
		}

		private void SendEnablePaletteButtons()
		{
			if (taskbarPaletteId == 0)
			{
				return;
			}

			SendEnableButton((int)PaletteMessageConverter.PaletteButton.PLAY_BUTTON, playButtonEnabled);
			SendEnableButton((int)PaletteMessageConverter.PaletteButton.RECORD_BUTTON, recordButtonEnabled);
			SendEnableButton((int)PaletteMessageConverter.PaletteButton.MUTE_BUTTON, muteButtonEnabled);
			SendEnableButton((int)PaletteMessageConverter.PaletteButton.FAST_FORWARD_BUTTON, fastForwardButtonEnabled);
			SendEnableButton((int)PaletteMessageConverter.PaletteButton.FAST_REVERSE_BUTTON, fastReverseButtonEnabled);
			SendEnableButton((int)PaletteMessageConverter.PaletteButton.JUMP_BACK_BUTTON, jumpBackButtonEnabled);
			SendEnableButton((int)PaletteMessageConverter.PaletteButton.JUMP_FORWARD_BUTTON, jumpForwardButtonEnabled);
			SendEnableButton((int)PaletteMessageConverter.PaletteButton.BEGIN_BUTTON, beginButtonEnabled);
			SendEnableButton((int)PaletteMessageConverter.PaletteButton.END_BUTTON, endButtonEnabled);
			SendEnableButton((int)PaletteMessageConverter.PaletteButton.NEXT_ITEM_BUTTON, nextItemButtonEnabled);
			SendEnableButton((int)PaletteMessageConverter.PaletteButton.PREV_ITEM_BUTTON, prevItemButtonEnabled);
			SendEnableButton((int)PaletteMessageConverter.PaletteButton.STOP_BUTTON, stopButtonEnabled);
		}

		/// <summary>
		/// Tooltips that were never set are null, and SendToolTip skips them.
		/// </summary>
		private void SendToolTips()
		{
			if (taskbarPaletteId == 0)
			{
				return;
			}

			SendToolTip((int)PaletteMessageConverter.PaletteButton.PLAY_BUTTON, playToolTip);
			SendToolTip((int)PaletteMessageConverter.PaletteButton.RECORD_BUTTON, recordToolTip);
			SendToolTip((int)PaletteMessageConverter.PaletteButton.MUTE_BUTTON, muteToolTip);
			SendToolTip((int)PaletteMessageConverter.PaletteButton.FAST_FORWARD_BUTTON, fastForwardToolTip);
			SendToolTip((int)PaletteMessageConverter.PaletteButton.FAST_REVERSE_BUTTON, fastReverseToolTip);
			SendToolTip((int)PaletteMessageConverter.PaletteButton.JUMP_BACK_BUTTON, jumpBackToolTip);
			SendToolTip((int)PaletteMessageConverter.PaletteButton.JUMP_FORWARD_BUTTON, jumpForwardToolTip);
			SendToolTip((int)PaletteMessageConverter.PaletteButton.BEGIN_BUTTON, beginToolTip);
			SendToolTip((int)PaletteMessageConverter.PaletteButton.END_BUTTON, endToolTip);
			SendToolTip((int)PaletteMessageConverter.PaletteButton.NEXT_ITEM_BUTTON, nextItemToolTip);
			SendToolTip((int)PaletteMessageConverter.PaletteButton.PREV_ITEM_BUTTON, prevItemToolTip);
			SendToolTip((int)PaletteMessageConverter.PaletteButton.STOP_BUTTON, stopToolTip);
		}

		private void SetButtonProperty(int button, int property)
		{
			// Both the button id and the property travel as pointer-sized ints in wParam and
			// lParam.
			Messages.SendMessage(new IntPtr(taskbarPaletteId), (int)WinMappedMessages.SET_PLAYER_BUTTON_PROPERTY,
				new IntPtr(button), new IntPtr(property));
		}

		private void SendSubscribeButton(int button)
		{
			Messages.SendMessage(new IntPtr(taskbarPaletteId), (int)WinMappedMessages.SUBSCRIBE_PLAYER_BUTTON,
				new IntPtr(button), new IntPtr(eventTable.GetDelegatesCount(button)));
		}
		
		private void SendEnableButton(int button, bool isEnabled)
		{
			Messages.SendMessage(new IntPtr(taskbarPaletteId), (int)WinMappedMessages.ENABLE_PLAYER_BUTTON,
				new IntPtr(button), new IntPtr(isEnabled ? 1 : 0));
		}

		/// <summary>
		/// Packs the tooltip into a COPYDATASTRUCT: dwData and wParam both carry the button id, and
		/// cbData counts UTF-16 bytes including the terminating null. Example: "Play" has 4 chars,
		/// so cbData = (4 + 1) * 2 = 10.
		/// </summary>
		private void SendToolTip(int button, string tooltip)
		{
			if (tooltip == null)
			{
				return;
			}

			COPYDATASTRUCT dataStruct = new COPYDATASTRUCT();

			dataStruct.dwData = button;
			dataStruct.cbData = (tooltip.Length + 1) * 2;
			dataStruct.lpData = Marshal.StringToHGlobalUni(tooltip);

			// The struct itself is copied to unmanaged memory because WM_COPYDATA passes a pointer
			// to it in lParam.
			IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(dataStruct));
			Marshal.StructureToPtr(dataStruct, ptr, true);

			Messages.SendMessage(new IntPtr(taskbarPaletteId), (int)WinMappedMessages.WM_COPYDATA,
				new IntPtr(button), ptr);

			// WM_COPYDATA data only has to stay valid for the duration of the send, so both blocks
			// are freed right after it returns.
			Marshal.FreeHGlobal(dataStruct.lpData);
			Marshal.FreeHGlobal(ptr);
		}

		/// <summary>
		/// Handles every message from the shared receiver. A TASKBAR_PALETTE_ID reply carries the
		/// palette id in wparam and is consumed here; any other message is treated as a palette
		/// event whose wparam selects the handler list.
		/// </summary>
		private void OnMessageReceived(int sender, int message, int wparam, int lparam)
		{
			if (message == (int)WinMappedMessages.TASKBAR_PALETTE_ID)
			{	
				// This id becomes the target of all later sends, and a later reply overwrites an
				// earlier one.
				taskbarPaletteId = wparam;
				return;
			}

			// Conversion or handler exceptions are logged and kept here, so they do not propagate
			// back into the receiver.
			try
			{
				eventTable.Invoke(wparam, paletteMessageConverter.GetArguments(message, wparam, lparam));
			}
			catch (Exception e)
			{
				Logger.GetLogger().Error("Error invoking specified event handler, for the received taskbar message.", e);
			}
		}

		/// <summary>
		/// EnumChildWindows callback. leftParam is the rebar handle, and the parent test limits the
		/// query to its direct children, because enumeration also visits deeper descendants.
		/// Returning true keeps enumeration going, so every direct child is asked.
		/// </summary>
		private bool OnChildFound(IntPtr handle, IntPtr leftParam)
		{
			IntPtr parent = User32.GetParent(handle);

			if (leftParam == parent)
			{
				// wParam carries the receiver's window handle as the reply address; the cast to
				// Control throws if the receiver is not a Control.
				Messages.SendMessage(handle, (int)WinMappedMessages.TASKBAR_PALETTE_ID,
					((Control)receiver).Handle, IntPtr.Zero);
			}

			return true;
		}

		private void FindTaskbarWindow()
		{
			// Cleared first, so a search that gets no reply leaves 0 and no stale id survives.
			taskbarPaletteId = 0;

			// Shell_TrayWnd is the taskbar window and ReBarWindow32 its rebar child; if either
			// lookup fails, its handle is zero.
			IntPtr shellView = User32.FindWindow("Shell_TrayWnd", null);
			IntPtr reBarWindow = User32.FindWindowEx(shellView, IntPtr.Zero, "ReBarWindow32", "");
			
			User32.EnumChildProc proc = new User32.EnumChildProc(OnChildFound);

			User32.EnumChildWindows(reBarWindow, proc, reBarWindow);
		}
	}//class
}
