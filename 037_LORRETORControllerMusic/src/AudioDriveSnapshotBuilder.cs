using System;
using System.Text;
using LORRETOR.Typedefs;
using LORRETOR.Controller.Browser;

namespace LORRETOR.Controller.Music
{
    /// <summary>
    /// This builder is used to create a snapshot folder of the content of 
    /// drives attached to a pc with the correct icons for each drive.
    /// </summary>
    internal class AudioDriveSnapshotBuilder : DefaultDriveSnapshotBuilder
    {
        /// <summary>
        /// Fills a <see cref="LogicalDrive"/> according to its type:
        /// - for AUDIO CD drives (play disks) a new RemovableItem is created;
        /// - for any other drive the default behaviour is executed.
        /// </summary>
        protected override void FillDrive(LogicalDrive aDrive, FolderList aFolderList, IFilterItem aFilter)
        {            
            if (aDrive.IsCdrom)
            {
                // The disc type is read from the root path, so only the media now in the drive
                // decides whether an audio-CD item is shown.
                RemovableItemType removableType = MMediaItems.GetItemType(aDrive.RootPath);
                if (removableType == RemovableItemType.itAudioCD)
                {
                    String trackString = BraviVia.Translation.LanguageManager.GetInstance().GetString("LABEL_PLAY_AUDIO_CD");
                    String displayString = String.Format("{0}({1})", trackString, aDrive.RootPath);
                    // An audio CD becomes a playable RemovableItem, not a browsable folder, and
                    // returning here keeps the default handling from adding a second entry for the
                    // same drive.
                    aFolderList.Add(new RemovableItem( aFolderList, displayString, aDrive.RootPath, removableType, aDrive.SerialNumber));
                    return;
                }
            }
            // Non-CD drives and CD drives that hold no audio CD fall through to the default
            // snapshot.
            base.FillDrive(aDrive, aFolderList, aFilter);
        }
    }
}
