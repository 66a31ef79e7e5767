/*
 * Stop logic for movies: before the base stop runs, it resets the fast-play speed to normal and
 * stops the movie player.
 */
using LORRETOR.Controller.Media;
using LORRETOR.DSPC.Facade;

namespace LORRETOR.Controller.Movie
{
	/// <summary>
	/// Summary description for MoviePlaybackController.
	/// </summary>
	internal class MoviePlaybackController : PlaybackController
    {
        #region Constructor

        public MoviePlaybackController(MoviePlayerController aPlayerController) : base(aPlayerController)
        {
        }

        #endregion


        #region Overrides

        protected override void DoStopPlaying()
        {
            // preview. might cause an exception
            PlayerController.Player.FastSpeed = 1.0;
            // call base. resets the player.
            PlayerController.Player.Stop();
            // Runs after the player is already stopped and back at normal speed.
            base.DoStopPlaying ();
        }

        #endregion


        #region Properties

        /// <summary>
        /// Hides the base property with the movie type, so the movie-only FastSpeed is reachable.
        /// The constructor accepts only a MoviePlayerController, so the cast matches what was
        /// passed in.
        /// </summary>
        private MoviePlayerController PlayerController
        { 
            get{ return base.PlayerController as MoviePlayerController; }
        }

        #endregion
        
    }
}
