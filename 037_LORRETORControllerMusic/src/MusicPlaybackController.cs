/*
 * Playback controller for music that resets the audio player's speed to normal on stop, stops the
 * player, then runs the base stop logic.
 */
using LORRETOR.Controller.Media;
using LORRETOR.DSPC.Facade;

namespace LORRETOR.Controller.Music
{
	/// <summary>
	/// Playback controller for the <see cref="MusicPlayerController"/>.
	/// </summary>
	public class MusicPlaybackController : PlaybackController
	{
        /// <summary>
        /// Casts the base controller, yielding null if it is not a MusicPlayerController.
        /// </summary>
        private MusicPlayerController PlayerController
        {
            get { return base.PlayerController as MusicPlayerController; }
        }

        public MusicPlaybackController(MusicPlayerController aPlayerController)
            : base(aPlayerController)
		{
		}

        #region LORRETOR.Controller.Media.PlaybackController

        protected override void DoStopPlaying()
        {
            // The speed is reset before Stop so the next play starts at 1.0.
            this.PlayerController.Player.FastSpeed = 1.0;
            this.PlayerController.Player.Stop();

            base.DoStopPlaying();
        }

        #endregion
    }
}
