/*
 * Fills a folder list with one FileFolder per logical drive whose root directory exists, each
 * sharing the given filter.
 */
using System;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Browser
{
	public class DefaultDriveSnapshotBuilder : IDriveSnapshotBuilder
	{
		#region IDriveSnapshotBuilder Members

		public void FillDrives(FolderList aFolderList, IFilterItem aFilter)
		{
			foreach (LogicalDrive drive in LogicalDrive.GetAllLogicalDrives())
			{
				FillDrive(drive, aFolderList, aFilter);
			}
		}

		#endregion

		protected virtual void FillDrive(LogicalDrive drive, FolderList aFolderList, IFilterItem aFilter)
		{
			if (!System.IO.Directory.Exists(drive.RootPath))
				return;
			string name = drive.RootPath;
			if (drive.Label != null && drive.Label.Trim().Length > 0)
			{
				// A drive labelled " Data " at root "E:\" is shown as "Data(E:\)", while a blank
				// or missing label leaves just the root path.
				name = drive.Label.Trim() + "(" + drive.RootPath + ")";
			}
			aFolderList.Add(new FileFolder(aFolderList, name, drive.RootPath, aFilter));
		}

	}
}
