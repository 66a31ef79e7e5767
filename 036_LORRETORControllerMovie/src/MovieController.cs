/*
 * Builds the browsable folders of the movie section. Each static method creates a new folder
 * object with no parent, usually titled by a translated label. The folders cover video items,
 * video genres, video playlists, recently imported videos, movie files on the desktop and the
 * CD/DVD drives. GetPlaylist is the one lookup: it scans all video playlists by name and never
 * returns null.
 */
using BraviVia.PMC.Base.MediaItems;
using BraviVia.Translation;

using LORRETOR.Controller.Base;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Media;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Movie
{
	/// <summary>
	/// Summary description for MovieController.
	/// </summary>
	public class MovieController : BaseController
    {
        #region Methods

        /// <summary>
        /// Creates a desktop folder limited by the movie extension filter and asks it for the movie
        /// folder. The desktop folder itself is not kept.
        /// </summary>
        public static IFolder GetMyMovies()
        {
            MyDesktopFolder folder = new MyDesktopFolder(null, FileExtensionFilter.GetMovieFilter());
            return folder.GetMyMovies();
        }

        public static IFolder GetAllMovies()
        {
            string label = LanguageManager.GetInstance().GetString("LABEL_ALL_MOVIES");
            return new Browser.MediaItems(null, label, MediaItemType.Video);
        }

        public static IFolder GetAllMovieGenres()
        {
            string label = LanguageManager.GetInstance().GetString("LABEL_MOVIE_GENRES");
            return new Browser.MediaGenres(null, label, MediaItemType.Video);            
        }

        public static IFolder GetAllMoviePlaylists()
        {
            string label = LanguageManager.GetInstance().GetString("LABEL_MOVIE_PLAYLISTS");
            return new MediaPlaylists(null, label, MediaItemType.VideoPlaylist);            
        }

        public static IFolder GetNewMovies()
        {
            string label = LanguageManager.GetInstance().GetString("LABEL_MOVIE_LAST_IMPORTED");
            return new LastImportedMediaItems(null, label, MediaItemType.Video);
        }

        /// <summary>
        /// Finds a video playlist by exact, case-sensitive display name among all video playlists.
        /// When names repeat, the first match wins. The lookup folder's fixed title never reaches
        /// the caller, because only a subitem or an empty list is returned.
        /// </summary>
        public static IFolder GetPlaylist(string aPlaylistName)
        {
            // find the playlist
            IFolder playlist = new MediaPlaylists(null, "All playlists", MediaItemType.VideoPlaylist);
            IFolder requestedPlaylist = null;
            foreach(IFolder subitem in playlist.Subitems)
            {
                if(aPlaylistName == subitem.DisplayName)
                {
                    requestedPlaylist = subitem;
                    break;
                }
            }

            // if we havent found the playlist
            // return the empty one
            if(requestedPlaylist == null)
            {
                // With no match, the result is an empty untitled list rather than null, so callers
                // can use the result without a null check.
                requestedPlaylist = new ConcreteFolderList(null, "");
            }
           
            // return result
            return requestedPlaylist;
        }

        public static IFolder GetSnapshotOfRemovableItems()
        {
            string label = LanguageManager.GetInstance().GetString("LABEL_CD_DVD");
            // The VCD builder keeps only CD-ROM drives. It turns each one into either a playable
            // disc item or a folder of movie files.
            IDriveSnapshotBuilder builder = new VCDDriveSnapshotBuilder();
            return new MyDrivesFolder(null, label, builder, null);
        }


        #endregion

    }
}
