/*
 * Fills in the movie-specific parts of the shared MediaPlayer2ftUI form. Its overrides get a movie
 * player controller and a movie settings controller from the ControllerManager instance, wrap a
 * given player and settings pair in a MoviePlayerPaletteController, and report the TwoFt form
 * mode. The base class decides when these hooks run.
 */
using System.Drawing;
using LORRETOR.Controller;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Radio;
using LORRETOR.Controller.Settings;

// ReSharper disable CheckNamespace
namespace LORRETOR.UI.Forms
    // ReSharper restore CheckNamespace
{
    /// <summary>
    /// Summary description for MoviePlayerUI.
    /// </summary>
    public class MoviePlayer2ftUI : MediaPlayer2ftUI
    {
        #region Constructor

        public MoviePlayer2ftUI()
        {
            // Only adjusts the inherited panel, so it needs the base constructor, which C# runs
            // first, to have created that panel.
            InitializeComponent();
        }

        #endregion


        #region Protected methods

        protected override MediaPlayerController CreateMediaPlayerController()
        {
            return ControllerManager.GetInstance().CreateMoviePlayerController();
        }

        protected override MediaSettingsController CreateMediaSettingsController()
        {
            return ControllerManager.GetInstance().CreateMovieSettingsController();
        }

        protected override MediaPlayerPaletteController CreateMediaPlayerPaletteController(MediaPlayerController aMediaPlayerController, MediaSettingsController aMediaSettingsController)
        {

            // Passes both controllers through unchanged; the palette is built on whatever pair the
            // caller supplies.
            return new MoviePlayerPaletteController(aMediaPlayerController, aMediaSettingsController);

        }


        protected override FormMode GetMode()
        {
            // Gives the same mode as the music form; only the controllers and palette tell the two
            // apart.
            return FormMode.TwoFt;
        }

        #endregion

        #region Component designer generated code

        /// <summary>
        /// Required method for designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

            this.panel.SuspendLayout();
            this.panel.BackColor = Color.Transparent;
            this.panel.Location = new Point(49, 37);
            this.panel.Name = "panel";
            this.panel.Size = new Size(519, 419);
                                 //
            // MoviePlayerUI
            //
            AutoScaleBaseSize = new Size(5, 13);
            ClientSize = new Size(608, 481);
            Name = "MoviePlayer2ftUI";
            this.panel.ResumeLayout(false);
        }

        #endregion

    }
}
