/*
 * Builds the ten-foot context menu and turns clicks in its Go To submenus into mapped-action
 * events. AssembleContextMenu lays out the top-level items. Each Assemble*Menu helper builds one
 * mode submenu, stores it in a field and wires all of its children to one click handler for that
 * mode. A click handler passes its event key and action array to InvokeEvent, which picks the
 * action string by the clicked item's Index, so each array must follow its submenu's item order,
 * separators included. The event accessors register subscribers against those stored fields, so a
 * subscription made before assembly passes a null item.
 */
using System;
using System.Windows.Forms;
// using BraviVia.PMC.Settings; (no such namespace)
using LORRETOR.UI.Forms;

namespace BraviVia.PMC.UI.Forms
{
	/// <summary>
	/// This class can display an Popup Menu in the 10FT mode
	/// </summary>
	public class ContextMenu10ft : BaseContextMenu
	{		
		#region Constructor
				
		/// <summary>
		/// Has no body, so every menu field stays null until AssembleContextMenu runs; the setters
		/// below dereference those fields without checking.
		/// </summary>
		public ContextMenu10ft()
		{
		}

		#endregion

		#region Public Events and Delegates

		/// <summary>
		/// Handlers are stored in EventsTable under the static SwitchToTvEvent key, and tvMenuItem
		/// goes along with them. With EventHandlerTable, adding first removes the same delegate, so
		/// subscribing twice still fires once, and then it enables the TV item and all of its
		/// children.
		/// </summary>
		public event MappedActionEventHandler SwitchToTv
		{
			add
			{
				EventsTable.AddEventHandler(SwitchToTvEvent, tvMenuItem, value);
			}
			remove
			{
				// With EventHandlerTable, removing the last handler for this key disables
				// tvMenuItem while its children stay enabled, so the whole TV submenu is greyed
				// out through its parent.
				EventsTable.RemoveEventHandler(SwitchToTvEvent, tvMenuItem, value);
			}
		}

		/// <summary>
		/// Each mode has its own key object, so a handler for one mode never receives another
		/// mode's clicks.
		/// </summary>
		public event MappedActionEventHandler SwitchToRadio
		{
			add
			{
				EventsTable.AddEventHandler(SwitchToRadioEvent, radioMenuItem, value);
			}
			remove
			{
				EventsTable.RemoveEventHandler(SwitchToRadioEvent, radioMenuItem, value);
			}
		}

		public event MappedActionEventHandler SwitchToMusic
		{
			add
			{
				EventsTable.AddEventHandler(SwitchToMusicEvent, musicMenuItem, value);
			}
			remove
			{
				EventsTable.RemoveEventHandler(SwitchToMusicEvent, musicMenuItem, value);
			}
		}

		public event MappedActionEventHandler SwitchToMovie
		{
			add
			{
				EventsTable.AddEventHandler(SwitchToMovieEvent, movieMenuItem, value);
			}
			remove
			{
				EventsTable.RemoveEventHandler(SwitchToMovieEvent, movieMenuItem, value);
			}
		}

		public event MappedActionEventHandler SwitchToPhoto
		{
			add
			{
				EventsTable.AddEventHandler(SwitchToPhotoEvent, photoMenuItem, value);
			}
			remove
			{
				EventsTable.RemoveEventHandler(SwitchToPhotoEvent, photoMenuItem, value);
			}
		}

		public event MappedActionEventHandler SwitchToSettings
		{
			add
			{
				EventsTable.AddEventHandler(SwitchToSettingsEvent, settingsMenuItem, value);
			}
			remove
			{
				EventsTable.RemoveEventHandler(SwitchToSettingsEvent, settingsMenuItem, value);
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Only sets the item's state; a later SwitchToTv subscription also sets Enabled, so
		/// whichever of the two runs last decides.
		/// </summary>
		public bool EnableTvMenu
		{
			set
			{
				tvMenuItem.Enabled = value;
			}
		}

		public bool EnableRadioMenu
		{
			set
			{
				radioMenuItem.Enabled = value;
			}
		}

        /// <summary>
        /// Hiding only sets Visible; the item stays in the collection, so the Index of Record and
        /// Recorded, and therefore their action lookup, does not shift.
        /// </summary>
        public override bool ShowTeletext
        {
            set 
            {
                tvTeletextMenuItem.Visible = value;
            }
        }

		#endregion

		#region Protected Methods

		/// <summary>
		/// The Go To submenu is built first because its helpers assign the mode fields that the
		/// events, EnableTvMenu, EnableRadioMenu and ShowTeletext rely on.
		/// </summary>
		protected override void AssembleContextMenu()
		{
			this.MenuItems.Add(AssembleGotoMenu());
			this.MenuItems.Add(AssembleSeparatorMenu());			
			this.MenuItems.Add(UpdatePipMenu());
			this.MenuItems.Add(AssembleSeparatorMenu());
			this.MenuItems.Add(AssembleTogglePlayMenu());
			this.MenuItems.Add(AssembleToggleMuteMenu());			
			this.MenuItems.Add(AssembleMoreActionsMenu());
			this.MenuItems.Add(AssembleSeparatorMenu());
			this.MenuItems.Add(AssembleOptionsMenu());							
			this.MenuItems.Add(AssembleWindowMenu());
			this.MenuItems.Add(AssembleSeparatorMenu());
			this.MenuItems.Add(AssembleExitMenu());
		}

		/// <summary>
		/// The Go To parent has no click handler; it only groups the six mode submenus in this
		/// order.
		/// </summary>
		private MenuItem AssembleGotoMenu()
		{
			MenuItem menuItem = CreateMenuItem("CONTEXT_MENU_GOTO");
			menuItem.MenuItems.Add(AssembleTvMenu());
			menuItem.MenuItems.Add(AssembleRadioMenu());
			menuItem.MenuItems.Add(AssembleMusicMenu());
			menuItem.MenuItems.Add(AssembleMoviesMenu());
			menuItem.MenuItems.Add(AssemblePhotoMenu());			
			menuItem.MenuItems.Add(AssembleSettingsMenu());
			return menuItem;
		}

		private MenuItem AssembleTvMenu()
		{
			// Stored in a field so the SwitchToTv accessors and EnableTvMenu act on this same
			// parent item.
			tvMenuItem = CreateMenuItem("CONTEXT_MENU_MODE_SWITCH_TV");			
			tvMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_HOME", new EventHandler(OnTvMenuItemClick)));
			// This separator sits at Index 1, matching the empty string in CM_ACTION_TV so that
			// Channels lands on index 2 and the items after it stay aligned.
			tvMenuItem.MenuItems.Add(AssembleSeparatorMenu());	
			tvMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_TV_CHANNELS", new EventHandler(OnTvMenuItemClick)));
			tvMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_TV_GUIDE", new EventHandler(OnTvMenuItemClick)));
			// Kept in its own field for ShowTeletext; at Index 4 it maps to ACTION_KEY_TELETEXT.
			tvTeletextMenuItem = CreateMenuItem("CONTEXT_MENU_TV_TELETEXT", new EventHandler(OnTvMenuItemClick));
			tvMenuItem.MenuItems.Add(tvTeletextMenuItem);
			tvMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_TV_RECORD", new EventHandler(OnTvMenuItemClick)));
			tvMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_TV_RECORDED", new EventHandler(OnTvMenuItemClick)));
			return tvMenuItem;
		}

		private MenuItem AssembleRadioMenu()
		{
			radioMenuItem = CreateMenuItem("CONTEXT_MENU_MODE_SWITCH_RADIO");			
			radioMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_HOME", new EventHandler(OnRadioMenuItemClick)));
			// Index 1 here likewise matches the empty-string slot in CM_ACTION_RADIO, so Stations
			// at Index 2 maps to ACTION_GOTO_RADIOCHANNELS.
			radioMenuItem.MenuItems.Add(AssembleSeparatorMenu());	
			radioMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_RADIO_STATIONS", new EventHandler(OnRadioMenuItemClick)));
			return radioMenuItem;
		}

		private MenuItem AssembleMusicMenu()
		{
			// Music has no separator, so its eight children map one to one onto CM_ACTION_MUSIC,
			// with New at 0 and CD/DVD at 7.
			musicMenuItem = CreateMenuItem("CONTEXT_MENU_MUSIC");	
			musicMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_MUSIC_NEW", new EventHandler(OnMusicMenuItemClick)));
			musicMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_GENRE", new EventHandler(OnMusicMenuItemClick)));
			musicMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_MUSIC_ARTIST", new EventHandler(OnMusicMenuItemClick)));
			musicMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_MUSIC_ALBUM", new EventHandler(OnMusicMenuItemClick)));
			musicMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_MUSIC_SONG", new EventHandler(OnMusicMenuItemClick)));
			musicMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_PLAYLIST", new EventHandler(OnMusicMenuItemClick)));
			musicMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_BROWSE", new EventHandler(OnMusicMenuItemClick)));
			musicMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_CDDVD", new EventHandler(OnMusicMenuItemClick)));
			return musicMenuItem;
		}

		private MenuItem AssembleMoviesMenu()
		{
			// The six children must keep the order of CM_ACTION_MOVIE: New, Genre, Playlist, All,
			// Browse, CD/DVD.
			movieMenuItem = CreateMenuItem("CONTEXT_MENU_MOVIES");
            movieMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_MOVIES_NEW", new EventHandler(OnMovieMenuItemClick)));
            movieMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_GENRE", new EventHandler(OnMovieMenuItemClick)));
			movieMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_PLAYLIST", new EventHandler(OnMovieMenuItemClick)));
			movieMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_MOVIES_ALL", new EventHandler(OnMovieMenuItemClick)));
            movieMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_BROWSE", new EventHandler(OnMovieMenuItemClick)));
			movieMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_CDDVD", new EventHandler(OnMovieMenuItemClick)));
			return movieMenuItem;
		}

		private MenuItem AssemblePhotoMenu()
		{
			// The seven children must keep the order of CM_ACTION_PHOTO: New, Slideshow, Albums,
			// By Date, By Name, Browse, CD/DVD.
			photoMenuItem = CreateMenuItem("CONTEXT_MENU_PHOTO");
            photoMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_PHOTO_NEW", new EventHandler(OnPhotoMenuItemClick)));
            photoMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_PHOTO_SLIDESHOW", new EventHandler(OnPhotoMenuItemClick)));
            photoMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_PHOTO_ALBUMS", new EventHandler(OnPhotoMenuItemClick)));
            photoMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_PHOTO_BYDATE", new EventHandler(OnPhotoMenuItemClick)));
            photoMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_PHOTO_BYNAME", new EventHandler(OnPhotoMenuItemClick)));
            photoMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_BROWSE", new EventHandler(OnPhotoMenuItemClick)));
			photoMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_CDDVD", new EventHandler(OnPhotoMenuItemClick)));
			return photoMenuItem;
		}
		
		private MenuItem AssembleSettingsMenu()
		{
			// The order General, TV, Movie, Capture, Music, Photos must match CM_ACTION_SETTINGS
			// entry for entry.
			settingsMenuItem = CreateMenuItem("CONTEXT_MENU_SETTINGS");
			settingsMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_SETTINGS_GENERAL", new EventHandler(OnSettingsMenuItemClick)));
			settingsMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_SETTINGS_TV", new EventHandler(OnSettingsMenuItemClick)));
            settingsMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_SETTINGS_MOVIE", new EventHandler(OnSettingsMenuItemClick)));
            settingsMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_SETTINGS_CAPTURE", new EventHandler(OnSettingsMenuItemClick)));
            settingsMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_SETTINGS_MUSIC", new EventHandler(OnSettingsMenuItemClick)));
            settingsMenuItem.MenuItems.Add(CreateMenuItem("CONTEXT_MENU_SETTINGS_PHOTOS", new EventHandler(OnSettingsMenuItemClick)));
			return settingsMenuItem;
		}

		/// <summary>
		/// A private method used to throw an event after the ContextMenu Item is clicked.
		/// </summary>
		/// <param name="keyEvent">The object that identifies the invoked event</param>
		/// <param name="sender">The object that reised the event</param>
		/// <param name="actions">An array of actions that represent sub-menus</param>
		private void InvokeEvent(Object keyEvent, Object sender, string[] actions)
		{
			// Index is the item's position among its parent's MenuItems. For example, clicking TV
			// Guide gives Index 3, so CM_ACTION_TV[3] is ACTION_KEY_EPG. A sender that is not a
			// MenuItem makes the cast null and throws, and an Index past the end of the array
			// throws IndexOutOfRangeException.
			string actionString = actions[(sender as MenuItem).Index];
			MappedActionEventArgs aEvent = new MappedActionEventArgs(actionString);
			// The subscriber gets the menu item as sender and the chosen action string in the
			// args. With EventHandlerTable, no subscribers means nothing happens, and an exception
			// from a handler is logged and rethrown.
			EventsTable.Invoke(keyEvent, sender, aEvent);
		}

		/// <summary>
		/// Each handler only pairs its mode's event key with that mode's action array; the shared
		/// lookup is in InvokeEvent.
		/// </summary>
		private void OnTvMenuItemClick(Object sender, EventArgs e)
		{
			InvokeEvent(SwitchToTvEvent, sender, this.CM_ACTION_TV);
		}

		private void OnRadioMenuItemClick(Object sender, EventArgs e)
		{
			InvokeEvent(SwitchToRadioEvent, sender, this.CM_ACTION_RADIO);
		}

		private void OnMusicMenuItemClick(Object sender, EventArgs e)
		{
			InvokeEvent(SwitchToMusicEvent, sender, this.CM_ACTION_MUSIC);
		}

		private void OnMovieMenuItemClick(Object sender, EventArgs e)
		{
			InvokeEvent(SwitchToMovieEvent, sender, this.CM_ACTION_MOVIE);
		}

		private void OnPhotoMenuItemClick(Object sender, EventArgs e)
		{
			InvokeEvent(SwitchToPhotoEvent, sender, this.CM_ACTION_PHOTO);
		}

		private void OnSettingsMenuItemClick(Object sender, EventArgs e)
		{
			InvokeEvent(SwitchToSettingsEvent, sender, this.CM_ACTION_SETTINGS);
		}

		#endregion

		#region Protected Properties

		/// <summary>
		/// These fields are null until AssembleContextMenu runs and are replaced each time it runs.
		/// </summary>
		private MenuItem tvMenuItem;
        private MenuItem tvTeletextMenuItem;
		private MenuItem radioMenuItem;
		private MenuItem musicMenuItem;
		private MenuItem movieMenuItem;
		private MenuItem photoMenuItem;
		private MenuItem settingsMenuItem;

		#endregion

		#region Private Constants
		
		/// <summary>
		/// Instance field initializers run before the base constructor, so these arrays exist even
		/// if AssembleContextMenu is called during base construction. The "" entry fills the
		/// separator's slot and is never dispatched.
		/// </summary>
		private readonly string[] CM_ACTION_TV = new string[]
		                                         	{
                                                        MappedAction.ACTION_GOTO_TV,
                                                        "",
														MappedAction.ACTION_GOTO_TVCHANNELS,
														MappedAction.ACTION_KEY_EPG,
														MappedAction.ACTION_KEY_TELETEXT,
														MappedAction.ACTION_GOTO_TVRECORD,
														MappedAction.ACTION_GOTO_TVRECORDEDSHOWS
		                                         	};

		private readonly string[] CM_ACTION_RADIO = new string[]
		                                         	{
                                                        MappedAction.ACTION_GOTO_RADIO,
                                                        "",
														MappedAction.ACTION_GOTO_RADIOCHANNELS,
														MappedAction.ACTION_GOTO_RADIORECORD
		                                         	};

		/// <summary>
		/// There is no placeholder here because the Music, Movies, Photo and Settings submenus
		/// contain no separators.
		/// </summary>
		private readonly string[] CM_ACTION_MUSIC = new string[]
		                                         	{
														MappedAction.ACTION_GOTO_MUSICNEW,
														MappedAction.ACTION_GOTO_MUSICGENRE,
														MappedAction.ACTION_GOTO_MUSICARTIST,
														MappedAction.ACTION_GOTO_MUSICALBUM,
														MappedAction.ACTION_GOTO_MUSICSONG,
														MappedAction.ACTION_GOTO_MUSICPLAYLIST,
														MappedAction.ACTION_GOTO_MUSICBROWSE,
														MappedAction.ACTION_GOTO_MUSICCDDVD
		                                         	};

		private readonly string[] CM_ACTION_MOVIE = new string[]
		                                         	{
														MappedAction.ACTION_GOTO_MOVIESNEW,
                                                        MappedAction.ACTION_GOTO_MOVIESGENRE,
                                                        MappedAction.ACTION_GOTO_MOVIESPLAYLIST,
                                                        MappedAction.ACTION_GOTO_MOVIESALL,
                                                        MappedAction.ACTION_GOTO_MOVIESBROWSE,
                                                        MappedAction.ACTION_GOTO_MOVIESCDDVD
		                                         	};

		private readonly string[] CM_ACTION_PHOTO = new string[]
		                                         	{
														MappedAction.ACTION_GOTO_PHOTONEW,
														MappedAction.ACTION_GOTO_PHOTOSLIDES,
														MappedAction.ACTION_GOTO_PHOTOALBUM,
														MappedAction.ACTION_GOTO_PHOTOBYDATE,
														MappedAction.ACTION_GOTO_PHOTOBYNAME,
														MappedAction.ACTION_GOTO_PHOTOBROWSE, 
                                                        MappedAction.ACTION_GOTO_PHOTOCDDVD
		                                         	};

		private readonly string[] CM_ACTION_SETTINGS = new string[]
		                                         	{
														MappedAction.ACTION_SETTINGS_GENERAL,
														MappedAction.ACTION_SETTINGS_TV,
														MappedAction.ACTION_SETTINGS_MOVIE,
														MappedAction.ACTION_SETTINGS_CAPTURE,
                                                        MappedAction.ACTION_SETTINGS_MUSIC,
                                                        MappedAction.ACTION_SETTINGS_PHOTO
		                                         	};

		#endregion

		#region Private Events and Delegates

		/// <summary>
		/// Plain objects serve as keys and are matched by reference. Being static, one key per mode
		/// is shared by every instance.
		/// </summary>
		private static readonly Object SwitchToTvEvent = new Object();
		private static readonly Object SwitchToRadioEvent = new Object();
		private static readonly Object SwitchToMusicEvent = new Object();
		private static readonly Object SwitchToMovieEvent = new Object();
		private static readonly Object SwitchToPhotoEvent = new Object();
		private static readonly Object SwitchToSettingsEvent = new Object();

		#endregion

	}
}
