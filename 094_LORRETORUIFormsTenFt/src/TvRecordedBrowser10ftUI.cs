/*
 * A browser for recorded TV shows. It plays items in full screen through the movie player
 * controller and shows the selected show in an info area. Each time the current item changes, the
 * title gets the show name and the description gets the start time, stop time and channel. Both
 * are read from a RecordedShowFormatter built from the browser's selection. When the selection is
 * not a recorded show, both fields get empty strings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LORRETOR.Typedefs;
using DateTime=System.DateTime;

using LORRETOR.Logging;
using LORRETOR.Controller;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;

using BraviVia.Translation;
using BraviVia.PMC.PMCSettingsManager;


namespace LORRETOR.UI.Forms.TenFt
{
	/// <summary>
	/// Summary description for TvRecordedBrowser10ftUI.
	/// </summary>
	public class TvRecordedBrowser10ftUI : RecordedBrowser10ftUI
	{
        #region Windows Designer stuff
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        #endregion

        #region Ctor

        public TvRecordedBrowser10ftUI()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// This property hides the base Topology behind a typed view. It yields null when the base
        /// topology is not a TvInfo10ftTopology, which CreateTopology normally prevents.
        /// </summary>
        protected TvInfo10ftTopology Topology
        {
            get { return base.Topology as TvInfo10ftTopology; }
        }

        #endregion

        #region Virtual methods
        protected override BaseFormTopology CreateTopology()
        {
            return new TvInfo10ftTopology (this);
        }

        protected override MediaPlayerController CreateMediaPlayerController()
		{
			return ControllerManager.GetInstance().CreateMoviePlayerController();
        }

		protected override ChannelMediaType GetMediaType()
		{
			return ChannelMediaType.videoChannel;
		}

        protected override void CurrentItemChanged()
        {
            base.CurrentItemChanged ();
            // If the topology is missing, the method returns after the base handling and the info
            // fields are not updated.
            if (Topology == null) return;
            Topology.SetInfoTitle(GetCurrentTask ());
            Topology.SetInfoDescription(GetCurrentShowDescription ());
        }

        protected override void PlayItem (RecordedShowItem anItem)
        {
            MediaPlayerController mediaController = GetMediaController();
            // Without a controller the base is not called either, so nothing plays. Otherwise full
            // screen is requested before base.PlayItem starts playback.
            if (mediaController == null) return;
            mediaController.StartPlayInFullScreen=true;
            base.PlayItem (anItem);
        }

        #endregion
        #region IDisposable implementation

        protected override void Dispose( bool disposing )
		{
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.Size = new System.Drawing.Size(300,300);
            this.Text = "TvRecorderBrowser10ftUI";
        }
		#endregion

        #region Helper functiond
        private string GetCurrentTask()
        {
            RecordedShowFormatter formatter = GetRecordedShowFormatter ();
            string val = string.Empty;
            if (formatter != null)
            {
                val = formatter.Name;
            }
            return val;
        }

        private string GetCurrentShowDescription()
        {
            RecordedShowFormatter formatter = GetRecordedShowFormatter();
            string val = string.Empty;
            if (formatter != null)
            {
                // The parts are joined as start, " - ", stop, a space and the channel. So start
                // 20:00, stop 21:00 and channel News read "20:00 - 21:00 News".
                val = formatter.StartTime + " - " + formatter.StopTime + " " + formatter.Channel;
            }
            return val;
        }

        private RecordedShowFormatter GetRecordedShowFormatter()
        {
            // A new formatter is built on every call from the browser's selected item. Any
            // selection that is not a RecordedShowItem, including no selection, gives null.
            RecordedShowItem item = BrowserController.SelectedItem as RecordedShowItem;
            if (item == null) return null;
            return new RecordedShowFormatter(item);
        }
        #endregion
    }
}
