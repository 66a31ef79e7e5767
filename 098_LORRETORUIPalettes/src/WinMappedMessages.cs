namespace BraviVia.PMC.Base.IPC.WinMessages
{
	/// <summary>
	/// Window messages passed between the program's player palette (BridgePlayerPalette) and the
	/// taskbar palette. All but WM_COPYDATA are application messages from WM_USER (0x400) up, the
	/// range that WinMessageReceiver hands on to its subscribers.
	/// </summary>
	public enum WinMappedMessages
	{
		/// <summary>Tooltip text of a button: wparam button, lparam a COPYDATASTRUCT.</summary>
		WM_COPYDATA = 0x004A,

		/// <summary>The palette id query and its reply: wparam the sender's receiver window.</summary>
		TASKBAR_PALETTE_ID = 0x0400 + 1,

		/// <summary>Show the taskbar palette: lparam the palette type.</summary>
		SHOW_PLAYER_PALETTE,

		/// <summary>Hide the taskbar palette: lparam the palette type.</summary>
		HIDE_PLAYER_PALETTE,

		/// <summary>Enable a button: wparam button, lparam 1 or 0.</summary>
		ENABLE_PLAYER_BUTTON,

		/// <summary>Subscribe a button: wparam button, lparam the number of handlers.</summary>
		SUBSCRIBE_PLAYER_BUTTON,

		/// <summary>Checked state or value of a button: wparam button, lparam the value.</summary>
		SET_PLAYER_BUTTON_PROPERTY,

		/// <summary>A button of the taskbar palette was used: wparam button, lparam its value.</summary>
		PLAYER_BUTTON_ACTION,
	}
}
