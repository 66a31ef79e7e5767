/*
 * Plays movie files from the shared playlist of the movie player controller. StartPlaying plays
 * the full path of the current item. Choosing another item restarts playback through the playback
 * controller. When the player finishes a file, the playlist moves to the next item, and the
 * resulting item-change event starts that file. Dispose removes both handlers and clears the
 * controller reference.
 */
using System;

using LORRETOR.Logging;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Media;

namespace LORRETOR.Controller.Movie
{
	/// <summary>
	/// Summary description for MovieFilePlaylistAdapter.
	/// </summary>
	internal class MovieFilePlaylistAdapter : IPlaylistAdapter, IDisposable
    {
        #region Data members

        static ILogger logger = Logger.GetLogger(typeof(MovieFilePlaylistAdapter));

        private MoviePlayerController playerController;

        #endregion

        #region Constructors

        public MovieFilePlaylistAdapter(MoviePlayerController aController)
        {
            playerController = aController;
            playerController.Playlist.CurrentItemChanged += new EmptyHandler(this.OnPlaylistCurrentItemChanged);
            playerController.Player.FileCompleted += new EventHandler(this.OnPlayerFileCompleted);
        }

        #endregion

        #region Destructors

        /// <summary>
        /// Clearing the controller reference makes repeated calls harmless.
        /// </summary>
        public void Dispose()
        {
            if(playerController != null)
            {
                playerController.Playlist.CurrentItemChanged -= new EmptyHandler(this.OnPlaylistCurrentItemChanged);
                playerController.Player.FileCompleted -= new EventHandler(this.OnPlayerFileCompleted);
                playerController = null;
            }
        }

        #endregion

        #region IPlaylistAdapter Members

        public void StartPlaying()
        {
            // With no current item, nothing is played; the call only logs and returns.
            if (!playerController.Playlist.ExistsCurrentItem)
            {
                logger.Debug("No movie file is selected for playback.");
                return;
            }

            string filePath = playerController.Playlist.CurrentItem.FullPath;
            logger.Debug("Start playback of the movie file=" + filePath);
            playerController.Player.Play(filePath);
        }

        #endregion


        #region Events handling


        private void OnPlaylistCurrentItemChanged()
        {
            if (!playerController.Playlist.ExistsCurrentItem)
            {
                logger.Debug("No movie file is selected for playback.");
                return;
            }

            playerController.Playback.StartPlaying();
        }

        /// <summary>
        /// Advances the playlist without starting playback here. Playback follows from the
        /// CurrentItemChanged handler, provided the playlist reports a current item after the move.
        /// </summary>
        private void OnPlayerFileCompleted(object sender, EventArgs e)
        {
            playerController.Playlist.NextItem();
        }
        #endregion
        
    }
}
