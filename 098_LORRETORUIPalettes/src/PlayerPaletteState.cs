using System;

namespace LORRETOR.UI.Palettes
{
	/// <summary>
	/// The player palette modes.
	/// </summary>
	[Serializable()]
	public class PlayerPaletteState
	{
		/// <summary>
		/// Not set by the constructor, so it holds the enum's default value until assigned.
		/// </summary>
		private PlayerPaletteMode restoredMode;
		private PlayerPaletteMode currentMode;

		/// <summary>
		/// This constructor initializes the player palette mode to Closed.
		/// </summary>
		public PlayerPaletteState()
		{
			// A new state always starts Closed, whatever RestoredMode holds.
			currentMode = PlayerPaletteMode.Closed;
		}

		/// <summary>
		/// This property gets and sets the mode that was last restored to.
		/// </summary>
		public PlayerPaletteMode RestoredMode
		{
			get
			{
				return restoredMode;
			}
			set
			{
				restoredMode = value;
			}
		}

		/// <summary>
		/// This property gets and sets the current mode.
		/// </summary>
		public PlayerPaletteMode CurrentMode
		{
			get
			{
				return currentMode;
			}
			set
			{
				currentMode = value;
			}
		}
    }
}
