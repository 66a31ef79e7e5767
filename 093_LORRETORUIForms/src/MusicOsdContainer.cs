/*
 * Extends the media display with an album art control, ID 216. The base constructor runs first,
 * then this one builds the control and runs InitializeControls again.
 */
using System.Windows.Forms;
using LORRETOR.Typedefs;
using Elreno.Spezi.Controls;
// using Elreno.Spezi.UserInterface; (no such namespace)

namespace LORRETOR.UI.Forms
{
    public class MusicOsdContainer : MediaOsdContainer
    {
        private GalrozaTextControl albumArtControl;

        public MusicOsdContainer()
        {
            InitializeComponent();
            InitializeControls();

            // It is registered only as an info control, so it appears with the info set.
            AddInfoControl(this.albumArtControl);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();

            // albumArtControl
            this.albumArtControl = new GalrozaTextControl();
            this.albumArtControl.Name = "albumArtControl";
            this.albumArtControl.ControlID = "216";
            this.albumArtControl.StretchMode = GalrozaTextStretchModes.FitHeightToRect;

            this.Name = "MusicPlayerOsdContainer";
            
            this.Controls.Add(this.albumArtControl);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
