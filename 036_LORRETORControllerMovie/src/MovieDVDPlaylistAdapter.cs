/*
 * Keeps a DVD's playback and the shared playlist of the movie player controller in step. The
 * constructor subscribes to the playlist's current-item change and to the player's title and
 * chapter changes, and Dispose removes those handlers. StartPlaying either starts the disc and
 * rebuilds the playlist as title and chapter entries, or jumps to the entry the user picked. When
 * the player moves by itself, the matching entry is selected under a guard flag, so the playlist
 * handler does not start playback again.
 */
using System;

using LORRETOR.Logging;
using LORRETOR.Typedefs;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Media;

using BraviVia.Translation;

namespace LORRETOR.Controller.Movie
{
	/// <summary>
	/// Summary description for MovieDVDPlaylistAdapter.
	/// </summary>
	internal class MovieDVDPlaylistAdapter : IPlaylistAdapter, IDisposable
    {
        #region Data members

        static ILogger logger = Logger.GetLogger(typeof(MovieDVDPlaylistAdapter));

        private string dvdPath;
        private MoviePlayerController playerController;
        /// <summary>
        /// Is true only while OnPlayerCurrentDvdItemChanged moves the playlist index. It stops
        /// OnPlaylistCurrentItemChanged from restarting playback for a position the player already
        /// has.
        /// </summary>
        private bool ignorePlaylistItemChanged = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Both the title and the chapter events go to one handler, because both are resolved by
        /// the same search over the playlist.
        /// </summary>
        public MovieDVDPlaylistAdapter(IRemovableItem aCDItem, MoviePlayerController aController)
        {
            dvdPath = aCDItem.FullPath;
            playerController = aController;
            playerController.Playlist.CurrentItemChanged += new EmptyHandler(this.OnPlaylistCurrentItemChanged);
            playerController.Player.CurrentDvdTitleChanged += new EventHandler(this.OnPlayerCurrentDvdItemChanged);
            playerController.Player.CurrentDvdChapterChanged += new EventHandler(this.OnPlayerCurrentDvdItemChanged);
        }

        #endregion

        #region Destructors

        /// <summary>
        /// Removing handlers with new delegate instances works because delegates compare equal by
        /// target and method. Clearing playerController makes a second Dispose do nothing, and
        /// LoadDvdTitles checks for that null.
        /// </summary>
        public void Dispose()
        {
            if(playerController != null)
            {
                playerController.Playlist.CurrentItemChanged -= new EmptyHandler(this.OnPlaylistCurrentItemChanged);
                playerController.Player.CurrentDvdTitleChanged -= new EventHandler(this.OnPlayerCurrentDvdItemChanged);
                playerController.Player.CurrentDvdChapterChanged -= new EventHandler(this.OnPlayerCurrentDvdItemChanged);
                playerController = null;
            }
        }

        #endregion

        #region IPlaylistAdapter Members

        public void StartPlaying()
        {
            if(playerController.Player.IsPlaying == false)
            {
                int runningTime;
                string runningTimeExtent;
                // If the disc info cannot be read, the method returns quietly: nothing plays and
                // the playlist is left as it was.
                if(LogicalDrive.GetDiskInfo(dvdPath, out runningTime, out runningTimeExtent) == false)
                {
                    return;
                }
                playerController.Player.PlayDvd(dvdPath, 0, runningTime, runningTimeExtent);
                // The playlist is rebuilt only after PlayDvd, because title and chapter counts are
                // read from the running player.
                LoadDvdTitles();
            }
            else
            {
                // While the disc is already playing, the selected entry decides where to go. A
                // chapter entry jumps to its title and chapter, a title entry jumps to chapter 0
                // of that title, and any other entry uses the playlist index as the title number.
                IItem item = playerController.Playlist.CurrentItem;
                if(item is IChapterItem)
                {
                    IChapterItem chapterItem = (IChapterItem)item;
                    playerController.Player.NavigateTo(chapterItem.Title, chapterItem.Chapter);
                }
                else if(item is ITitleItem)
                {
                    ITitleItem titleItem = (ITitleItem)item;
                    playerController.Player.NavigateTo(titleItem.Title, 0);
                }
                else
                {
                    playerController.Player.CurrentTitle = playerController.Playlist.CurrentIndex;
                }
            }
        }

        #endregion

        #region Events handling


        /// <summary>
        /// Selects the first chapter entry whose title and chapter match the player's position.
        /// With the layout from LoadDvdTitles for two titles of three chapters each, title 1
        /// chapter 2 sits at index 7: title 0 at 0, its chapters at 1 to 3, title 1 at 4, its
        /// chapters at 5 to 7. If no chapter entry matches, the player's title number itself
        /// becomes the playlist index.
        /// </summary>
        private void OnPlayerCurrentDvdItemChanged(object sender, EventArgs e)
        {
            for(int i=0; i<playerController.Playlist.Count; i++)
            {
                IItem item = playerController.Playlist[i];
                if(item != null && item is IChapterItem)
                {
                    IChapterItem cur = (IChapterItem)item;
                    if(cur.Title == playerController.Player.CurrentTitle &&  cur.Chapter == playerController.Player.CurrentChapter)
                    {
                        ignorePlaylistItemChanged = true;
                        playerController.Playlist.CurrentIndex = i;
                        ignorePlaylistItemChanged = false;
                        return;
                    }
                }
            }

            ignorePlaylistItemChanged = true;
            playerController.Playlist.CurrentIndex = playerController.Player.CurrentTitle; 
            ignorePlaylistItemChanged = false;
        }

        /// <summary>
        /// The existence check comes before the guard flag, so an empty selection is logged even
        /// during a guarded change. Only user-driven changes reach the restart through the playback
        /// controller.
        /// </summary>
        private void OnPlaylistCurrentItemChanged()
        {
            if (!playerController.Playlist.ExistsCurrentItem)
            {
                logger.Debug("No DVD is selected for playback.");
                return;
            }

            if(ignorePlaylistItemChanged)
            {
                return;
            }

            playerController.Playback.StartPlaying();
        }

        /// <summary>
        /// Both null checks cover a Dispose or player teardown that happened while PlayDvd was
        /// running.
        /// </summary>
        private void LoadDvdTitles()
        {
            // if the player was destroyed before this step (user), then do nothing
            if(playerController == null)
            {
                return;
            }
            if(playerController.Player == null)
            {
                return;
            }

            int titlesCount = playerController.Player.GetTitlesCount();
            // A disc that reports no titles leaves the old playlist untouched.
            if (titlesCount == 0)
            {
                return;
            }

            string titleLabel = LanguageManager.GetInstance().GetString("TITLE") + " ";
            string chapterLabel = LanguageManager.GetInstance().GetString("CHAPTER") + " ";

            playerController.Playlist.Clear();
            logger.Debug("");
            logger.Debug(" Title  Chapters");
            logger.Debug("-----------------");
            for (int i=0; i<titlesCount; i++)
            {
                // Entries show 1-based numbers but store 0-based Title and Chapter values. The
                // label already ends in a space and the format adds one more, so the title reads
                // as the translated word, two spaces, then the number. Chapter entries are
                // indented by four spaces under their title.
                TitleItem item = new TitleItem(string.Format("{0} {1}", titleLabel, i+1));
                item.Title = i;
                playerController.Playlist.Add(item);


                int chaptersCount = playerController.Player.GetChaptersCount(i);
                logger.Debug(string.Format(" {0}        {1} ", i+1, chaptersCount));
                for(int j=0; j<chaptersCount; j++)
                {
                    ChapterItem chapter = new ChapterItem(string.Format("    {0} {1}", chapterLabel, j+1));
                    chapter.Title = i;
                    chapter.Chapter = j;
                    playerController.Playlist.Add(chapter);
                }
            }
            logger.Debug("");

            // Selects the entry for the player's current position in the new list, passing null
            // sender and arguments because the handler uses neither.
            OnPlayerCurrentDvdItemChanged(null, null);
        }
        #endregion
        
    }
}
