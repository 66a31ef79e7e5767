/*
 * Static entry points that build the folders the music browser shows. These cover desktop and
 * drive snapshots, database views of playlists, genres, artists, albums and songs, and lookups for
 * a named playlist or an inserted audio CD. Each call creates a new folder object, and the
 * database-backed ones take a localized display name and a media item type. The nested
 * MediaArtists folder turns artist query results into per-artist album folders.
 */
using System;
using System.Collections;
using BraviVia.OOF;
using LORRETOR.Typedefs;
using BraviVia.PMC.Base.MediaItems;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Browser;
using LORRETOR.Logging;

namespace LORRETOR.Controller.Music
{	
	public class MusicController : BaseController
    {
        /// <summary>
        /// Database folder that lists artists for one media type, turning each result into an
        /// AlbumByArtist child.
        /// </summary>
        private class MediaArtists : DbFolder
        {
            private MediaItemType mediaItemType;

            public MediaArtists(IFolder parent, string name, MediaItemType mediaType)
                : base(parent, name)
            {
                this.mediaItemType = mediaType;
            }

            protected override IQuery CreateQuery()
            {
                IQuery query = new ArtistQuery(base.DisplayName, this.mediaItemType);
                // Artists are requested in descending order.
                query.Sorting = QuerySortType.descending;

                return query;
            }

            /// <summary>
            /// Results that are not Artist objects are skipped.
            /// </summary>
            protected override void ProcessItem(AbstractPersistentObject item, ArrayList list)
            {
                Artist artist = item as Artist;

                if (artist == null)
                {
                    return;
                }

                String name = artist.Name;

                if (name == null || name.Length == 0)
                {
                    name = BraviVia.Translation.LanguageManager.GetInstance().GetString("UNNAMED_ARTIST");
                }

                // The display name may be the localized placeholder, but the raw artist.Name,
                // possibly null or empty, is still passed on as the second argument.
                list.Add(new AlbumByArtist(this,name, artist.Name, null, this.mediaItemType));
            }
        }

		public static IFolder GetMyMusic()
		{
            MyDesktopFolder desktop = new MyDesktopFolder(new AudioDriveSnapshotBuilder(), FileExtensionFilter.GetMusicFilter());

            // When an audio CD is present the user lands on My Computer, where the CD appears,
            // otherwise on My Music. Passing string.Empty makes GetAudioCD accept any audio CD.
            return GetAudioCD(string.Empty) == null ? desktop.GetMyMusic() : desktop.GetMyComputer(FileExtensionFilter.GetMusicFilter());
		}

		public static IFolder GetAllMusicPlaylists()
		{
            return new MediaPlaylists(null, BraviVia.Translation.LanguageManager.GetInstance().GetString("LABEL_MUSIC_PLAYLISTS"), MediaItemType.AudioPlaylist);
		}

		public static IFolder GetAllMusicGenres()
		{
            return new MediaGenres(null, BraviVia.Translation.LanguageManager.GetInstance().GetString("LABEL_MUSIC_GENRES"), MediaItemType.Audio);
		}

        public static IFolder GetAllMusicArtists()
        {
            return new MediaArtists(null, BraviVia.Translation.LanguageManager.GetInstance().GetString("LABEL_MUSIC_ARTISTS"), MediaItemType.Audio);
        }

		public static IFolder GetAllMusicAlbums()
		{
            return new MediaAlbums(null, BraviVia.Translation.LanguageManager.GetInstance().GetString("LABEL_MUSIC_ALBUMS"), MediaItemType.Audio);
		}

        /// <summary>
        /// <para>Gets a folder that contains all songs.</para>
        /// </summary>
        public static IFolder GetAllSongs()
        {
            return new MediaItems(null, BraviVia.Translation.LanguageManager.GetInstance().GetString("LABEL_MUSIC_SONG_TITLES"), MediaItemType.Audio);
        }

        public static IFolder GetNewSongs()
        {
            return new LastImportedMediaItems(null, BraviVia.Translation.LanguageManager.GetInstance().GetString("LABEL_MUSIC_LAST_IMPORTED"), MediaItemType.Audio);
	    }

		public static IFolder GetPlaylist(string aPlaylistName)
		{
            // All playlists are loaded and scanned by display name, and the first exact,
            // case-sensitive match wins.
            IFolder myPlaylists = new MediaPlaylists(null, "All playlists", MediaItemType.AudioPlaylist);
			IFolder playList = null;
			foreach (IFolder item in myPlaylists.Subitems)
			{
				if (aPlaylistName == item.DisplayName)
				{
					playList = item;
					break;
				}
			}

		
			if (playList == null)
			{
				// An unknown name yields an empty, unnamed list rather than null.
				playList = new ConcreteFolderList(null, "");
			}

			return playList;
		}

		public static IFolder GetSnapshotOfRemovableItems()
		{
            string label = BraviVia.Translation.LanguageManager.GetInstance().GetString("LABEL_CD_DVD");
            // AudioDriveSnapshotBuilder shows audio CDs as playable items and handles other drives
            // the default way.
            return new MyDrivesFolder(null, label, new AudioDriveSnapshotBuilder(), null);
        }

        public static IFolder GetSnapshotOfOnlyRemovableItems()
        {
            string label = BraviVia.Translation.LanguageManager.GetInstance().GetString("LABEL_CD_DVD");
            // OnlyAudioCDDriveSnapshotBuilder lists CD-ROM drives only.
            return new MyDrivesFolder(null, label, new OnlyAudioCDDriveSnapshotBuilder(), null);
        }

        /// <summary>
        /// Returns the first audio CD when filter is null or empty, otherwise the audio CD whose
        /// FullPath equals filter exactly, for example "D:\". It returns null when none matches,
        /// and each call takes a fresh drive snapshot.
        /// </summary>
        public static IItem GetAudioCD(string filter)
        {
            IFolder folder = GetSnapshotOfRemovableItems();
            IRemovableItem item;

            foreach (IItem clone in folder.Subitems)
            {
                item = clone as IRemovableItem;

                if (item != null && item.ItemType == RemovableItemType.itAudioCD)
                {
                    if ((filter == null) || (filter == string.Empty))
                    {
                        return clone;
                    }
                    else
                    {
                        if (clone.FullPath == filter)
                            return clone;
                    }
                }
            }

            return null;
        }       
	}
}
