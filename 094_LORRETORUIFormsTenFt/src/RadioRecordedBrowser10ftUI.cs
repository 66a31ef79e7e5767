/*
 * A recorded-shows browser for radio. It gives the base RecordedBrowser10ftUI a radio player
 * topology, a music/movie media player controller and the audio channel media type. It also plays
 * items without going to full screen.
 */
namespace LORRETOR.UI.Forms.TenFt
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using LORRETOR.Controller;
    using LORRETOR.Controller.Browser;
    using LORRETOR.Controller.ChannelPlayer;
    using LORRETOR.Controller.Media;
    using LORRETOR.Controller.Radio;
    using LORRETOR.Controller.Tv;
    using LORRETOR.Logging;
    using LORRETOR.Typedefs;
    using LORRETOR.UI.Docking;
    using Elreno.Spezi.Controls;

    public class RadioRecordedBrowser10ftUI : RecordedBrowser10ftUI
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;

        public RadioRecordedBrowser10ftUI() : base()
        {
            // This call is required by the WinForm Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Hides the base Topology with a typed view; it is null if the base topology is not a
        /// RadioPlayerFormTopology.
        /// </summary>
        protected RadioPlayerFormTopology Topology
        {
            get { return base.Topology as RadioPlayerFormTopology; }
        }

        protected override BaseFormTopology CreateTopology()
        {
            return new RadioPlayerFormTopology(this);
        }

        protected override MediaPlayerController CreateMediaPlayerController()
        {
            return ControllerManager.GetInstance().CreateMusicMovieController();
        }

        protected override LORRETOR.Typedefs.ChannelMediaType GetMediaType()
        {
            return ChannelMediaType.audioChannel;
        }

        protected override void PlayItem(RecordedShowItem anItem)
        {
            // With no media controller nothing is played, and base PlayItem is not called.
            MediaPlayerController controller = GetMediaController();
            if (controller == null)
            {
                return;
            }
            // The full-screen flag is cleared before base.PlayItem starts playback, so radio
            // recordings do not open in full screen.
            controller.StartPlayInFullScreen = false;
            base.PlayItem(anItem);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Size = new System.Drawing.Size(300, 300);
            this.Text = "RadioRecordedBrowser10ftUI";
        }
        #endregion
    }
}
