/*
 * Builds and owns a single Windows Forms context menu for the player window and turns item clicks
 * into events that other code subscribes to. Most action items start disabled or hidden, and the
 * add and remove accessors of the matching event enable or show them, so the menu reflects which
 * actions currently have a listener. While the menu is populated, item positions are recorded in
 * index fields, and the Set...State methods and event accessors use those indexes to reach items
 * later. Each time the menu pops up, it re-syncs radio and check marks from the main form and
 * settings. RePopulateContextMenu rebuilds every item and then restores enabled and visible states
 * from the current subscribers.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using BraviVia.QUASL;
using LORRETOR.Controller.Base;
using BraviVia.Translation;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.UI.Forms
{
	public class DefaultContextMenuManager
	{
		#region Constants
		// context menu item identifiers
		private const string TUNER = "CONTEXT_MENU_MODE_SWITCH_TUNER";
		private const string TV = "CONTEXT_MENU_MODE_SWITCH_TV";
		private const string RADIO = "CONTEXT_MENU_MODE_SWITCH_RADIO";
		private const string TELETEXT = "CONTEXT_MENU_MODE_SWITCH_TELETEXT";		
		private const string EPG = "CONTEXT_MENU_MODE_SWITCH_EPG";
		private const string LIST = "CONTEXT_MENU_LIST";		
		private const string CHANNEL_LIST = "CONTEXT_MENU_CHANNEL_LIST";		
		private const string BOOKMARKS = "CONTEXT_MENU_BOOKMARKS";
		private const string PLAYLIST = "CONTEXT_MENU_PLAYLIST";
		private const string PLAYPAUSE = "CONTEXT_MENU_PLAY_PAUSE";
		private const string MUTE = "CONTEXT_MENU_MUTE";
		private const string MORE = "CONTEXT_MENU_MORE";
		private const string PREVIOUS = "CONTEXT_MENU_PREVIOUS";
		private const string STOP = "CONTEXT_MENU_STOP";
		private const string NEXT = "CONTEXT_MENU_NEXT";
		private const string REWIND = "CONTEXT_MENU_REWIND";
		private const string FASTFORWARD = "CONTEXT_MENU_FASTFORWARD";
		private const string SNAPSHOT = "CONTEXT_MENU_SNAPSHOT";
		private const string RECORD = "CONTEXT_MENU_RECORD";
		private const string LANGUAGE = "CONTEXT_MENU_LANGUAGE";
		private const string OPTIONS = "CONTEXT_MENU_OPTIONS";
		private const string ALLWAYS_ON_TOP = "CONTEXT_MENU_ALLWAYS_ON_TOP";
		private const string SHOW_WINDOW_FRAME = "CONTEXT_MENU_VIEW_MODE_FRAMELESS";
		private const string ASPECT_RATIO = "CONTEXT_MENU_VIEW_MODE_ASPECT_RATIO";
		private const string WINDOW_SIZE = "CONTEXT_MENU_VIEW_MODE_SIZE";
		/// <summary>
		/// Size labels are shown untranslated and parsed by StringAsSize, so each must keep the
		/// form width x height, then a space, then a label; "704x576 (PAL)" yields 704 by 576.
		/// </summary>
		private const string SIZE_PAL_SMALL = "325x288 (PAL)";
		private const string SIZE_PAL_MEDIUM = "704x576 (PAL)";
		private const string SIZE_PAL_LARGE = "768x576 (PAL)";
		private const string SIZE_NTSC_SMALL = "320x240 (NTSC)";
		private const string SIZE_NTSC_LARGE = "640x480 (NTSC)";

		private const string REPEAT = "CONTEXT_MENU_REPEAT";
		private const string SHUFFLE = "CONTEXT_MENU_SHUFFLE";
		/// <summary>
		/// Indexed by the clicked tuner subitem's Index, so its order must match BuildTunerMenu: TV
		/// is item 0 and gives ACTION_TV_2FT, Radio is item 1 and gives ACTION_RADIO_2FT.
		/// </summary>
		private readonly string[] CM_MODE_SWITCH_ACTION = new string[] {MappedAction.ACTION_TV_2FT, MappedAction.ACTION_RADIO_2FT};

		private const string SETTINGS = "CONTEXT_MENU_SETTINGS";
		private const string SETTINGS_GENERAL = "CONTEXT_MENU_SETTINGS_GENERAL";
		private const string SETTINGS_TV = "CONTEXT_MENU_SETTINGS_TV";
		private const string SETTINGS_MOVIE = "CONTEXT_MENU_SETTINGS_MOVIE";
		private const string SETTINGS_CAPTURE = "CONTEXT_MENU_SETTINGS_CAPTURE";
		private const string SETTINGS_MUSIC = "CONTEXT_MENU_SETTINGS_MUSIC";
		private const string SETTINGS_PHOTO = "CONTEXT_MENU_SETTINGS_PHOTOS";
		/// <summary>
		/// Indexed by the clicked settings subitem's Index; its six entries line up with the six
		/// items BuildSettinsMenu adds, General at 0 through Photo at 5.
		/// </summary>
		private readonly string[] CM_SETTINGS_ACTION = new string[] {MappedAction.ACTION_SETTINGS_GENERAL, MappedAction.ACTION_SETTINGS_TV, MappedAction.ACTION_SETTINGS_MOVIE, MappedAction.ACTION_SETTINGS_CAPTURE, MappedAction.ACTION_SETTINGS_MUSIC, MappedAction.ACTION_SETTINGS_PHOTO};

		private const string EXIT = "CONTEXT_MENU_EXIT";

		#endregion

		#region attributes
		/// <summary>
		/// Created lazily by GetInstance; the constructor builds the whole menu at that moment.
		/// </summary>
		static DefaultContextMenuManager theInstance;

		/// <summary>
		/// The one menu object handed to every caller of GetDefaultMenu; RePopulateContextMenu
		/// clears and refills it rather than replacing it, so the Popup hook added in the
		/// constructor stays attached.
		/// </summary>
		private WinContextMenu contextMenu = null;

		/// <summary>
		/// Handlers for events whose accessors only store the delegate without touching any item
		/// state.
		/// </summary>
		private StringHandler modeSwitchSubitemSelected;

		private EventHandler alwaysOnTopSelected;

		private BoolHandler framelessSelected;

		private DoubleIntHandler sizeSelected;

		private DoubleHandler aspectRatioSelected;

		private StringHandler settingsSelected;

		private EmptyHandler exitSelected;

		#endregion

		#region Events
		/// <summary>
		/// Receives an action string from CM_MODE_SWITCH_ACTION; the TV and Radio items stay
		/// enabled even with no subscriber, and clicks then do nothing.
		/// </summary>
		public event StringHandler ModeSwitchSubitemSelected
		{
			add { this.modeSwitchSubitemSelected += value; }
			remove { this.modeSwitchSubitemSelected -= value; }
		}
		/// <summary>
		/// Unlike the other events, teletext drives visibility: SetVisible shows and enables the
		/// item while any handler remains and hides and disables it otherwise.
		/// </summary>
		private event EventHandler teletextSelected;

		public event EventHandler TeletextSelected
		{
			add 
			{ 
				this.teletextSelected += value;
				SetVisible(tunerMenuItem, teletextIndex, (teletextSelected != null));
			}
			remove 
			{ 
				this.teletextSelected -= value;
				SetVisible(tunerMenuItem, teletextIndex, (teletextSelected != null));
			}
		}

		private event EventHandler epgSelected;
		/// <summary>
		/// The EPG item is enabled only while at least one handler remains; because the state is
		/// recomputed from the delegate after each add or remove, removing a handler that was never
		/// added leaves it consistent.
		/// </summary>
		public event EventHandler EPGSelected
		{
			add 
			{
				this.epgSelected += value;
				SetEnabled(tunerMenuItem, epgIndex, (epgSelected != null));
			}
			remove 
			{
				this.epgSelected -= value;
				SetEnabled(tunerMenuItem, epgIndex, (epgSelected != null));
			}
		}

		private event EventHandler playSelected;

		/// <summary>
		/// The pattern shared by the events below: add always enables the item, remove enables it
		/// only if handlers remain after the removal. Each index is a position within contextMenu,
		/// moreActionsMenuItem or optionsMenuItem, as recorded by PopulateMenuItems.
		/// </summary>
		public event EventHandler TogglePlay
		{
			add 
			{
				this.playSelected += value;
				SetEnabled(contextMenu, togglePlayIndex, true);
			}
			remove 
			{
				this.playSelected -= value;
				SetEnabled(contextMenu, togglePlayIndex, (playSelected != null));
			}
		}

		private event EventHandler muteSelected;

		public event EventHandler ToggleMute
		{
			add 
			{
				this.muteSelected += value;
				SetEnabled(contextMenu, toggleMuteIndex, true);
			}
			remove 
			{
				this.muteSelected -= value;
				SetEnabled(contextMenu, toggleMuteIndex, (muteSelected != null));
			}
		}

		private event EventHandler previousSelected;
		public event EventHandler Previous
		{
			add
			{
				previousSelected += value;
				SetEnabled(moreActionsMenuItem, previousIndex, true);
			}
			remove
			{
				previousSelected -= value;
				SetEnabled(moreActionsMenuItem, previousIndex, (previousSelected != null));
			}
		}

		private event EventHandler stopSelected;

		public event EventHandler Stop
		{
			add 
			{
				this.stopSelected += value;
				SetEnabled(moreActionsMenuItem, stopIndex, true);
			}
			remove 
			{
				this.stopSelected -= value;
				SetEnabled(moreActionsMenuItem, stopIndex, (stopSelected != null));				
			}
		}

		private event EventHandler nextSelected;

		public event EventHandler Next
		{
			add { this.nextSelected += value; SetEnabled(moreActionsMenuItem, nextIndex, true);}
			remove { this.nextSelected -= value; SetEnabled(moreActionsMenuItem, nextIndex, (nextSelected != null));}
		}

		private event EventHandler fastBackwardSelected;

		public event EventHandler FastBackward
		{
			add { this.fastBackwardSelected += value; SetEnabled(moreActionsMenuItem, fastBackwardIndex, true);}
			remove { this.fastBackwardSelected -= value; SetEnabled(moreActionsMenuItem, fastBackwardIndex, (fastBackwardSelected != null));}
		}

		private event EventHandler fastForwardSelected;

		public event EventHandler FastForward
		{
			add { this.fastForwardSelected += value; SetEnabled(moreActionsMenuItem, fastForwardIndex, true);}
			remove { this.fastForwardSelected -= value; SetEnabled(moreActionsMenuItem, fastForwardIndex, (fastForwardSelected != null));}
		}

		private event EventHandler snapshotSelected;

		public event EventHandler Snapshot
		{
			add { this.snapshotSelected += value; SetEnabled(moreActionsMenuItem, snapshotIndex, true);}
			remove { this.snapshotSelected -= value; SetEnabled(moreActionsMenuItem, snapshotIndex, (snapshotSelected != null));}
		}

		private event EventHandler recordSelected;

		public event EventHandler StartRecording
		{
			add { this.recordSelected += value; SetEnabled(moreActionsMenuItem, startRecordingIndex, true);}
			remove { this.recordSelected -= value; SetEnabled(moreActionsMenuItem, startRecordingIndex, (recordSelected != null));}
		}

		private event EventHandler showPlaylist;

		/// <summary>
		/// Playlist and channel list share one item at showListIndex; whichever was added last sets
		/// its text, so the label shows which list a click is meant to open.
		/// </summary>
		public event EventHandler ShowPlaylist
		{
			add 
			{
				this.showPlaylist += value;
				SetEnabled(contextMenu, showListIndex, true);
				SetText(contextMenu, showListIndex, LanguageManager.GetInstance().GetString(PLAYLIST));
			}
			remove 
			{
				// The text comparison keeps this remove from disabling the item while it is
				// labelled for the other list; for example, removing the playlist handler after
				// ShowChannelList set the channel list text leaves the item enabled.
				this.showPlaylist -= value;
				// if setting to nothing change enabled state but only if last menu item says playlist
				if(showPlaylist == null && GetText(contextMenu, showListIndex).Equals(LanguageManager.GetInstance().GetString(PLAYLIST)))
				{
					SetEnabled(contextMenu, showListIndex, false);
					// if channel list is not hooked up either, fall back to the generic list text
					// this will not work correctly if the caller hooked up to both events
					if(showChannelList == null)
						SetText(contextMenu, showListIndex, LanguageManager.GetInstance().GetString(LIST));
				}
			}
		}

		private event EventHandler showChannelList;

		/// <summary>
		/// Mirror of ShowPlaylist for the same shared item, with the channel list string as its
		/// label.
		/// </summary>
		public event EventHandler ShowChannelList
		{
			add 
			{
				this.showChannelList += value;
				SetEnabled(contextMenu, showListIndex, true);
				SetText(contextMenu, showListIndex, LanguageManager.GetInstance().GetString(CHANNEL_LIST));
			}
			remove 
			{
				this.showChannelList -= value;
				// if setting to nothing change enabled state but only if last menu item says channel list
				if(showChannelList == null && GetText(contextMenu, showListIndex).Equals(LanguageManager.GetInstance().GetString(CHANNEL_LIST)))
				{
					SetEnabled(contextMenu, showListIndex, false);
					// if playlist is not hooked up either, fall back to the generic list text
					// this will not work correctly if the caller hooked up to both events
					if(showPlaylist == null)
						SetText(contextMenu, showListIndex, LanguageManager.GetInstance().GetString(LIST));
				}
			}
		}

		private event EventHandler showChapters;

		private event EventHandler showBookmarks;
	
		/// <summary>
		/// Bookmarks is hidden, not just disabled, when nobody listens, because SetVisible keeps
		/// Visible and Enabled equal.
		/// </summary>
		public event EventHandler ShowBookmarks
		{
			add
			{
				this.showBookmarks += value;
				SetVisible(contextMenu, showBookmarksIndex, true);
			}

			remove
			{
				this.showBookmarks -= value;
				SetVisible(contextMenu, showBookmarksIndex, (showBookmarks != null));
			}
		}

		private event EventHandler repeatSelected;

		public event EventHandler RepeatSelected
		{
			add 
			{ 
				this.repeatSelected += value; 
				SetEnabled(optionsMenuItem, repeatIndex, true);
			}
			remove 
			{ 
				this.repeatSelected -= value;
				SetEnabled(optionsMenuItem, repeatIndex, (repeatSelected != null));
			}
		}

		private event EventHandler shuffleSelected;

		public event EventHandler ShuffleSelected
		{
			add 
			{ 
				this.shuffleSelected += value; 
				SetEnabled(optionsMenuItem, shuffleIndex, true); 
			}
			remove 
			{ 
				this.shuffleSelected -= value;
				SetEnabled(optionsMenuItem, shuffleIndex, (shuffleSelected != null)); 
			}
		}

		/// <summary>
		/// The always-on-top, frameless, size, aspect ratio, settings and exit items are enabled
		/// whether or not anyone subscribes; these accessors only store the handler.
		/// </summary>
		public event EventHandler AlwaysOnTopSelected
		{
			add
			{
				alwaysOnTopSelected += value;
			}

			remove
			{
				alwaysOnTopSelected -= value;
			}
		}

		public event BoolHandler FramelessSelected
		{
			add
			{
				framelessSelected += value;
			}
			remove
			{
				framelessSelected -= value;
			}
		}

		/// <summary>
		/// Receives the width and height parsed from the chosen size label.
		/// </summary>
		public event DoubleIntHandler SizeSelected
		{
			add
			{
				sizeSelected += value;
			}
			remove
			{
				sizeSelected -= value;
			}
		}

		/// <summary>
		/// Receives the ratio only after it has been stored in settings.
		/// </summary>
		public event DoubleHandler AspectRatioSelected
		{
			add
			{
				aspectRatioSelected += value;
			}
			remove
			{
				aspectRatioSelected -= value;
			}
		}

		private event EventHandler language;

		public event EventHandler Language
		{
			add 
			{ 
				this.language += value; 				
				SetEnabled(contextMenu, languageIndex, true); 
			}
			remove 
			{ 
				this.language -= value; 
				SetEnabled(contextMenu, languageIndex, (language != null));
			}
		}

		/// <summary>
		/// Receives an action string from CM_SETTINGS_ACTION chosen by the clicked item's position.
		/// </summary>
		public event StringHandler SettingsSelected
		{
			add
			{
				settingsSelected += value;
			}

			remove
			{
				settingsSelected -= value;
			}
		}

		public event EmptyHandler ExitSelected
		{
			add
			{
				exitSelected += value;
			}

			remove
			{
				exitSelected -= value;
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Creates the instance on the first call; that construction builds the menu, so it reads
		/// language strings, settings and the BrowseMediaHandler menu at that point.
		/// </summary>
		public static DefaultContextMenuManager GetInstance()
		{
			if (theInstance == null)
			{
				theInstance = new DefaultContextMenuManager();
			}

			return theInstance;
		}

		/// <summary>
		/// Returns the same menu object on every call; its items change when RePopulateContextMenu
		/// runs.
		/// </summary>
		public WinContextMenu GetDefaultMenu()
		{
			return contextMenu;
		}

		/// <summary>
		/// These setters override the state chosen by the event accessors until the next add,
		/// remove or rebuild recomputes it.
		/// </summary>
		public void SetStopEnabledState(bool enabled)
		{
			SetEnabled(moreActionsMenuItem, stopIndex, enabled);
		}

		public void SetFastForwardEnabledState(bool enabled)
		{
			SetEnabled(moreActionsMenuItem, fastForwardIndex, enabled);
		}

		public void SetFastReverseEnabledState(bool enabled)
		{
			SetEnabled(moreActionsMenuItem, fastBackwardIndex, enabled);
		}

		public void SetPreviousEnabledState(bool enabled)
		{
			SetEnabled(moreActionsMenuItem, previousIndex, enabled);
		}

		public void SetNextEnabledState(bool enabled)
		{
			SetEnabled(moreActionsMenuItem, nextIndex, enabled);
		}

		/// <summary>
		/// Affects the shared list item used by both ShowPlaylist and ShowChannelList.
		/// </summary>
		public void SetListEnabledState(bool enabled)
		{
			SetEnabled(contextMenu, showListIndex, enabled);
		}

		/// <summary>
		/// Only the enabled state changes here, so the item stays hidden while no bookmark handler
		/// has made it visible.
		/// </summary>
		public void SetBookmarkEnabledState(bool enabled)
		{
			SetEnabled(contextMenu, showBookmarksIndex, enabled);
		}

		/// <summary>
		/// Repeat and shuffle live in the options submenu, so SetChecked applies the mark; it skips
		/// only items placed directly on contextMenu.
		/// </summary>
		public void SetRepeatCheckedState(bool aCheckedState)
		{
			SetChecked(optionsMenuItem, repeatIndex, aCheckedState);
		}

		public void SetShuffleCheckedState(bool aCheckedState)
		{
			SetChecked(optionsMenuItem, shuffleIndex, aCheckedState);
		}

		/// <summary>
		/// A rebuild resets every item to its default state (handler items disabled, bookmarks and
		/// teletext hidden) and reassigns all index and submenu fields. The lines after
		/// PopulateMenuItems therefore restore each state from the current subscribers. Item texts
		/// are fetched again from LanguageManager.
		/// </summary>
		public void RePopulateContextMenu()
		{
			// Clearing comes first because PopulateMenuItems only appends, and the stored indexes
			// assume a freshly built menu.
			if(contextMenu.MenuItems.Count > 0)
			{
				contextMenu.MenuItems.Clear();
			}
			PopulateMenuItems();
			SetEnabled(contextMenu, togglePlayIndex, (playSelected != null));
			SetEnabled(contextMenu, toggleMuteIndex, (muteSelected != null));
			SetEnabled(contextMenu, languageIndex, (language != null));
			SetEnabled(tunerMenuItem, epgIndex, (epgSelected != null));
			SetVisible(tunerMenuItem, teletextIndex, (teletextSelected != null));
			SetVisible(contextMenu, showBookmarksIndex, (showBookmarks != null));
			SetEnabled(contextMenu, showListIndex, (showPlaylist != null || showChannelList != null));
			SetEnabled(moreActionsMenuItem, previousIndex, (previousSelected != null));
			SetEnabled(moreActionsMenuItem, stopIndex, (stopSelected != null));
			SetEnabled(moreActionsMenuItem, nextIndex, (nextSelected != null));
			SetEnabled(moreActionsMenuItem, fastBackwardIndex, (fastBackwardSelected != null));
			SetEnabled(moreActionsMenuItem, fastForwardIndex, (fastForwardSelected != null));
			SetEnabled(moreActionsMenuItem, snapshotIndex, (snapshotSelected != null));
			SetEnabled(moreActionsMenuItem, startRecordingIndex, (recordSelected != null));
			SetEnabled(optionsMenuItem, repeatIndex, (repeatSelected != null));
			SetEnabled(optionsMenuItem, shuffleIndex, (shuffleSelected != null));
		}


		#endregion

		#region Private methods

		#region Context Menu stuff
		
		// save menu item indexes for setting them active from outside
		#region attributes
		private int showListIndex;
		private int showBookmarksIndex;
		private int ontopIndex;
		private int languageIndex;
		/// <summary>
		/// Submenu parents are kept as objects so their own child indexes can be used with them;
		/// these fields are replaced on every rebuild.
		/// </summary>
		private MenuItem tunerMenuItem;
		private int teletextIndex;
		private int epgIndex;

		private MenuItem moreActionsMenuItem;
		private int togglePlayIndex;
		private int toggleMuteIndex;
		private int previousIndex;
		private int stopIndex;
		private int nextIndex;
		private int fastBackwardIndex;
		private int fastForwardIndex;
		private int snapshotIndex;
		private int startRecordingIndex;

		private MenuItem optionsMenuItem;
		private int repeatIndex;
		private int shuffleIndex;

		private MenuItem aspectRatioMenuItem;
		private MenuItem sizeMenuItem;
		/// <summary>
		/// Parallel to the aspect ratio and size submenus: entry i holds the value of item i.
		/// </summary>
		private double[] aspectRatioList;
		private Size[] sizeList;
		private int framelessIndex;

		#endregion

		/// <summary>
		/// Private, so the only instance comes from GetInstance; the Popup hook is attached once
		/// here and survives rebuilds because the same menu object is reused.
		/// </summary>
		private DefaultContextMenuManager()
		{
			contextMenu = new WinContextMenu();
			contextMenu.Popup += new EventHandler(OnPopup);
			BuildContextMenu();
		}

		#region Event Handlers

		/// <summary>
		/// Uses the clicked item's position in the tuner submenu as the lookup index into
		/// CM_MODE_SWITCH_ACTION and passes that action string on.
		/// </summary>
		private void OnModeSwitchSubitemsClick(Object sender, EventArgs e)
		{
			if (modeSwitchSubitemSelected != null)
			{
				modeSwitchSubitemSelected(CM_MODE_SWITCH_ACTION[((MenuItem)sender).Index]);
			}			
		}

		private void OnTeletextClick(Object sender, EventArgs e)
		{
			if(teletextSelected != null)
			{
				teletextSelected(sender, e);
			}
		}
		private void OnEPGClick(Object sender, EventArgs e)
		{
			if(epgSelected != null)
			{
				epgSelected(sender, e);
			}
		}

		private void OnList(Object sender, EventArgs e)
		{
			// call all list events so that either could have been invoked
			// the event handlers should check if they have a valid list to 
			// show and if no content to show, do nothing
			if(showChannelList != null)
				showChannelList(sender, e);

			if(showPlaylist != null)
				showPlaylist(sender, e);				

			if(showChapters != null)
				showChapters(sender, e);				
		}

		private void OnBookmarkList(Object sender, EventArgs e)
		{
			// call events only if somebody is still listening
			if(showBookmarks != null)
			{
				showBookmarks(sender, e);
			}
		}

		private void OnTogglePlayMenuItemClick(Object sender, EventArgs e)
		{
			if(playSelected != null)
			{
				playSelected(sender, e);
			}			
		}

		private void OnLanguageMenuItemClick(Object sender, EventArgs e)
		{
			if(language != null)
			{
				language(sender, e);
			}			
		}
		
		private void OnMuteMenuItemClick(Object sender, EventArgs e)
		{
			if(muteSelected != null)
			{
				muteSelected(sender, e);
			}			
		}

		private void OnPreviusMenuItemClick(Object sender, EventArgs e)
		{
			if(previousSelected != null)
			{
				previousSelected(sender, e);
			}
		}

		private void OnStopMenuItemClick(Object sender, EventArgs e)
		{
			if(stopSelected != null)
			{
				stopSelected(sender, e);
			}
		}

		private void OnNextMenuItemClick(Object sender, EventArgs e)
		{
			if(nextSelected != null)
			{
				nextSelected(sender, e);
			}
		}

		private void OnFastBackwardMenuItemClick(Object sender, EventArgs e)
		{
			if(fastBackwardSelected != null)
			{
				fastBackwardSelected(sender, e);
			}
		}

		private void OnFastForwardMenuItemClick(Object sender, EventArgs e)
		{
			if(fastForwardSelected != null)
			{
				fastForwardSelected(sender, e);
			}
		}

		private void OnSnapshotMenuItemClick(Object sender, EventArgs e)
		{
			if(snapshotSelected != null)
			{
				snapshotSelected(sender, e);
			}
		}

		private void OnRecordMenuItemClick(Object sender, EventArgs e)
		{
			if(recordSelected != null)
			{
				recordSelected(sender, e);
			}
		}

		/// <summary>
		/// Handlers run first, and the check mark is then read back from the main form's TopMost,
		/// so it shows the resulting window state rather than blindly toggling; with no handler,
		/// the mark just reflects the unchanged window.
		/// </summary>
		private void OnAllwaysOnTop(Object sender, EventArgs e)
		{
			if(alwaysOnTopSelected != null)
			{
				alwaysOnTopSelected(sender, e);
			}
			((MenuItem)sender).Checked = PmcForm.MainForm.TopMost;
		}

		/// <summary>
		/// Toggles the mark locally and passes the new state; for example, an unchecked item
		/// becomes checked and true is sent. OnPopup later resets the mark from IsFrameless, so the
		/// form's real state wins.
		/// </summary>
		private void OnFramelessClick(Object sender, EventArgs e)
		{
			MenuItem item = (MenuItem)sender;

			item.Checked = ! item.Checked; // toggle the checked state

			if (framelessSelected != null)
			{
				framelessSelected(item.Checked);
			}
		}

		/// <summary>
		/// The clicked item's index selects the same slot of sizeList, because BuildSizeMenu filled
		/// it in item order. A label that failed to parse yields Size.Empty, which is marked but
		/// not raised.
		/// </summary>
		private void OnSizeItemClick(Object sender, EventArgs e)
		{
			int selectedIndex = ((MenuItem)sender).Index;
			SetRadioCheck(sizeMenuItem, selectedIndex);
			Size newSize = sizeList[selectedIndex];

			if(newSize != Size.Empty && sizeSelected != null)
			{
				sizeSelected(newSize.Width, newSize.Height);
			}
		}

		/// <summary>
		/// Persists the chosen ratio under Video.Display.AspectRatio as both property and key
		/// before notifying subscribers. Any exception in the lookup, the storage or a handler is
		/// logged and swallowed, so a failure in storage means subscribers are never told. The
		/// radio mark is set on the next popup from the stored property.
		/// </summary>
		private void OnAspectRatioItemClick(Object sender, EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			try
			{
				item.RadioCheck = true;
				double newAspectRatio = aspectRatioList[item.Index];
			
				// Store the user's aspectratio
				PmcSettingsManager.GetInstance().SetPropertyAsDouble("Video.Display.AspectRatio", newAspectRatio);
				PmcSettingsManager.GetInstance().SetKeyAsDouble("Video.Display.AspectRatio", newAspectRatio);

				if(aspectRatioSelected != null)
				{
					aspectRatioSelected(newAspectRatio);
				}
			}
			catch(Exception)
			{
				PTrace.D1("Failed to set aspect ratio");
			}
		}		

		/// <summary>
		/// The clicked item's index in the settings submenu selects the action string from
		/// CM_SETTINGS_ACTION.
		/// </summary>
		private void OnSettingsMenuItemClick(Object sender, EventArgs e)
		{
			if(settingsSelected != null)
			{
				settingsSelected(CM_SETTINGS_ACTION[((MenuItem)sender).Index]);
			}
		}

		private void OnExitMenuItemClick(Object sender, EventArgs e)
		{
			if(exitSelected != null)
			{
				exitSelected();
			}
		}

		private void OnRepeatStateChanged(Object sender, EventArgs e)
		{
			if(repeatSelected != null)
			{
				repeatSelected(sender, e);
			}
		}

		private void OnShuffleStateChanged(Object sender, EventArgs e)
		{
			if(shuffleSelected != null)
			{
				shuffleSelected(sender, e);
			}
		}
		#endregion

		#region Misc Methods
		
		/// <summary>
		/// The index is a position within aMenu's own MenuItems, not within the whole menu tree.
		/// </summary>
		private void SetEnabled(Menu aMenu, int aSubmenuIndex, bool enabledState)
		{
			SetEnabled(aMenu.MenuItems[aSubmenuIndex], enabledState);
		}

		private void SetEnabled(MenuItem aMenuItem, bool enabledState)
		{
			aMenuItem.Enabled = enabledState;
		}

		/// <summary>
		/// Items placed directly on contextMenu have it as Parent, so only submenu items, such as
		/// those in optionsMenuItem, receive the mark.
		/// </summary>
		private void SetChecked(Menu aMenu, int menuItemIndex, bool checkedState)
		{
			MenuItem item = aMenu.MenuItems[menuItemIndex];
			// dont change checkbox if part of context menu
			if (item.Parent != this.contextMenu)
			{
				item.Checked = checkedState;
			}
		}

		private void SetText(Menu aMenu, int menuItemIndex, string aText)
		{
			MenuItem item = aMenu.MenuItems[menuItemIndex];
			item.Text = aText;
		}

		/// <summary>
		/// Used by the list event accessors to see which label the shared list item currently
		/// shows.
		/// </summary>
		private string GetText(Menu aMenu, int menuItemIndex)
		{
			MenuItem item = aMenu.MenuItems[menuItemIndex];
			return item.Text;
		}

		/// <summary>
		/// Sets Visible and Enabled to the same value and returns that value.
		/// </summary>
		private bool SetVisible(Menu aMenu, int menuItemIndex, bool aVisibleState)
		{		
			MenuItem item = aMenu.MenuItems[menuItemIndex];
			item.Visible = aVisibleState;
			item.Enabled = aVisibleState;
			return aVisibleState;
		}
		/// <summary>
		/// Clears every subitem, then checks the one at itemToSelect. A negative or too large index
		/// leaves the whole group unchecked, which SelectActiveSize and SelectActiveAspectRatio
		/// rely on by passing -1 when nothing matches.
		/// </summary>
		private void SetRadioCheck(MenuItem aMenuItem, int itemToSelect)
		{
			// Deselect all radio items
			foreach (MenuItem item in aMenuItem.MenuItems)
			{
				item.Checked = false;
			}

			// Check for valid index inputs, to allow deselecteding the radio group
			if (itemToSelect < 0)
			{
				return;
			}

			if (aMenuItem == null)
			{
				return;
			}

			if (aMenuItem.MenuItems == null)
			{
				return;
			}

			if (itemToSelect >= aMenuItem.MenuItems.Count)
			{
				return;
			}

			// Select subitem
			aMenuItem.MenuItems[itemToSelect].Checked = true;
		}

		/// <summary>
		/// Splits on the colon and divides; for example, "16:9" gives about 1.7778 and "4:3" gives
		/// about 1.3333. Text without exactly one colon, or with a part that does not parse,
		/// returns 0. Parsing uses the invariant culture, so decimals need a dot, and "4:0" gives
		/// infinity because double division does not throw.
		/// </summary>
		private double RatioTextAsDouble(string aRatioText)
		{
			string[] ratioText = aRatioText.Split(':');
			double result = 0d;
			if(ratioText.Length == 2)
			{
				try
				{
					result = Convert.ToDouble(ratioText[0], System.Globalization.NumberFormatInfo.InvariantInfo) / Convert.ToDouble(ratioText[1], System.Globalization.NumberFormatInfo.InvariantInfo);
				}
				catch (Exception e)
				{
					PTrace.DERR(String.Format("Invalid ratio report was selected. Exception: {0}", e));
				}
			}
			return result;
		}

		/// <summary>
		/// Takes the text before the first space and splits it on 'x'; for example, "704x576 (PAL)"
		/// gives 704 by 576. Text with no space makes Substring throw, and a missing height or a
		/// non-numeric part also throws; each case is logged and returns Size.Empty.
		/// </summary>
		private Size StringAsSize(string sizeString)
		{
			Size result = Size.Empty;
			try
			{
				string value = sizeString.Substring(0, sizeString.IndexOf(" "));

				string[] sizeText = value.Split('x');
				result.Width = Convert.ToInt32(sizeText[0]);
				result.Height = Convert.ToInt32(sizeText[1]);
			}
			catch(Exception e)
			{
				PTrace.DERR(String.Format("Invalid size was selected. Exception: {0}", e));
				result = Size.Empty;

			}
			return result;
		}

		/// <summary>
		/// Marks the first size within 3 pixels of the container in both dimensions; for example, a
		/// 706x575 container matches 704x576. With no match, -1 clears the group.
		/// </summary>
		private void SelectActiveSize()
		{
			int selectedSize = -1;
			Size currentSize = PmcForm.MainForm.GetContainer().Size;
			// find the first match within tolerance 3x3
			for(int i = 0; i < sizeList.Length; i++)
			{
				Size s = sizeList[i];
				if(Math.Abs(s.Width - currentSize.Width) <= 3 && Math.Abs(s.Height - currentSize.Height) <= 3)
				{
					selectedSize = i;
					break;
				}
			}
			SetRadioCheck(sizeMenuItem, selectedSize);
		}

		/// <summary>
		/// Compares the stored ratio with each entry to within 0.001, so a stored 1.7778 matches
		/// 16/9, which is about 1.77778. A missing property reads as 0 and then matches only an
		/// entry whose text failed to parse.
		/// </summary>
		private void SelectActiveAspectRatio()
		{
			int selectedRatio = -1;
			double aspectRatio = PmcSettingsManager.GetInstance().GetPropertyAsDouble("Video.Display.AspectRatio", 0d);			
			for(int i = 0; i < aspectRatioList.Length; i++)
			{
				double r = aspectRatioList[i];
				if(Math.Abs(r - aspectRatio) < 0.001)
				{
					selectedRatio = i;
					break;
				}
			}
			SetRadioCheck(aspectRatioMenuItem, selectedRatio);
		}

		#endregion Misc methods

		#region Menu building
		/// <summary>
		/// Returns early if items already exist, so the constructor fills the menu only once.
		/// </summary>
		private void BuildContextMenu()
		{
			if(contextMenu.MenuItems.Count > 0)
				return;
			
			PopulateMenuItems();		
		}

		/// <summary>
		/// The order of additions fixes every index field. The items merged from BrowseMediaHandler
		/// follow the tuner item, so later top-level positions depend on how many items it
		/// contributes; that is why each index is read from the added item rather than fixed.
		/// </summary>
		private void PopulateMenuItems()
		{
			LanguageManager l = LanguageManager.GetInstance();
			tunerMenuItem = AddMenuItem(contextMenu, l.GetString(TUNER), true);
			BuildTunerMenu(tunerMenuItem);
			
			// half-hack: merge in the menu items that browsermediahandler wants
			// it shoud tell us which ones to enable and which ones to disable from now on			
			contextMenu.MergeMenu(BrowseMediaHandler.GetInstance().GetMenu());

			AddSeparatorMenuItem(contextMenu);
			// Added through the handler overload without an enabled flag, so it starts disabled
			// until ShowPlaylist or ShowChannelList gets a subscriber.
			MenuItem itemShowList = AddMenuItem(contextMenu, l.GetString(LIST), new EventHandler(OnList));
			// register a hook for enabling embedded menu item
			showListIndex = itemShowList.Index;

			// go back to having a single menu item and setting its text according to what the current player is playing
			MenuItem itemBookmarkList = AddMenuItem(contextMenu, l.GetString(BOOKMARKS), new EventHandler(OnBookmarkList));
			// Starts hidden; the ShowBookmarks accessor or a rebuild shows it once a handler
			// exists.
			itemBookmarkList.Visible = false;
			showBookmarksIndex = itemBookmarkList.Index;

			AddSeparatorMenuItem(contextMenu);
			MenuItem itemTogglePlay = AddMenuItem(contextMenu, l.GetString(PLAYPAUSE), new EventHandler(OnTogglePlayMenuItemClick));
			// register a hook for enabling embedded menu item
			togglePlayIndex = itemTogglePlay.Index;

			MenuItem itemMute = AddMenuItem(contextMenu, l.GetString(MUTE), new EventHandler(OnMuteMenuItemClick));
			// register a hook for enabling embedded menu item
			toggleMuteIndex = itemMute.Index;

			moreActionsMenuItem = AddMenuItem(contextMenu, l.GetString(MORE), true);
			BuildMoreActionsMenu(moreActionsMenuItem);

			AddSeparatorMenuItem(contextMenu);
			MenuItem itemLang = AddMenuItem(contextMenu, l.GetString(LANGUAGE), new EventHandler(OnLanguageMenuItemClick));
			// register a hook for enabling embedded menu item
			languageIndex = itemLang.Index;


			optionsMenuItem = AddMenuItem(contextMenu, l.GetString(OPTIONS), true);
			BuildOptionsMenu(optionsMenuItem);

			MenuItem settingsMenuItem = AddMenuItem(contextMenu, l.GetString(SETTINGS), true);
			BuildSettinsMenu(settingsMenuItem);

			AddSeparatorMenuItem(contextMenu);
			// Unlike the other top-level action items, exit is added enabled, so it is clickable
			// even with no subscriber.
			AddMenuItem(contextMenu, l.GetString(EXIT), new EventHandler(OnExitMenuItemClick), true);
		}

		/// <summary>
		/// Positions are TV 0, Radio 1, separator 2, EPG 3 and teletext 4. TV and Radio share one
		/// click handler that tells them apart by index. EPG starts disabled and teletext hidden
		/// until their events get handlers.
		/// </summary>
		private void BuildTunerMenu(MenuItem tunerMenuItem)
		{
			LanguageManager l = LanguageManager.GetInstance();
			AddMenuItem(tunerMenuItem, l.GetString(TV), new EventHandler(OnModeSwitchSubitemsClick), true);
			AddMenuItem(tunerMenuItem, l.GetString(RADIO), new EventHandler(OnModeSwitchSubitemsClick), true);
			AddSeparatorMenuItem(tunerMenuItem);
			MenuItem epgitem = AddMenuItem(tunerMenuItem, l.GetString(EPG), new EventHandler(OnEPGClick));
			epgIndex = epgitem.Index;
			SetEnabled(tunerMenuItem, epgIndex, false);
			
			MenuItem teletextitem = AddMenuItem(tunerMenuItem, l.GetString(TELETEXT), new EventHandler(OnTeletextClick));
			teletextIndex = teletextitem.Index;
			SetVisible(tunerMenuItem, teletextIndex, false);
		}

		/// <summary>
		/// Positions are previous 0, stop 1, next 2, rewind 4, fast forward 5, snapshot 7 and
		/// record 8, with separators at 3 and 6. All of them start disabled because the handler
		/// overload defaults to disabled.
		/// </summary>
		private void BuildMoreActionsMenu(MenuItem moreActionsMenuItem)
		{
			LanguageManager l = LanguageManager.GetInstance();
			MenuItem item = AddMenuItem(moreActionsMenuItem, l.GetString(PREVIOUS), new EventHandler (OnPreviusMenuItemClick));
			previousIndex = item.Index;

			item = AddMenuItem(moreActionsMenuItem, l.GetString(STOP), new EventHandler (OnStopMenuItemClick));
			stopIndex = item.Index;

			item = AddMenuItem(moreActionsMenuItem, l.GetString(NEXT), new EventHandler (OnNextMenuItemClick));
			nextIndex = item.Index;

			AddSeparatorMenuItem(moreActionsMenuItem);
			item = AddMenuItem(moreActionsMenuItem, l.GetString(REWIND), new EventHandler(OnFastBackwardMenuItemClick));
			fastBackwardIndex = item.Index;

			item = AddMenuItem(moreActionsMenuItem, l.GetString(FASTFORWARD), new EventHandler(OnFastForwardMenuItemClick));
			fastForwardIndex = item.Index;
			
			AddSeparatorMenuItem(moreActionsMenuItem);
			item = AddMenuItem(moreActionsMenuItem, l.GetString(SNAPSHOT), new EventHandler(OnSnapshotMenuItemClick));
			snapshotIndex = item.Index;

			item = AddMenuItem(moreActionsMenuItem, l.GetString(RECORD), new EventHandler(OnRecordMenuItemClick));
			startRecordingIndex = item.Index;
		}

		/// <summary>
		/// Always-on-top and frameless are enabled from the start, and their check marks are set on
		/// each popup; repeat and shuffle start disabled until subscribed.
		/// </summary>
		private void BuildOptionsMenu(MenuItem optionsMenuItem)
		{
			LanguageManager l = LanguageManager.GetInstance();
			ontopIndex = AddMenuItem(optionsMenuItem, l.GetString(ALLWAYS_ON_TOP), new EventHandler(OnAllwaysOnTop), true).Index;
			framelessIndex = AddMenuItem(optionsMenuItem, l.GetString(SHOW_WINDOW_FRAME), new EventHandler(OnFramelessClick), true).Index;

			AddSeparatorMenuItem(optionsMenuItem);

			aspectRatioMenuItem = AddMenuItem(optionsMenuItem, l.GetString(ASPECT_RATIO), true);
			BuildAspectRatioMenu(aspectRatioMenuItem);

			sizeMenuItem = AddMenuItem(optionsMenuItem, l.GetString(WINDOW_SIZE), true);
			BuildSizeMenu(sizeMenuItem);

			AddSeparatorMenuItem(optionsMenuItem);

			// add repeat and shuffle menu items
			MenuItem item = AddMenuItem(optionsMenuItem, l.GetString(REPEAT), new EventHandler(OnRepeatStateChanged));
			item.Enabled = false;
			repeatIndex = item.Index;
			
			item = AddMenuItem(optionsMenuItem, l.GetString(SHUFFLE), new EventHandler(OnShuffleStateChanged));
			item.Enabled = false;
			shuffleIndex = item.Index;
		}

		/// <summary>
		/// Builds one radio item per comma-separated entry of Video.Display.SupportedRatios; for
		/// example, "4:3,16:9" gives two items and ratios of about 1.3333 and 1.7778. Entry i of
		/// aspectRatioList matches item i because the submenu starts empty. An empty property
		/// leaves both the submenu and the list empty. Labels are shown as written in settings.
		/// </summary>
		private void BuildAspectRatioMenu(MenuItem aspectRatioMenuItem)
		{
			aspectRatioList = new double[0];
			string supportedRatios = PmcSettingsManager.GetInstance().GetProperty("Video.Display.SupportedRatios");
			if(supportedRatios != string.Empty)
			{
				string[] ratios = supportedRatios.Split(',');
				aspectRatioList = new double[ratios.Length];
				int i = 0;
				foreach(string s in ratios)
				{
					MenuItem newItem = AddMenuItem(aspectRatioMenuItem, s, new EventHandler(OnAspectRatioItemClick), true);
					newItem.RadioCheck = true;
					aspectRatioList[i] = RatioTextAsDouble(s);
					i++;
				}
			}
		}

		/// <summary>
		/// The five labels are added in a fixed order, and sizeList is filled in that same order,
		/// so OnSizeItemClick can use an item's Index directly.
		/// </summary>
		private void BuildSizeMenu(MenuItem sizeMenuItem)
		{
			AddMenuItem(sizeMenuItem, SIZE_PAL_SMALL, new EventHandler(OnSizeItemClick), true);
			AddMenuItem(sizeMenuItem, SIZE_PAL_MEDIUM, new EventHandler(OnSizeItemClick), true);
			AddMenuItem(sizeMenuItem, SIZE_PAL_LARGE, new EventHandler(OnSizeItemClick), true);
			AddMenuItem(sizeMenuItem, SIZE_NTSC_SMALL, new EventHandler(OnSizeItemClick), true);
			AddMenuItem(sizeMenuItem, SIZE_NTSC_LARGE, new EventHandler(OnSizeItemClick), true);

			// populate list before setting radio check
			// since it allows setting all items to false
			sizeList = new Size[sizeMenuItem.MenuItems.Count];
			int index = 0;
			foreach(MenuItem i in sizeMenuItem.MenuItems)
			{
				i.RadioCheck = true;
				sizeList[index] = StringAsSize(i.Text);
				index++;
			}
		}

		/// <summary>
		/// Adds six enabled items in the same order as CM_SETTINGS_ACTION; they share one handler
		/// that maps each item by its index.
		/// </summary>
		private void BuildSettinsMenu(MenuItem settingsMenuItem)
		{
			LanguageManager l = LanguageManager.GetInstance();			
			AddMenuItem(settingsMenuItem, l.GetString(SETTINGS_GENERAL), new EventHandler(OnSettingsMenuItemClick), true);
			AddMenuItem(settingsMenuItem, l.GetString(SETTINGS_TV), new EventHandler(OnSettingsMenuItemClick), true);
			AddMenuItem(settingsMenuItem, l.GetString(SETTINGS_MOVIE), new EventHandler(OnSettingsMenuItemClick), true);		
			AddMenuItem(settingsMenuItem, l.GetString(SETTINGS_CAPTURE), new EventHandler(OnSettingsMenuItemClick), true);
			AddMenuItem(settingsMenuItem, l.GetString(SETTINGS_MUSIC), new EventHandler(OnSettingsMenuItemClick), true);
			AddMenuItem(settingsMenuItem, l.GetString(SETTINGS_PHOTO), new EventHandler(OnSettingsMenuItemClick), true);
		}

		
		// convenience methods for adding menu items
		private MenuItem AddSeparatorMenuItem(Menu aParentMenu)
		{
			// Windows Forms draws an item whose text is a single hyphen as a separator; it gets no
			// click handler.
			return AddMenuItem(aParentMenu, "-", true);
		}

		private MenuItem AddMenuItem(Menu aParentMenu, string aText, bool enabled)
		{
			return AddMenuItem(aParentMenu, aText, null, enabled);
		}
		
		/// <summary>
		/// Items given a handler through this overload start disabled; the event accessors or
		/// explicit calls enable them later.
		/// </summary>
		private MenuItem AddMenuItem(Menu aParentMenu, string aText, EventHandler anEventHandler)
		{
			return AddMenuItem(aParentMenu, aText, anEventHandler, false);
		}
		
		private MenuItem AddMenuItem(Menu aParentMenu, string aText, EventHandler anEventHandler, bool enabled)
		{
			MenuItem item ;
			if(anEventHandler == null)
			{
				item = aParentMenu.MenuItems.Add(aText);
			}
			else
			{
				item = aParentMenu.MenuItems.Add(aText, anEventHandler);
			}
			item.Enabled = enabled;
			return item;
		}

		/// <summary>
		/// Runs each time the menu opens, before it is shown, so the marks follow changes made
		/// elsewhere, such as a resized window or a changed stored ratio. BrowseMediaHandler then
		/// receives the top-level items, including those merged from its own menu.
		/// </summary>
		private void OnPopup(Object sender, EventArgs e)
		{
			// synch up the currenly available features
			// currently handling mostly setting checkboxes
			SelectActiveSize();
			SelectActiveAspectRatio();	

			// check ontop & frameless settings any time popup is shown
			SetChecked(optionsMenuItem, ontopIndex, PmcForm.MainForm.TopMost);
			SetChecked(optionsMenuItem, framelessIndex, PmcForm.MainForm.IsFrameless());
			
			// do BrowserMediaHandler stuff
			BrowseMediaHandler.GetInstance().ParsePopup(contextMenu.MenuItems);

		}

		#endregion Menu building

		#endregion

		#endregion
	}
}
