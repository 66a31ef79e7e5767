/*
 * Turns logical drives into photo folders for a drive snapshot. Only CD-ROM drives whose root
 * directory currently exists are added. Each one becomes a single folder, filtered to photo files.
 */
using System.IO;

using LORRETOR.Controller.Browser;

namespace LORRETOR.Controller.Photo
{
	/// <summary>
	/// This class builds snapshots of the PMC-drives folder for CD/DVD drives.
	/// </summary>
	internal class CDDriveSnapshotBuilder : DefaultDriveSnapshotBuilder 
    {
        #region DefaultDriveSnapshotBuilder overrides

        protected override void FillDrive(LogicalDrive drive, FolderList aFolderList, Typedefs.IFilterItem aFilter)
        {
            if (!drive.IsCdrom)
                return;

            if (!Directory.Exists(drive.RootPath))
                return;

            // The display name joins the label and root path, e.g. label "Holiday" on root "E:\"
            // gives "Holiday (E:\)".
            aFolderList.Add(new FileFolder(aFolderList, drive.Label + " (" + drive.RootPath + ")", drive.RootPath, FileExtensionFilter.GetPhotoFilter()));
        }

        #endregion
    }
}
