/*
 * The full-screen TV player adds five remote actions to TvPlayerUI and shows a recording
 * indicator. The constructor registers the actions and builds the indicator. Initialize subscribes
 * to the channel player's recording events and Uninitialize removes them, so these calls must come
 * in pairs. Each recording event recomputes the indicator from TvController. Skin decides which
 * action buttons show, based on EPG and teletext availability and a machine registry value.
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
using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Forms.TenFt
{
	/// <summary>
	/// Summary description for TvPlayer10ftUI.
	/// </summary>
	public class TvPlayer10ftUI : TvPlayerUI
	{
        const string TELETEXT_BUTTON_NAME = "TELETEXT";
        const string GUIDE_BUTTON_NAME    = "GUIDE";

        private GalrozaTextControl recordingStatusTextControl;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region ctor

        public TvPlayer10ftUI()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The actions map to number keys 1 to 5. Only the channel list gets its own handler
            // here; the others register just an action, a name and a key.
            AddAction(MappedAction.ACTION_CHANNEL_LIST_TV, "CHANNEL_LIST_TV", "1", new EventHandler (OnChannelList));
            AddAction(MappedAction.ACTION_GUIDE,            GUIDE_BUTTON_NAME, "2");            
            AddAction(MappedAction.ACTION_TELETEXT,         TELETEXT_BUTTON_NAME, "3");
            AddAction(MappedAction.ACTION_RECORD_TV,        "RECORD_TV", "4" );
            AddAction(MappedAction.ACTION_RECORDED_SHOWS_TV,"RECORDED_SHOWS_TV", "5");

            // The factory builds the text control for id "76". After that, its visibility is
            // changed only by UpdateRecordingStatus.
            ControlFactory controlFactory = new ControlFactory("recordingStatus", "76");
            recordingStatusTextControl          = (GalrozaTextControl)(controlFactory.CreateTextControl());
            recordingStatusTextControl.Parent   = GetPanel();
            recordingStatusTextControl.HorizontalAlign  = System.Drawing.StringAlignment.Near;
            recordingStatusTextControl.Font     = new Font ("Arial", 36,FontStyle.Bold, GraphicsUnit.Pixel,0);            
        }
        #endregion

        #region Initialize / Uninitialize

        public override void Initialize()
        {
            base.Initialize ();

            // The handlers are added after base.Initialize and removed before base.Uninitialize. A
            // second Initialize without an Uninitialize would add each handler twice.
            // UpdateRecordingStatus runs right away because a recording may already be in
            // progress.
            channelPlayerController.RecordingStarted    += OnRecordingStarted;
            channelPlayerController.RecordingStopped    += OnRecordingStopped;
            UpdateRecordingStatus();
        }


		public override void Uninitialize()
		{
            channelPlayerController.RecordingStarted    -= OnRecordingStarted;
            channelPlayerController.RecordingStopped    -= OnRecordingStopped;
			base.Uninitialize ();
		}
        #endregion

        protected override void HandleKeyDown(object sender, KeyEventArgs e)
        {
            // Keys already handled by an earlier handler are not passed on to the base.
            if (e.Handled) return;
                        
            
            base.HandleKeyDown (sender, e);
	    }

        protected override void Skin()
        {
            base.Skin ();
            bool hideTvAndGuideButtons= false;
            string rootKeyName=RegistryAccess.PcleRootKeyName; 
            try
            {
                // The root key is swapped only for this one read and put back; if the read throws,
                // the catch puts it back.
                RegistryAccess.PcleRootKeyName = @"Software\Elreno Systems"; 
                string hideTvAndGuideButtonsValue = RegistryAccess.GetLocalMachineKey("TVCountry");
                RegistryAccess.PcleRootKeyName= rootKeyName;

                // Only a value of exactly 1 hides the guide button: "1" hides it and "0" leaves it
                // to EPG availability. A value that does not parse throws, and the catch leaves
                // the flag false.
                hideTvAndGuideButtons = Convert.ToInt32(hideTvAndGuideButtonsValue) == 1;
            }
            catch
            {
                RegistryAccess.PcleRootKeyName= rootKeyName;
            }

            // The guide button shows only when an EPG exists and the registry flag is not set. The
            // teletext button depends on TeletextController alone.
            SetActionControlVisibleProperty(GUIDE_BUTTON_NAME, EpgController.HasEpg () && !hideTvAndGuideButtons);
            SetActionControlVisibleProperty(TELETEXT_BUTTON_NAME, TeletextController.HasTeletext());
        }

        #region IDisposable implementation

        protected override void Dispose( bool disposing )
		{
            if( disposing )
            {
                if (components != null) 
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
            panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Name = "panel";
            // 
            // TvPlayer10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "TvPlayer10ftUI";
            panel.ResumeLayout(false);
            this.ResumeLayout(false);
		}
        #endregion
        void OnChannelList (object sender, EventArgs e)
        {
             // The switch is handed to TransitionHelper with the channel list action; no form is
             // opened here.
             TransitionHelper.OnSwitchToTv(MappedAction.ACTION_CHANNEL_LIST_TV);
        }

        void UpdateRecordingStatus ()
        {
            // Visibility follows the controller's current state instead of being flipped on each
            // event, so a missed or repeated event cannot leave the indicator wrong.
            recordingStatusTextControl.Visible =  TvController.IsRecording(false);
        }

        private void OnRecordingStopped(object sender, EventArgs e)
        {
            UpdateRecordingStatus();
        }

        private void OnRecordingStarted(object sender, EventArgs e)
        {
            UpdateRecordingStatus();
        }
    }
}
