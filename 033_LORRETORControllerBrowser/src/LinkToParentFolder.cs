/*
 * The ".." entry placed in a folder's list. It holds the folder that contains it and takes its
 * path and alternative image from that folder, so IsEqual matches any item with that folder's
 * path. BrowserController treats entering it as moving up a level.
 */
using System;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Browser
{
	/// <summary>
	/// Represents an item that points to the parent folder from the current folder.
	/// </summary>
	public class LinkToParentFolder : IItem
	{
		private IFolder parentFolder;

		public LinkToParentFolder(IFolder aFolder)
		{
			if (aFolder == null)
				throw new ArgumentNullException("aFolder");
			parentFolder = aFolder;
		}

		public string DisplayName
		{
			get { return ".."; }
		}

		public string FullPath
		{
			get { return Parent.FullPath; }
		}

		public IFolder Parent
		{
			get { return parentFolder; }
		}

		public bool IsPlayable
		{
			get { return false; }
		}

		public virtual int SerialNumber
		{
			get { return 0; }
		}

		public bool IsEqual(IItem anItem)
		{
			if (anItem== null)
				return false;
			return FullPath == anItem.FullPath;
			
		}

		public string AltImage
		{
			get{ return Parent.AltImage;}
		}

	}
}
