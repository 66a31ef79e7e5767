using LORRETOR.UI.Palettes;

namespace LORRETOR.Taskbar.Palette
{
	/// <summary>
	/// The media player palette shown in the taskbar: a player palette with no bridge, since the
	/// taskbar palette is itself the far end of the program's bridge.
	/// </summary>
	public class MediaPlayerPaletteWithoutBridge : PlayerPalette
	{
		public MediaPlayerPaletteWithoutBridge() : base(null)
		{
		}
	}

	/// <summary>
	/// The channel player palette shown in the taskbar, with no bridge.
	/// </summary>
	public class ChannelPlayerPaletteWithoutBridge : PlayerPalette
	{
		public ChannelPlayerPaletteWithoutBridge() : base(null)
		{
		}
	}
}
