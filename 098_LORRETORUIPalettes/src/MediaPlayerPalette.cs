/*
 * Extends the player palette with five DVD buttons in the drawer row and starts it with a media
 * bridge, so the base palette forwards its shared state to a taskbar palette. Each button's click
 * raises the event stored under its static key, and subscribers attach through event accessors
 * that pass the same key and button. All five buttons start disabled; their Enabled setters, like
 * those for the current item and timeshift controls, change only this palette and are not passed
 * on to the bridge.
 */
using System;
using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Palettes
{
	/// <summary>
	/// Player palette of the movie, music and photo players: the player buttons, the DVD buttons
	/// (title menu, main menu, language, audio mode, angle) and the position control, with the
	/// media bridge to the taskbar palette.
	/// </summary>
	public class MediaPlayerPalette : PlayerPalette
	{
		/// <summary>
		/// Static keys shared by every instance; they only need distinct identity.
		/// </summary>
		private static readonly object AngleEvent = new object();
		private static readonly object AudioModeEvent = new object();
		private static readonly object LanguageEvent = new object();
		private static readonly object MainMenuEvent = new object();
		private static readonly object TitleMenuEvent = new object();

		private GalrozaButton angleButton;
		private GalrozaButton audioModeButton;
		private GalrozaButton languageButton;
		private GalrozaButton mainMenuButton;
		private GalrozaButton titleMenuButton;

		public MediaPlayerPalette() : base(new BridgeMediaPlayerPalette())
		{
			angleButton = new GalrozaButton();
			audioModeButton = new GalrozaButton();
			languageButton = new GalrozaButton();
			mainMenuButton = new GalrozaButton();
			titleMenuButton = new GalrozaButton();
			// x runs from 528 to 688 in steps of 40 at y 8: 32-wide buttons with 8 pixels between
			// them, after the current item button ending at 512 and before the language mode
			// button at 848.
			AddButton(titleMenuButton, "titleMenuButton", 528, TitleMenuEvent);
			AddButton(mainMenuButton, "mainMenuButton", 568, MainMenuEvent);
			AddButton(languageButton, "languageButton", 608, LanguageEvent);
			AddButton(audioModeButton, "audioModeButton", 648, AudioModeEvent);
			AddButton(angleButton, "angleButton", 688, AngleEvent);
			this.Name = "MediaPlayerPalette";
		}

		#region Events

		public event EventHandler Angle
		{
			add { AddEventHandler(AngleEvent, angleButton, value); }
			remove { RemoveEventHandler(AngleEvent, angleButton, value); }
		}

		public event EventHandler AudioMode
		{
			add { AddEventHandler(AudioModeEvent, audioModeButton, value); }
			remove { RemoveEventHandler(AudioModeEvent, audioModeButton, value); }
		}

		public event EventHandler Language
		{
			add { AddEventHandler(LanguageEvent, languageButton, value); }
			remove { RemoveEventHandler(LanguageEvent, languageButton, value); }
		}

		public event EventHandler MainMenu
		{
			add { AddEventHandler(MainMenuEvent, mainMenuButton, value); }
			remove { RemoveEventHandler(MainMenuEvent, mainMenuButton, value); }
		}

		public event EventHandler TitleMenu
		{
			add { AddEventHandler(TitleMenuEvent, titleMenuButton, value); }
			remove { RemoveEventHandler(TitleMenuEvent, titleMenuButton, value); }
		}

		#endregion Events

		#region Properties

		public bool EnabledAngleButton
		{
			set { angleButton.Enabled = value; }
		}

		public bool EnabledAudioModeButton
		{
			set { audioModeButton.Enabled = value; }
		}

		public bool EnabledLanguageButton
		{
			set { languageButton.Enabled = value; }
		}

		public bool EnabledMainMenuButton
		{
			set { mainMenuButton.Enabled = value; }
		}

		public bool EnabledTitleMenuButton
		{
			set { titleMenuButton.Enabled = value; }
		}

		public bool EnabledCurrentItemButton
		{
			set { currentItemButton.Enabled = value; }
		}

		public bool EnabledTimeshiftModeControl
		{
			set { timeshiftControl.Enabled = value; }
		}

		/// <summary>
		/// These timeshift setters write straight to the control; UpdateTimeshiftControl in the
		/// base class sets every value in one call.
		/// </summary>
		public DateTime TimeshiftStartTime
		{
			set { timeshiftControl.StartTime = value; }
		}

		public TimeSpan TimeshiftMaxDuration
		{
			set { timeshiftControl.MaxDuration = value; }
		}

		public TimeSpan TimeshiftCurrentDuration
		{
			set { timeshiftControl.CurrentDuration = value; }
		}

		#endregion Properties

		private void AddButton(GalrozaButton aButton, string aName, int x, object anEvent)
		{
			// In the drawer, between the current item and the language mode button; the skin
			// names the controls by Name.
			aButton.Name = aName;
			aButton.Location = new System.Drawing.Point(x, 8);
			aButton.Size = new System.Drawing.Size(32, 32);
			aButton.Enabled = false;
			aButton.TabStop = false;
			// The anonymous method captures anEvent, so each button raises its own key with itself
			// as sender.
			aButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(anEvent, sender, e); };
			mainPanel.Controls.Add(aButton);
		}
	}
}
