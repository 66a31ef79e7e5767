using System;

namespace LORRETOR.UI.Palettes
{
	/// <summary>
	/// Turns a message of the taskbar palette into the arguments of the handlers that the bridge
	/// keeps for the button named in its wparam.
	/// </summary>
	public class PaletteMessageConverter
	{
		/// <summary>
		/// The buttons of the player palettes; the value travels as wparam.
		/// </summary>
		public enum PaletteButton
		{
			PLAY_BUTTON = 1,
			STOP_BUTTON,
			RECORD_BUTTON,
			VOLUME_SLIDER,
			MUTE_BUTTON,
			FAST_FORWARD_BUTTON,
			FAST_REVERSE_BUTTON,
			BEGIN_BUTTON,
			END_BUTTON,
			NEXT_ITEM_BUTTON,
			PREV_ITEM_BUTTON,
			JUMP_FORWARD_BUTTON,
			JUMP_BACK_BUTTON,
			TASKBAR_MODE,
		}

		/// <summary>
		/// Which taskbar palette to show or hide; travels as lparam.
		/// </summary>
		public enum PaletteType
		{
			MEDIA_PALETTE = 1,
			CHANNEL_PALETTE,
		}

		private static PaletteMessageConverter instance;

		/// <summary>
		/// Last volume the taskbar palette sent, the old value of the next volume change.
		/// </summary>
		private int volumeValue;

		public static PaletteMessageConverter Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PaletteMessageConverter();
				}
				return instance;
			}
		}

		/// <summary>
		/// Checked buttons get their new state (lparam not 0), the volume slider its old and new
		/// value, every other button the sender and empty event arguments.
		/// </summary>
		public object[] GetArguments(int message, int wparam, int lparam)
		{
			switch ((PaletteButton)wparam)
			{
				case PaletteButton.PLAY_BUTTON:
				case PaletteButton.RECORD_BUTTON:
				case PaletteButton.MUTE_BUTTON:
				case PaletteButton.TASKBAR_MODE:
					return new object[] { lparam != 0 };

				case PaletteButton.VOLUME_SLIDER:
					int oldValue = volumeValue;
					volumeValue = lparam;
					return new object[] { oldValue, lparam };

				default:
					return new object[] { this, EventArgs.Empty };
			}
		}
	}
}
