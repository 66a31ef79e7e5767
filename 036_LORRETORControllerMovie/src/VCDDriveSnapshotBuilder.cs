/*
 * Fills the drive list of the movie CD/DVD view, adding entries only for CD-ROM drives whose root
 * directory exists. The disc type read from the root decides the entry. A DVD, SVCD or VCD becomes
 * one playable removable item with a translated label. Any other disc becomes a file folder
 * filtered to movie files and labelled with the drive label. Both kinds show the label followed by
 * the root path in parentheses.
 */
using System.IO;

using LORRETOR.Typedefs;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Browser;

using BraviVia.Translation;

namespace LORRETOR.Controller.Movie
{
	/// <summary>
	/// Summary description for VCDDriveSnapshotBuilder.
	/// </summary>
	internal class VCDDriveSnapshotBuilder : DefaultDriveSnapshotBuilder
    {
        protected override void FillDrive(LogicalDrive drive, FolderList aFolderList, IFilterItem aFilter)
        {
            if (drive.IsCdrom == false)
                return;

            if (Directory.Exists(drive.RootPath) == false)
                return;

            // The detected type is passed on to the removable item, so playback can tell the disc
            // kinds apart.
            RemovableItemType cdType = MMediaItems.GetItemType(drive.RootPath);
            
            string driveLabel = null;
            bool showAsVCD = true;

            if (cdType == RemovableItemType.itDVD)
            {
                driveLabel = LanguageManager.GetInstance().GetString("LABEL_PLAY_DVD");
            }
            else if (cdType == RemovableItemType.itSVCD)
            {
                driveLabel = LanguageManager.GetInstance().GetString("LABEL_PLAY_SVCD");
            }
            else if (cdType == RemovableItemType.itVCD)
            {
                driveLabel = LanguageManager.GetInstance().GetString("LABEL_PLAY_VCD");
            }
            else
            {
                driveLabel = drive.Label;
                showAsVCD = false;
                
                // add the files node
                aFolderList.Add(new FileFolder(aFolderList, driveLabel + "(" + drive.RootPath + ")", drive.RootPath, FileExtensionFilter.GetMovieFilter()));                
            }

            if(showAsVCD)
            {
                // The drive's serial number is stored with the item along with its root path and
                // type.
                aFolderList.Add(new RemovableItem(aFolderList, driveLabel + "(" + drive.RootPath + ")", drive.RootPath, cdType, drive.SerialNumber));
            }
        }
    }
}
