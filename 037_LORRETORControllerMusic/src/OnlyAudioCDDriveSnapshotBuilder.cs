/*
 * Drive snapshot builder that lists CD-ROM drives only and never calls the base fill. An audio
 * disc becomes a playable RemovableItem labelled with the localized play text plus the root, for
 * example "<text>(D:\)". Any other CD-ROM whose root directory exists becomes a FileFolder named
 * by volume label and root and filtered to music files.
 */
using System;
using System.Text;
using LORRETOR.Typedefs;
using LORRETOR.Controller.Browser;

namespace LORRETOR.Controller.Music
{	
	internal class OnlyAudioCDDriveSnapshotBuilder : DefaultDriveSnapshotBuilder
	{
		protected override void FillDrive(LogicalDrive aDrive, FolderList aFolderList, IFilterItem aFilter)
		{   
            if (aDrive.IsCdrom)
            {
                RemovableItemType removableType = MMediaItems.GetItemType(aDrive.RootPath);
                String itemLabel = null;

                if (removableType == RemovableItemType.itAudioCD)
                {
                    itemLabel = BraviVia.Translation.LanguageManager.GetInstance().GetString("LABEL_PLAY_AUDIO_CD");
                    aFolderList.Add(new RemovableItem( aFolderList, itemLabel + "(" + aDrive.RootPath + ")", aDrive.RootPath, removableType, aDrive.SerialNumber ));
                }
                else
                {
                    // A CD-ROM drive whose root directory does not exist adds nothing.
                    if (System.IO.Directory.Exists(aDrive.RootPath))
                    {
                        itemLabel = (aDrive.Label);
                        aFolderList.Add(new FileFolder(aFolderList, itemLabel + "(" + aDrive.RootPath + ")", aDrive.RootPath, FileExtensionFilter.GetMusicFilter()));
                    }
                }
            }
		}
	}
}
