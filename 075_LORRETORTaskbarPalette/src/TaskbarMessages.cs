using BraviVia.PMC.Base.IPC.WinMessages;
using LORRETOR.UI.Palettes;

namespace LORRETOR.Taskbar.Palette
{
	/// <summary>
	/// Window messages between the taskbar palette and the media program: the ones its bridge
	/// (LORRETOR.UI.Palettes.BridgePlayerPalette) sends and awaits, under the palette's names.
	/// </summary>
	public enum WindowMessages
	{
		WM_COPYDATA = WinMappedMessages.WM_COPYDATA,
		WM_PING = WinMappedMessages.TASKBAR_PALETTE_ID,
		WM_SHOW = WinMappedMessages.SHOW_PLAYER_PALETTE,
		WM_HIDE = WinMappedMessages.HIDE_PLAYER_PALETTE,
		WM_ENABLE_BUTTON = WinMappedMessages.ENABLE_PLAYER_BUTTON,
		WM_BUTTON_SUBSCRIBE = WinMappedMessages.SUBSCRIBE_PLAYER_BUTTON,
		WM_CONTROL_PROPERTY_CHANGED = WinMappedMessages.SET_PLAYER_BUTTON_PROPERTY,
		WM_ACTION = WinMappedMessages.PLAYER_BUTTON_ACTION,
	}

	/// <summary>
	/// The palette's controls as the bridge numbers them (wparam of the messages).
	/// </summary>
	public enum ControlIdsEnum
	{
		PLAY = PaletteMessageConverter.PaletteButton.PLAY_BUTTON,
		STOP = PaletteMessageConverter.PaletteButton.STOP_BUTTON,
		RECORD = PaletteMessageConverter.PaletteButton.RECORD_BUTTON,
		VOLUME = PaletteMessageConverter.PaletteButton.VOLUME_SLIDER,
		MUTE = PaletteMessageConverter.PaletteButton.MUTE_BUTTON,
		FAST_FORWARD = PaletteMessageConverter.PaletteButton.FAST_FORWARD_BUTTON,
		FAST_REVERSE = PaletteMessageConverter.PaletteButton.FAST_REVERSE_BUTTON,
		JUMP_BEGIN = PaletteMessageConverter.PaletteButton.BEGIN_BUTTON,
		JUMP_END = PaletteMessageConverter.PaletteButton.END_BUTTON,
		NEXT_ITEM = PaletteMessageConverter.PaletteButton.NEXT_ITEM_BUTTON,
		PREV_ITEM = PaletteMessageConverter.PaletteButton.PREV_ITEM_BUTTON,
		JUMP_FORWARD = PaletteMessageConverter.PaletteButton.JUMP_FORWARD_BUTTON,
		JUMP_BACK = PaletteMessageConverter.PaletteButton.JUMP_BACK_BUTTON,
		TASKBAR_MODE = PaletteMessageConverter.PaletteButton.TASKBAR_MODE,
	}

	/// <summary>
	/// Palette type carried by WM_SHOW / WM_HIDE (lparam).
	/// </summary>
	public enum TaskbarPaletteEnum
	{
		Media = PaletteMessageConverter.PaletteType.MEDIA_PALETTE,
		Channel = PaletteMessageConverter.PaletteType.CHANNEL_PALETTE,
	}
}
