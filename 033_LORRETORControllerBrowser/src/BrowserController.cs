using System;
using LORRETOR.Typedefs;
using LORRETOR.Controller.Base;
using LORRETOR.Logging;

namespace LORRETOR.Controller.Browser
{
	/// <summary>
	/// Summary description for BrowserController.
	/// </summary>
	public class BrowserController : BaseController
	{
		private const int INVALID_INDEX = -1;

		private int selectedIndex = INVALID_INDEX;
		private IFolder currentFolder;
	
		/// <summary>
		/// When set, folder and item changes update state without raising the matching event.
		/// </summary>
		private bool stopCurrentFolderChangedNotification;
		public bool StopCurrentFolderChangedNotification
		{
			set {	stopCurrentFolderChangedNotification = value;	}
		}
		private bool stopCurrentItemChangedNotification;
		public bool StopCurrentItemChangedNotification
		{
			set {	stopCurrentItemChangedNotification = value;	}
		}

		private BrowseMode browseMode = BrowseMode.BrowseForItem;

		public BrowserController()
		{
		}

		public event EventHandler CurrentFolderChanged;
		public event EventHandler CurrentItemChanged;
		public event EventHandler OpenItem;
		public event EventHandler UnauthorizedAccess;

		public IFolder CurrentFolder
		{
			get { return currentFolder; }
			set
			{
				// Assigning the same folder does nothing, so no reload or event.
				if (currentFolder == value)
					return;
				try
				{
					currentFolder = value;
					// May change currentFolder to an ancestor when access is denied.
					IItemList subitems = GetCurentFolderSubitems(currentFolder);
					SetSelection(subitems);
					if (!stopCurrentFolderChangedNotification 
						&& CurrentFolderChanged != null)
						CurrentFolderChanged(this, null);
				}
				catch (Exception e)
				{
					Logger.GetLogger().Error("Could not change folder.", e);
				}
			}
		}

		public virtual IItem SelectedItem
		{
			get 
			{
				// Reading Subitems can trigger a lazy load of the folder.
				if (currentFolder!= null && 
					SelectedIndex >= 0 && SelectedIndex < currentFolder.Subitems.Count)
					return currentFolder.Subitems[SelectedIndex];

				return null;

			}
			set 
			{ 
				if (currentFolder!= null)
					SelectedIndex = GetItemIndex(value);
			}
		}




		public int SelectedIndex
		{
			get { return selectedIndex; }
			set 
			{
				if (selectedIndex == value)
					return;
				// Any out-of-range value becomes -1, and the event fires only when the stored
				// index changes.
				if (value < 0 || CurrentFolder.Subitems.Count <= value)
					value = INVALID_INDEX;
				selectedIndex = value;
				if (CurrentItemChanged!= null && !stopCurrentItemChangedNotification)
					CurrentItemChanged(this, null);
			}
		}

		public BrowseMode CurrentBrowseMode
		{
			get { return browseMode; }
			set { browseMode = value; }
		}
		
		/// <summary>
		/// Notify the navigator the user pressed Enter.
		/// </summary>
		public virtual void EnterPressed()
		{
			// Folders are entered only in folder browse mode; the current selection is remembered
			// so returning restores it.
			if (SelectedItem is IFolder && CurrentBrowseMode == BrowseMode.BrowseForFolder)
			{
				CurrentFolder.LastVisitedItem = SelectedItem;
				CurrentFolder = SelectedItem as IFolder;
				return;
			}
			
			// ".." moves up a level in either mode.
			if (SelectedItem is LinkToParentFolder)
			{
				MoveUpLevel();
				return;
			}

			if (SelectedItem != null && SelectedItem.IsPlayable &&
				OpenItem != null)
				OpenItem(this, null);
		}
		/// <summary>
		/// Notify the navigator play has been pressed.
		/// </summary>
		public virtual void PlayPressed()
		{
		}

		/// <summary>
		/// Update subitems
		/// </summary>
		public virtual void RefreshPressed()
		{
			// Marks the current folder and every ancestor stale, then announces a folder change so
			// views reload.
			CurrentFolder.Refresh();
			for (IFolder parentFolder = this.CurrentFolder.Parent; parentFolder != null; parentFolder = parentFolder.Parent)
			{
				parentFolder.Refresh();
			}
			if (CurrentFolderChanged != null)
				CurrentFolderChanged(this, null);
		}

		/// <summary>
		/// Set the selected item in the currently loaded folder to aSelectedFile.
		/// 
		/// If the file is not found in the currently loaded folder, the selection
		/// is unchanged. If there 2 files with the same names, the first one is
		/// selected.
		/// </summary>
		/// <param name="aSelectedLabel"></param>
		public void SetSelectedItem(string  aSelectedLabel)
		{
			if (CurrentFolder == null || CurrentFolder.Subitems == null)
				return;
			// Matching is by display name; the first match wins and no match leaves the selection
			// unchanged.
			for (int i = 0; i < CurrentFolder.Subitems.Count; i++)
			{
				if (CurrentFolder.Subitems[i].DisplayName == aSelectedLabel)
				{
					this.SelectedItem = CurrentFolder.Subitems[i];
					return;
				}
			}
		}

		/// <summary>
		/// Retrieve the index of an item in the currently loaded folder
		/// </summary>
		/// <param name="item">Item to search for</param>
		/// <returns>Index of the item, -1 if not found</returns>
		/// <remarks>
		/// If there 2 files with the same names, the first one is found.
		/// </remarks>
		public int GetItemIndex(IItem item)
		{
			if (item == null || CurrentFolder == null)
				return INVALID_INDEX;
			int subitems = CurrentFolder.Subitems.Count;
			for (int i = 0; i < subitems; i++)
			{
				// Uses the item's IsEqual, so items with the same full path count as the same
				// entry.
				if (item.IsEqual(CurrentFolder.Subitems[i]))
					return i;
			}
			return INVALID_INDEX;
		}

		/// <summary>
		/// Forget about the currently selected item.
		/// </summary>
		public void ResetSelection()
		{
			// Clears the index without raising CurrentItemChanged.
			selectedIndex = INVALID_INDEX;
		}

		/// <summary>
		/// Enter the folder above the currently entered folder.
		/// </summary>
		public bool MoveUpLevel()
		{
			// Clears LastVisitedItem after the move, so the parent selection is set from it before
			// it is cleared.
			if (this.CurrentFolder.Parent == null)
				return false;
			CurrentFolder = currentFolder.Parent;
			currentFolder.LastVisitedItem = null;
			return true;
		}


		#region Protected Section

		private void SetSelection(IItemList items)
		{
			if (items.Count > 0)
			{
				// Restores the last visited item if any, otherwise selects the first entry,
				// usually "..".
				SelectedItem = (currentFolder.LastVisitedItem != null)
					? currentFolder.LastVisitedItem : items[0];
				// If the remembered item is no longer listed, the index becomes -1.
				SelectedIndex = GetItemIndex(SelectedItem);
			}
			else
			{
				SelectedIndex = INVALID_INDEX;
			}
		}

		/// <summary>
		/// On access denied, it raises UnauthorizedAccess and retries with the parent, repeating up
		/// the tree.
		/// </summary>
		private IItemList GetCurentFolderSubitems(IFolder aFolder)
		{
			currentFolder = aFolder;
			try
			{
				return currentFolder.Subitems;
			}
			catch(UnauthorizedAccessException e)
			{
				Logger.GetLogger().Error("Could not access the desired folder: ", e);
				if (UnauthorizedAccess != null)
					UnauthorizedAccess(this, null);
				return GetCurentFolderSubitems(currentFolder.Parent);
			}
		}
		#endregion
	}
}
