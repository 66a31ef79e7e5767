using System;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Browser
{
	/// <summary>
	/// Represents an item in the file system.
	/// </summary>
	public class FileItem : IItem
	{
		private IFolder parent;
		private string displayName;
		private string fullPath;
		private string alternativeImage;

		public FileItem(IFolder aParent, string aName, string aPath)
			: this(aParent, aName, aPath, String.Empty)
		{}

		/// <summary>
		/// Constructs a new object.
		/// </summary>
		/// <param name="aParent">Parent folder</param>
		/// <param name="aName">Display name of this item</param>
		/// <param name="aPath">Full path name for this item</param>
		public FileItem(IFolder aParent, string aName, string aPath, string aAltImage)
		{
			parent = aParent;
			displayName = aName;
			fullPath = aPath;
			alternativeImage = aAltImage;
		}

		#region IItem implementation

		public string DisplayName
		{
			get { return displayName; }
		}

		public string FullPath
		{
			get { return fullPath; }
		}
	
		public IFolder Parent
		{
			get { return parent; }
		}

		public virtual bool IsPlayable
		{
			get { return true; }
		}
		public virtual int SerialNumber
		{
			get { return 0; }
		}
		#endregion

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
	}
}
