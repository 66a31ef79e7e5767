using System;

using LORRETOR.DSPC.Facade;

using LORRETOR.Controller.Media;

namespace LORRETOR.Controller.Photo
{
	/// <summary>
	/// The class responsible of controlling the playback of slide shows.
	/// </summary>
	internal class PhotoPlaybackController : PlaybackController
    {
        #region Construction

        public PhotoPlaybackController(PhotoPlayerController aPlayerController)
            : base( aPlayerController )
        { }

        #endregion

        #region PlaybackController

        protected override void OnPositionChanged()
        { }

        /// <summary>
        /// Stopping first means a paused player starts again from the new playlist instead of
        /// resuming the old one.
        /// </summary>
        protected override void DoStartPlaying()
        {
            // In case the player is still playing stop it first. In case the player is paused it does stop
            // playback instead of resuming playback - not the desired behavior.
            if( PlayerController.IsPlaying )
                DoStopPlaying();

            base.DoStartPlaying();
        }

        protected override void DoStopPlaying()
        {
            try
            {
                // Stop failures are only logged, so the base stop logic still runs and the
                // controller state stays consistent.
                PlayerController.Stop();
            }
            catch( Exception x )
            {
                Logging.Logger.GetLogger().Error( "Stopping the playback of the photos has failed! Exception=" + x );
            }

            base.DoStopPlaying();
        }

        /// <summary>
        /// Optimization for the "Pause" command as sent from the Media Player or the CC:
        /// Pause requests that have arrived during slide changes are lost, since the
        /// Photo Player is busy and cannot accept new commands.
        /// So requests coming from Remote Control arrive but in no way can the DSPC library accept them...
        /// Check if pause is actually needed by querying the DSPC library.
        /// </summary>
        protected override void DoPause()
        {
            // Skipping pause when the player is not playing avoids sending a command it cannot
            // accept.
            if( !PlayerController.IsPlaying )
                return;

            base.DoPause();
        }
        #endregion

        #region Utils

        /// <summary>
        /// Returns null if the base player controller is not a PhotoPlayerController.
        /// </summary>
        private PhotoPlayerController PlayerController { get { return base.PlayerController as PhotoPlayerController; } }

        #endregion
    }
}
