using System;
using System.Collections;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Browser
{
	/// <summary>
	/// For complex browser structures, extend this class, which
	/// implements IFolder.
	/// </summary>
	/// <remarks>
	/// If your FolderList can refresh its internal structure depending
	/// on some event, redefine FillSubitems to refresh the internal 
	/// structure of this FolderList.
	/// </remarks>
	public abstract class FolderList : CollectionBase, IFolder, IItemList
	{
		private IFolder parentFolder; 
		private IItem lastVisitedItem;
		private IFilterItem filter;

		private string displayName;
		protected string fullPath;
		/// <summary>
		/// False until Subitems has been filled; subclasses set it to true to skip filling.
		/// </summary>
		protected bool loadedSubitems = false;
	
		private string alternativeImage;

		public FolderList(IFolder aParent, string aName, string aPath,
			string aAltImage)
		{
			parentFolder = aParent;
			displayName = aName;
			fullPath = aPath;
			alternativeImage = aAltImage;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aParent">Parent folder.</param>
		/// <param name="aName">Folder display name.</param>
		/// <param name="aPath">Full path of this folder.</param>
		public FolderList(IFolder aParent, string aName, string aPath)
			: this(aParent, aName, aPath, String.Empty)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="aParent">Parent folder.</param>
		/// <param name="aName">Folder display name.</param>
		public FolderList(IFolder aParent, string aName)
			: this(aParent, aName, aName)
		{
		}

		/// <summary>
		/// Add the specified item.
		/// </summary>
		/// <param name="item">Item to add.</param>
		public void Add(IItem item)
		{
			InnerList.Add(item);
		}

		/// <summary>
		/// Remove all subitems from this folder.
		/// </summary>
		protected virtual void ClearSubitems()
		{
			Clear();
		}

		/// <summary>
		/// Adds a link to this item's parent folder ("..").
		/// </summary>
		protected virtual void AddLinkToParent()
		{
			if (Parent != null)
				Add(new LinkToParentFolder(this));
		}

		/// <summary>
		/// This function is called when we request the IFolder.Subitems.
		/// Redefine this function to fill the list with items.
		/// </summary>
		/// <remarks>
		/// For speculative loading, call the Add() method for every list
		/// element.
		/// For lazy loading, instantiate a new subitem, add it to this
		/// list with Add(), then refill the item with data.
		/// </remarks>
		protected virtual void FillSubitems()
		{}

		#region IFolder implementation
		/// <summary>
		/// The order is fixed: clear, then the ".." link, then the subclass items, so ".." is
		/// always at index 0 when present.
		/// </summary>
		public IItemList Subitems
		{
			get 
			{
				if (!loadedSubitems)
				{
					ClearSubitems();
					AddLinkToParent();
					FillSubitems();
				}
				// Set even if FillSubitems throws partway, but the exception leaves the flag unset
				// because this line is not reached.
				loadedSubitems = true;
				return this;
			}
		}

		/// <summary>
		/// Only marks the list stale; the contents are rebuilt on the next Subitems access.
		/// </summary>
		public virtual void Refresh()
		{
			loadedSubitems = false;
		}
		#endregion // IFolder implementation

		#region IFilteredFolder implementation
		public IFilterItem Filter
		{
			get { return filter; }
			set { filter = value; }
		}

		public IItem LastVisitedItem
		{
			get { return lastVisitedItem; }
			set { lastVisitedItem = value; }
		}
		#endregion // IFilteredFolder implementation


		#region IItem implementation

		public virtual bool IsValid()
		{
			return true;
		}

		public string DisplayName
		{
			get { return displayName; }
			set { displayName = value; }
		}

		public string FullPath
		{
			get { return fullPath; }
		}
	
		public IFolder Parent
		{
			get { return parentFolder; }
			set { parentFolder = value; }
		}

		public virtual bool IsPlayable
		{
			get { return false; }
		}

		public virtual int SerialNumber
		{
			get { return 0; }
		}

		#endregion // IItem implementation

		/// <summary>
		/// Folders compare by full path only, so two folders with the same path are equal
		/// regardless of name.
		/// </summary>
		public bool IsEqual(IItem anItem)
		{
			if (anItem== null)
				return false;
			return FullPath == anItem.FullPath;
			
		}
	
		public string AltImage
		{
			get { return alternativeImage; }
		}

		#region IItemList implementation

		/// <summary>
		/// Out-of-range indexes return null instead of throwing.
		/// </summary>
		public IItem this [int index]
		{
			get
			{
				if (index >= 0 && index < Count)
					return InnerList[index] as IItem;

				return null;
			}
		}

		/// <summary>
		/// Matches by reference, unlike IsEqual, which compares paths; returns -1 when absent.
		/// </summary>
		public int IndexOf(IItem anItem)
		{
			int i = -1;
			foreach (IItem item in InnerList)
			{
				i++;
				if (item == anItem)
					return i;
			}
			return -1;
		}

		#endregion
	}
}
