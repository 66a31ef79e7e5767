/*
 * MediaBrowserController turns the browser's current selection into playlist contents and signals
 * when playback should begin. Opening an item or pressing play records which of the two happened
 * in playPressed and raises PlayMedia with that flag. A handler can then call FillPlaylist, which
 * uses the flag and the kind of selected item to choose how the playlist is rebuilt, and passes
 * the index to start from to RefreshList. TitleItem and ChapterItem are minimal playable items
 * that carry only a display name and a title or chapter number, with no path, parent or image.
 */
using System;

using LORRETOR.Typedefs;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Browser;
using LORRETOR.Logging;

namespace LORRETOR.Controller.Media
{
    public class TitleItem : ITitleItem
    {
        private string name;
        /// <summary>
        /// Stays -1 until a caller assigns Title, so -1 means no title has been set.
        /// </summary>
        private int title;
        public TitleItem(string aName) { name = aName; title = -1; }
        public string DisplayName { get { return name; } }
        public string FullPath { get { return String.Empty; } }
        public IFolder Parent { get { return null; } }
        public bool IsPlayable { get { return true; } }
        public int SerialNumber { get { return 0; } }
        public int Title { get { return title; } set {title = value;} }
        public string AltImage { get { return String.Empty; }}
        /// <summary>
        /// TitleItem does not override Equals, so this is reference equality: only the same
        /// instance matches.
        /// </summary>
        public bool IsEqual(IItem anItem) { return Equals(anItem); }
    }
    public class ChapterItem : TitleItem, IChapterItem
    {
        private int chapter;
        public ChapterItem(string aName) : base(aName) { }
        public int Chapter { get { return chapter; } set{chapter = value;}}
    }
    public class MediaBrowserController : BrowserController
    {
        private bool findInBackground = true;
		private IFilterItem currentFilter = null;
		
        public MediaBrowserController()
        {
            // The handler is attached for the controller's lifetime, and Dispose detaches it
            // before base cleanup.
            OpenItem += OnOpenItem;
        }
        public override void Dispose()
        {
            OpenItem -= OnOpenItem;
            base.Dispose();
        }

		public IFilterItem Filter
		{
			get { return currentFilter; }
			set { currentFilter = value; }
		}
		
        #region - Event PlayMedia -
        private ReturnBoolBoolHandler mPlayEvent;
        public event ReturnBoolBoolHandler PlayMedia
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mPlayEvent += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mPlayEvent -= value;
            }
        }
        #endregion
        public bool FindInBackground
        {
            get { return findInBackground; }
            set { findInBackground = value; }
        }

		public void FillPlaylist(PlaylistController aPlaylist)
		{
			int selectedItemIndex = 0;
			// The checks run in order. A removable item of unknown type is always scanned
			// recursively, even when play was not pressed. An opened item replaces the playlist.
			// Play on a folder adds it recursively. Play on any other item lists the current
			// folder flat and starts at that item.
			if ((SelectedItem is IRemovableItem) && ((IRemovableItem)SelectedItem).ItemType == RemovableItemType.itNone)
				selectedItemIndex = AddUnknownRemovableToPlaylist(aPlaylist, (IRemovableItem)SelectedItem);
			else if (!playPressed)
				selectedItemIndex = AddItemToPlaylist(aPlaylist, SelectedItem);
			else if (SelectedItem is IFolder)
				selectedItemIndex = AddRecursiveFolderToPlaylist(aPlaylist, (IFolder)SelectedItem);
			else
			{
				// This disables background search for this fill and for every later one, because
				// nothing in this class sets it back to true.
				FindInBackground = false;
				selectedItemIndex = AddFlatFolderToPlaylist(aPlaylist, CurrentFolder, SelectedItem);
			}
			aPlaylist.RefreshList(selectedItemIndex);
		}
		
		#region Private Members
        /// <summary>
        /// Written by PlayPressed and OnOpenItem just before PlayMedia is raised, then read by
        /// FillPlaylist to pick the fill strategy.
        /// </summary>
        private bool playPressed;
        public override void PlayPressed()
        {
            playPressed = true;
            RaisePlayMediaEvent();
        }
        private void OnOpenItem(object sender, EventArgs e)
        {
            playPressed = false;
            RaisePlayMediaEvent();
        }

        private int AddItemToPlaylist(PlaylistController aPlaylist, IItem anItem)
        {
            aPlaylist.Clear();
            aPlaylist.Add(anItem);
            return 0;
        }
		/// <summary>
		/// New entries are appended after the existing ones, and then the old leading entries are
		/// removed. For example, with 3 old entries and 5 added, the count goes to 8 and then back
		/// to 5. If nothing was added, it throws EmptyPlaylistException and leaves the old entries
		/// in place.
		/// </summary>
		private int AddRecursiveFolderToPlaylist(PlaylistController aPlaylist, IFolder aFolder)
		{
			int countBeforeAdding = aPlaylist.Count;
			aPlaylist.Add(aFolder, PlayMode.PlayAllDeep, FindInBackground);
			int countAfterAdding = aPlaylist.Count;
			if (countBeforeAdding == countAfterAdding)
				throw new EmptyPlaylistException();
			aPlaylist.RemoveFirstNItems(countBeforeAdding);
			return 0; // selectedItemIndex is always 0 in a Recursive Folder
		}
		private int AddFlatFolderToPlaylist(PlaylistController aPlaylist, IFolder aFolder, IItem itemToSelect)
		{
			int countBeforeAdding = aPlaylist.Count;
			aPlaylist.Add(aFolder, PlayMode.PlayAllFlat, FindInBackground);
			int countAfterAdding = aPlaylist.Count;
			if (countBeforeAdding == countAfterAdding)
				throw new EmptyPlaylistException();
			aPlaylist.RemoveFirstNItems(countBeforeAdding);
			// Null or the parent-folder link maps to index 0. Any other item is looked up among
			// the new entries.
			int selectedItemIndex = (	   itemToSelect != null 
										&& !(itemToSelect is LinkToParentFolder)) 
				? aPlaylist.FindItemIndex(itemToSelect) 
				: 0;	// We want to start in the 1st. item instead of the parent link
			if (selectedItemIndex == -1)
			{
				// This case should never happen, but in the production code we aim for 100% reliability not 99.9%
				// i.e. we better play from the beginning than not play at all when AddFlatFolder is used.
				Logger.GetLogger().Debug("The selected item doesn't exist in first X items. So we start with the most apropiate one.");
				// If the item is not found, playback starts at the last entry. With 5 entries,
				// that is index 4.
				selectedItemIndex = aPlaylist.Count - 1;
			}
			return selectedItemIndex;
		}
        private int AddUnknownRemovableToPlaylist(PlaylistController aPlaylist, IRemovableItem removableItem)
        {
			// The removable device is wrapped as a folder with no parent, filtered by the current
			// Filter, so its whole content is scanned recursively.
			FileFolder unknownTypeDevice = new FileFolder(null, removableItem.DisplayName, removableItem.FullPath, currentFilter);
			return AddRecursiveFolderToPlaylist(aPlaylist, unknownTypeDevice);
        }
        private void RaisePlayMediaEvent()
        {
            if (mPlayEvent != null)
            {
                mPlayEvent(playPressed);
            }
        }
		#endregion
    }
}
