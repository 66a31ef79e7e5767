using System;
using System.Collections;

namespace LORRETOR.UI.Palettes
{
	/// <summary>
	/// Holds the one upper palette, one player palette per palette type and the display type of
	/// the palettes, shared by all forms.
	/// </summary>
	public class PaletteManager
	{
		private static PaletteManager instance;

		private UpperPalette upperPalette;
		private Hashtable playerPalettes = new Hashtable();
		private PaletteDisplayType displayType = new PaletteDisplayType();

		public static PaletteManager GetInstance()
		{
			if (instance == null)
			{
				instance = new PaletteManager();
			}

			return instance;
		}

		public UpperPalette GetUpperPalette()
		{
			// Created and skinned on first use.
			if (upperPalette == null)
			{
				upperPalette = new UpperPalette();
				upperPalette.Initialize();
			}

			return upperPalette;
		}

		/// <summary>
		/// Returns the player palette of the given type (created and skinned on first use), or
		/// null for a null type.
		/// </summary>
		public PlayerPalette GetPlayerPalette(Type aPlayerPaletteType)
		{
			if (aPlayerPaletteType == null)
			{
				return null;
			}

			PlayerPalette palette = (PlayerPalette)playerPalettes[aPlayerPaletteType];
			if (palette == null)
			{
				palette = (PlayerPalette)Activator.CreateInstance(aPlayerPaletteType);
				palette.Initialize();
				playerPalettes[aPlayerPaletteType] = palette;
			}

			return palette;
		}

		public PaletteDisplayType GetDisplayType()
		{
			return displayType;
		}

		public void ReinitializeUpperPalette()
		{
			GetUpperPalette().Initialize();
		}

		public void ReinitializePlayerPalette(Type aPlayerPaletteType)
		{
			PlayerPalette palette = (PlayerPalette)playerPalettes[aPlayerPaletteType];
			if (palette != null)
			{
				palette.Initialize();
			}
		}

		/// <summary>
		/// Skins and localizes again every palette made so far (after a skin or language change).
		/// </summary>
		public void ReinitializePalettes()
		{
			ReinitializeUpperPalette();

			foreach (PlayerPalette palette in playerPalettes.Values)
			{
				palette.Initialize();
			}
		}
	}

	/// <summary>
	/// How the palettes show: hidden with the mouse (AutoHide), always shown or never shown.
	/// </summary>
	public class PaletteDisplayType
	{
		private PaletteDisplayTypeEnum currentDisplayType = PaletteDisplayTypeEnum.AutoHide;

		public PaletteDisplayTypeEnum CurrentDisplayType
		{
			get { return currentDisplayType; }
			set { currentDisplayType = value; }
		}

		/// <summary>
		/// Whether the palettes may be shown (isVisible true) or hidden (false) now.
		/// </summary>
		public bool CanUpdateVisibility(bool isVisible)
		{
			switch (currentDisplayType)
			{
				case PaletteDisplayTypeEnum.AlwaysON:
					return isVisible;
				case PaletteDisplayTypeEnum.AlwaysOFF:
					return !isVisible;
			}

			return true;
		}
	}
}
