/*
 * Root of the file-browse tree, with two fixed children: My Documents as a FileFolder and My
 * Computer as a MyDrivesFolder. GetMyMovies, GetMyMusic and GetMyPhotos each set the settingName,
 * specialFolderID and currentFolder fields before calling GetFolder. GetFolder reads those fields
 * to choose a start path: the static start folder, else the saved setting, else the Windows
 * special folder. The path is then resolved into a chain of FileFolder objects. LastVisitedItem is
 * set at each level, so browsing opens at that path.
 */
using System;
using System.IO;

using LORRETOR.Logging;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Typedefs;
using BraviVia.Translation;

namespace LORRETOR.Controller.Browser
{
	public class MyDesktopFolder : FolderList
	{
		#region Variables
		private IFolder myDocuments = null;
		private IFolder myComputer = null;
			
		string settingName;
		Shell32Api.CSIDL specialFolderID;
		string currentFolder = null;
		#endregion

		#region Static Variables
		static string movieStartFolder = null;
		static string musicStartFolder = null;
		static string photoStartFolder = null;
		#endregion

		#region Properties
		public static string MovieStartFolder
		{
			get { return movieStartFolder; }
			set { movieStartFolder = value; }
		}

		public static string MusicStartFolder
		{
			get { return musicStartFolder; }
			set { musicStartFolder = value; }
		}

		public static string PhotoStartFolder
		{
			get { return photoStartFolder; }
			set { photoStartFolder = value; }
		}

		/// <summary>
		/// A static MovieStartFolder takes precedence over the saved setting and the Windows
		/// folder.
		/// </summary>
		public IFolder GetMyMovies()
		{
			settingName = "Movie.LastDir";
			specialFolderID = Shell32Api.CSIDL.CSIDL_MYVIDEO;
			currentFolder = MovieStartFolder;
			return GetFolder();
		}

		public IFolder GetMyMusic()
		{
			settingName = "Music.LastDir";
			specialFolderID = Shell32Api.CSIDL.CSIDL_MYMUSIC;
			currentFolder = MusicStartFolder;
			return GetFolder();
		}

		public IFolder GetMyPhotos()
		{
			settingName = "Photo.LastDir";
			specialFolderID = Shell32Api.CSIDL.CSIDL_MYPICTURES;
			currentFolder = PhotoStartFolder;
			return GetFolder();
		}

		/// <summary>
		/// Passing null skips the empty-string check, and Directory.Exists(null) is false. The
		/// result is therefore the My Computer folder, with LastVisitedItem pointing to it.
		/// </summary>
		public IFolder GetMyComputer(IFilterItem aFilter)
		{
			Filter = aFilter;
			return FindSubFolderInMyComputer(null);
		}
		#endregion

		#region Constructor
		public MyDesktopFolder(IDriveSnapshotBuilder aDriveSnapshotBuilder, IFilterItem aFilter)
			: base(null, LanguageManager.GetInstance().GetString("BROWSE_DESKTOP_NAME"), "")
		{
			Filter = aFilter;

			string myDocumentsDescription = LanguageManager.GetInstance().GetString("BROWSE_MY_DOCUMENTS_NAME");
			string myDocumentsName = Shell32Api.GetShellFolderPath(Shell32Api.CSIDL.CSIDL_PERSONAL);
			myDocuments = new FileFolder(this, myDocumentsDescription, myDocumentsName, Filter);
			Add(myDocuments);


			string myComputerName = LanguageManager.GetInstance().GetString("BROWSE_MY_COMPUTER_NAME");
			myComputer = new MyDrivesFolder(this, myComputerName, aDriveSnapshotBuilder, Filter);
			Add(myComputer);

			// Set once both fixed children are added. ClearSubitems does nothing, so these two
			// children stay.
			loadedSubitems = true;
		}
		#endregion

		#region ClearSubitems
		protected override void ClearSubitems()
		{
			//nothing to do
		}
		#endregion

		#region FindSubFolder
		private IFolder FindSubFolderInMyDocuments(string folderPath)
		{
			// LastVisitedItem is set before the checks, so a missing path still opens at My
			// Documents.
			LastVisitedItem = myDocuments;

			// Gets called when folder doesn't exist.
			if (!Directory.Exists(folderPath))
				return myDocuments;

			// Folders outside My Documents are located through My Computer instead.
			string documentsPath = myDocuments.FullPath;
			// This is a prefix check with a boundary test. With documents at
			// "C:\Users\a\Documents", the path "C:\Users\a\Documents2\x" matches the prefix but
			// has '2' at the boundary, so it goes to My Computer. "C:\Users\a\Documents\Pics" is
			// built under My Documents instead.
			if (!folderPath.StartsWith(documentsPath, StringComparison.OrdinalIgnoreCase) ||
				(folderPath.Length > documentsPath.Length &&
				 documentsPath[documentsPath.Length - 1] != Path.DirectorySeparatorChar &&
				 folderPath[documentsPath.Length] != Path.DirectorySeparatorChar))
				return FindSubFolderInMyComputer(folderPath);

			return CreateSubFolders(folderPath, myDocuments);
		}

		private IFolder FindSubFolderInMyComputer(string folderPath)
		{
			//Don't search on headless desktop.
			if (folderPath == string.Empty)
				return this;

			LastVisitedItem = myComputer;

			// Gets called when folder doesn't exist.
			if (!Directory.Exists(folderPath))
				return myComputer;

			// GetPathRoot turns "D:\Films\Action" into "D:\". That root is matched
			// case-insensitively against each drive folder's FullPath. With no match,
			// primaryFolder stays null, and CreateSubFolders returns null.
			string primaryPath = Path.GetPathRoot(folderPath);

			if ((primaryPath == null) || (primaryPath == string.Empty))
				return myComputer;

			IFolder primaryFolder = null;
			IItemList subFolderList = myComputer.Subitems;
			foreach (IItem item in subFolderList)
			{
				if (item is IFolder)
				{
					int fullComp = string.Compare(primaryPath, item.FullPath, true);

					if (fullComp == 0)
					{
						primaryFolder = (IFolder)item;
						myComputer.LastVisitedItem = primaryFolder;
						break;
					}
				}
			}

			return CreateSubFolders(folderPath, primaryFolder);
		}

		/// <summary>
		/// The remainder after the root's path is split into names, and a FileFolder is created for
		/// each in turn. Each new folder becomes its parent's LastVisitedItem, and the deepest one
		/// is returned. For example, root "D:\" and path "D:\Films\Action" give the remainder
		/// "Films\Action" and two new folders.
		/// </summary>
		private IFolder CreateSubFolders(string folderPath, IFolder rootFolder)
		{
			if ((rootFolder == null) || (folderPath == rootFolder.FullPath))
				return rootFolder;

			int rootLength = rootFolder.FullPath.Length;
			string subPath = folderPath.Substring(rootLength);

			string[] subFolders = GetSubFolders(subPath);
			if (subFolders.Length == 0)
				return rootFolder;

			for (int i=0; i<subFolders.Length; i++)
			{
				string newFullPath = Path.Combine(rootFolder.FullPath, subFolders[i]);
				IFolder newFolder = new FileFolder(rootFolder, subFolders[i], newFullPath, Filter);
				rootFolder.LastVisitedItem = newFolder;
				rootFolder = newFolder;
			}

			return rootFolder;
		}

		private string[] GetSubFolders(string folderPath)
		{
			char[] separator = {Path.DirectorySeparatorChar};
			
			// Trimming the outer separators stops "\Films\Action\" from producing empty names at
			// either end.
			folderPath = folderPath.Trim(separator);
			return folderPath.Split(separator);
		}
		#endregion

		#region Get Folder from setting, currentssetting or windows setting

		/// <summary>
		/// Order of precedence: the static start folder, then the saved "…LastDir" setting, then
		/// the Windows special folder. Only the last is resolved through My Documents.
		/// </summary>
		private IFolder GetFolder()
		{
			// If CurrentFolder property (from main window) is set, use those for browsing:
			if (currentFolder != null)
				return FindSubFolderInMyComputer(currentFolder);

			// Else: Try the starting folder for the browse setting:
			string folderPath = PmcSettingsManager.GetInstance().GetProperty(settingName);
			if (null != folderPath && "" != folderPath)
				return FindSubFolderInMyComputer(folderPath);
					
			// Else: Use the Windows setting as starting folder for the browse setting:
			folderPath = Shell32Api.GetShellFolderPath(specialFolderID);
			return FindSubFolderInMyDocuments(folderPath);
		}
		#endregion
	}
}
