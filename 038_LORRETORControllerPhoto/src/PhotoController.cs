/*
 * Static entry points that build the top folders of the photo browser, each titled with a
 * translated string. They cover the desktop's photos folder, a snapshot of CD/DVD drives, the date
 * hierarchy, slideshow playlists, albums, last imported items and all images. Each folder is
 * created with a null parent.
 */
using System;

using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.Translation;

using LORRETOR.Typedefs;

using LORRETOR.Controller.Browser;

using LORRETOR.Controller.Base;

namespace LORRETOR.Controller.Photo
{
    public class PhotoController : BaseController
    {
        public static IFolder GetMyPhotos()
        {
            MyDesktopFolder documents = new MyDesktopFolder(null, FileExtensionFilter.GetPhotoFilter());
            return documents.GetMyPhotos();
        }

        public static IFolder GetSnapshotOfRemovableItems()
        {
            String title = LanguageManager.GetInstance().GetString("LABEL_CD_DVD");

            // CDDriveSnapshotBuilder limits the snapshot to CD/DVD drives with an existing root.
            // The last argument is null.
            return new MyDrivesFolder(null, title, new CDDriveSnapshotBuilder(), null);
        }

        public static IFolder GetPhotosByDate()
        {
            return new YearsQuery(null, LanguageManager.GetInstance().GetString("PHOTO_BROWSE_DATE"));
        }

        public static IFolder GetAllPhotoPlaylists()
        {
            // Playlists are queried with the combined Image | Audio flag. Albums and the other
            // lists pass Image alone.
            return new MediaPlaylists(null, LanguageManager.GetInstance().GetString("PHOTO_BROWSE_SLIDESHOWS"), MediaItemType.Image | MediaItemType.Audio);
        }

        public static IFolder GetAllPhotoAlbums()
        {
            return new MediaAlbums(null, LanguageManager.GetInstance().GetString("PHOTO_BROWSE_ALBUMS"), MediaItemType.Image);
        }

        public static IFolder GetNewPhotos()
        {
            return new LastImportedMediaItems(null, LanguageManager.GetInstance().GetString("PHOTO_BROWSE_LAST_IMPORTED"), MediaItemType.Image);
        }

        public static IFolder GetAllPhotos()
        {
            return new Browser.MediaItems(null, LanguageManager.GetInstance().GetString("PHOTO_BROWSE_ALL"), MediaItemType.Image);
        }
    }
}
