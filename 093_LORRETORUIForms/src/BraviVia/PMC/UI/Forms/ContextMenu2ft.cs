/*
 * Builds the two-foot context menu, whose mode entries are plain items that raise their own events
 * instead of index-mapped submenus. AssembleContextMenu creates the named items, adds the ten-foot
 * entry only when the license allows it, and attaches the tuner submenu. It then merges in the
 * play context menu and remembers the merged item, so that OnPopup can copy the play items'
 * enabled state onto it each time the menu opens. TV, radio and ten-foot clicks raise a
 * MappedActionEventArgs with a fixed action; the other clicks forward the original EventArgs.
 */
using System;
using System.Windows.Forms;
using BraviVia.PMC.Licensing;
// using BraviVia.PMC.Settings; (no such namespace)
using LORRETOR.UI.Forms;
using LORRETOR.Typedefs;
using BraviVia.PMC.Base;
// using BraviVia.PMC.UI; (no such namespace)
using BraviVia.PMC.UI.Forms;

namespace BraviVia.PMC.UI.Forms
{
    public class ContextMenu2ft : BaseContextMenu
	{
		public ContextMenu2ft()
		{
		}

		#region Public Properties
		#region Events
		/// <summary>
		/// goto10ftMenuItem is created even when the license keeps it out of the menu, so
		/// subscribing still works and only changes an item that is never shown.
		/// </summary>
		public event MappedActionEventHandler SwitchTo10ftMain
		{
			add
			{
				EventsTable.AddEventHandler(Goto10ftEvent, goto10ftMenuItem, value);
			}
			remove
			{
				EventsTable.RemoveEventHandler(Goto10ftEvent, goto10ftMenuItem, value);
			}
		}

		public event MappedActionEventHandler SwitchToTv
		{
			add
			{
				EventsTable.AddEventHandler(SwitchToTvEvent, tunerTvMenuItem, value);
			}
			remove
			{
				EventsTable.RemoveEventHandler(SwitchToTvEvent, tunerTvMenuItem, value);
			}
		}

		public event MappedActionEventHandler SwitchToRadio
		{
			add
			{
				EventsTable.AddEventHandler(SwitchToRadioEvent, tunerRadioMenuItem, value);
			}
			remove
			{
				EventsTable.RemoveEventHandler(SwitchToRadioEvent, tunerRadioMenuItem, value);
			}
		}

		/// <summary>
		/// Declared as EventHandler because OnGuideMenuItemClick forwards the menu's own EventArgs
		/// rather than a mapped action; the same holds for Teletext, Language, List and Bookmarks.
		/// </summary>
		public event EventHandler SwitchToGuide
		{
			add
			{
				EventsTable.AddEventHandler(SwitchToGuideEvent, tunerGuideMenuItem, value);
			}
			remove
			{
				EventsTable.RemoveEventHandler(SwitchToGuideEvent, tunerGuideMenuItem, value);
			}
		}

		public event EventHandler SwitchToTeletext
		{
			add
			{
				EventsTable.AddEventHandler(SwitchToTeletextEvent, tunerTeletextMenuItem, value);
			}
			remove
			{
				EventsTable.RemoveEventHandler(SwitchToTeletextEvent, tunerTeletextMenuItem, value);
			}
		}

		public event EventHandler Language
		{
			add
			{
				EventsTable.AddEventHandler(LanguageEvent, languageMenuItem, value);
			}
			remove
			{
				EventsTable.RemoveEventHandler(LanguageEvent, languageMenuItem, value);
			}
		}

		public event EventHandler List
		{
			add
			{
				EventsTable.AddEventHandler(ListEvent, listMenuItem, value);
			}
			remove
			{
				EventsTable.RemoveEventHandler(ListEvent, listMenuItem, value);
			}
		}

		public event EventHandler Bookmarks
		{
			add
			{
				EventsTable.AddEventHandler(BookmarksEvent, bookmarksMenuItem, value);
			}
			remove
			{
				EventsTable.RemoveEventHandler(BookmarksEvent, bookmarksMenuItem, value);
			}
		}
		#endregion Events

		public bool EnableGoTo10ft
		{
			set
			{
				goto10ftMenuItem.Enabled = value;
			}
		}

		public bool EnableLanguage
		{
			set
			{
				languageMenuItem.Enabled = value;
			}
		}

		public bool EnableList
		{
			set
			{
				listMenuItem.Enabled = value;
			}
		}

		public bool EnableBookmarks
		{
			set
			{
				bookmarksMenuItem.Enabled = value;
			}
		}

		/// <summary>
		/// Both conditions must hold: true shows the item only if IsMPEG2Available also returns
		/// true, and the license is queried on every set.
		/// </summary>
		public bool ShowBookmarks
		{
			set
			{
				bookmarksMenuItem.Visible = value && License.GetLicense().IsMPEG2Available();					
			}
		}

        public override bool ShowTeletext
        {
            set
            {
                tunerTeletextMenuItem.Visible = value;
            }
        }

		/// <summary>
		/// TV, guide and teletext are switched together; radio has its own switch in
		/// EnableRadioRelated.
		/// </summary>
		public bool EnableTvRelated
		{
			set
			{
				tunerTvMenuItem.Enabled = value;
				tunerGuideMenuItem.Enabled = value;
				tunerTeletextMenuItem.Enabled = value;
			}
		}

		public bool EnableRadioRelated
		{
			set
			{
				tunerRadioMenuItem.Enabled = value;
			}
		}
		#endregion Public Properties

		#region Public Methods
		/// <summary>
		/// Overwrites the text created from CONTEXT_MENU_LIST; listMenuItem is null until
		/// AssembleContextMenu has run.
		/// </summary>
		public void SetListMenuName(String aText)
		{
			listMenuItem.Text = aText;
		}
		#endregion

		#region Protected Methods
		protected override void AssembleContextMenu()
		{
			// These four items are created before the layout, so their fields are set even when an
			// item is left out below.
			goto10ftMenuItem = CreateMenuItem("CONTEXT_MENU_GOTO_10FT", new EventHandler(OnGoto10ftMenuItemClick));
			listMenuItem = CreateMenuItem("CONTEXT_MENU_LIST", new EventHandler(OnListMenuItemClick));
			bookmarksMenuItem = CreateMenuItem("CONTEXT_MENU_BOOKMARKS", new EventHandler(OnBookmarksMenuItemClick));
			bookmarksMenuItem.Visible = false; // only visible play clips have been played
			languageMenuItem = CreateMenuItem("CONTEXT_MENU_AUDIO", new EventHandler(OnLanguageMenuItemClick));

			bool tenFtAvailable = License.GetLicense().IsTenFtAvailable();
			if (tenFtAvailable)
			{
				this.MenuItems.Add(goto10ftMenuItem);
				this.MenuItems.Add(AssembleSeparatorMenu());	
			}

			this.MenuItems.Add(UpdatePipMenu());
			this.MenuItems.Add(AssembleSeparatorMenu());
			this.MenuItems.Add(AssembleTunerMenu());
			// MergeMenu is expected to append the play menu's items at the end, so the last
			// top-level item right after it is taken as the merged play item.
			MergeMenu(GetPlayContextMenu());
			// The reference stays valid as later items are added after it; OnPopup uses it.
			mergedPlayMenuItem = this.MenuItems[this.MenuItems.Count - 1];
			this.MenuItems.Add(AssembleSeparatorMenu());
			this.MenuItems.Add(listMenuItem);
			this.MenuItems.Add(bookmarksMenuItem);
			this.MenuItems.Add(AssembleSeparatorMenu());
			this.MenuItems.Add(AssembleTogglePlayMenu());
			this.MenuItems.Add(AssembleToggleMuteMenu());
			this.MenuItems.Add(AssembleMoreActionsMenu());
			this.MenuItems.Add(AssembleSeparatorMenu());
			this.MenuItems.Add(languageMenuItem);
			this.MenuItems.Add(AssembleOptionsMenu());
			this.MenuItems.Add(AssembleWindowMenu());
			this.MenuItems.Add(AssembleSeparatorMenu());
			this.MenuItems.Add(AssembleExitMenu());		
		}

		/// <summary>
		/// Mono's MergeMenu adds copies of the play items as they were then (disabled until a form subscribes), where
		/// .NET's merged items share their state with the play menu's; so the copies take the play items' enabling here.
		/// </summary>
		protected override void OnPopup(EventArgs e)
		{
			// The first entry of the play context menu holds the children whose enabled state is
			// copied.
			MenuItem playMenuItem = GetPlayContextMenu().MenuItems[0];
			// Children are matched by position, so the merged copy must have at least as many
			// children in the same order, or the indexer throws.
			for (int i = 0; i < playMenuItem.MenuItems.Count; i++)
			{
				mergedPlayMenuItem.MenuItems[i].Enabled = playMenuItem.MenuItems[i].Enabled;
			}
			// Runs after the copy, so Popup handlers see the synced state.
			base.OnPopup(e);
		}
		#endregion

		#region Private Methods
		private MenuItem AssembleTunerMenu()
		{
			// The tuner parent has no handler of its own. Its separator needs no placeholder,
			// because these clicks are not mapped by Index.
			MenuItem tunerMenuItem = CreateMenuItem("CONTEXT_MENU_MODE_SWITCH_TUNER");
			tunerTvMenuItem = CreateMenuItem("CONTEXT_MENU_MODE_SWITCH_TV", new EventHandler(OnTvMenuItemClick));
			tunerRadioMenuItem = CreateMenuItem("CONTEXT_MENU_MODE_SWITCH_RADIO", new EventHandler(OnRadioMenuItemClick));
			tunerGuideMenuItem = CreateMenuItem("CONTEXT_MENU_MODE_SWITCH_EPG", new EventHandler(OnGuideMenuItemClick));
			tunerTeletextMenuItem = CreateMenuItem("CONTEXT_MENU_MODE_SWITCH_TELETEXT", new EventHandler(OnTeletextMenuItemClick));
			
			tunerMenuItem.MenuItems.Add(tunerTvMenuItem);
			tunerMenuItem.MenuItems.Add(tunerRadioMenuItem);
			tunerMenuItem.MenuItems.Add(AssembleSeparatorMenu());
			tunerMenuItem.MenuItems.Add(tunerGuideMenuItem);
			tunerMenuItem.MenuItems.Add(tunerTeletextMenuItem);

			return tunerMenuItem;
		}

		private void OnGoto10ftMenuItemClick(Object sender, EventArgs e)
		{
			// Going to ten-foot is sent as ACTION_HOME.
			EventsTable.Invoke(Goto10ftEvent, sender, new MappedActionEventArgs(MappedAction.ACTION_HOME));
		}

		private void OnTvMenuItemClick(Object sender, EventArgs e)
		{
			EventsTable.Invoke(SwitchToTvEvent, sender, new MappedActionEventArgs(MappedAction.ACTION_TV_2FT));
		}

		private void OnRadioMenuItemClick(Object sender, EventArgs e)
		{
			EventsTable.Invoke(SwitchToRadioEvent, sender, new MappedActionEventArgs(MappedAction.ACTION_RADIO_2FT));
		}

		private void OnGuideMenuItemClick(Object sender, EventArgs e)
		{
			// Passes the click's EventArgs through unchanged, so subscribers receive no action
			// string.
			EventsTable.Invoke(SwitchToGuideEvent, sender, e);
		}

		private void OnTeletextMenuItemClick(Object sender, EventArgs e)
		{
			EventsTable.Invoke(SwitchToTeletextEvent, sender, e);
		}

		private void OnLanguageMenuItemClick(Object sender, EventArgs e)
		{
			EventsTable.Invoke(LanguageEvent, sender, e);
		}

		private void OnListMenuItemClick(Object sender, EventArgs e)
		{
			EventsTable.Invoke(ListEvent, sender, e);
		}

		private void OnBookmarksMenuItemClick(Object sender, EventArgs e)
		{
			EventsTable.Invoke(BookmarksEvent, sender, e);
		}

        #endregion

        #region Private Properties
        private MenuItem goto10ftMenuItem;
		private MenuItem tunerTvMenuItem;
		private MenuItem tunerRadioMenuItem;
		private MenuItem tunerGuideMenuItem;
		private MenuItem tunerTeletextMenuItem;
		private MenuItem languageMenuItem;
		private MenuItem listMenuItem;
		private MenuItem bookmarksMenuItem;
		private MenuItem mergedPlayMenuItem;
        #endregion 

        #region Private Events and Delegates

        /// <summary>
        /// Each key is matched by reference and shared across instances, separate from the keys in
        /// ContextMenu10ft.
        /// </summary>
        private static readonly Object SwitchToTvEvent = new Object();
		private static readonly Object SwitchToRadioEvent = new Object();
		private static readonly Object SwitchToGuideEvent = new Object();
		private static readonly Object SwitchToTeletextEvent = new Object();
		private static readonly Object Goto10ftEvent = new Object();
		private static readonly Object LanguageEvent = new Object();
		private static readonly Object ListEvent = new Object();
		private static readonly Object BookmarksEvent = new Object();

        #endregion Private Events and Delegates
    }

}
