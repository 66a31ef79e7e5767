/*
 * Specializes the channel browser form for TV. It supplies a TV controller as the channel player,
 * a TV player topology and a recording check. It also holds a scheduled-recording controller
 * between Initialize and Uninitialize. Any stored action passed in is replaced by null before it
 * reaches the base class.
 */
using System.ComponentModel;

using System.Windows.Forms;

using System.Resources;


using Elreno.Spezi;
using Elreno.Spezi.Controls;

using LORRETOR.Logging;
using LORRETOR.Controller;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Tv;
using LORRETOR.Typedefs;
using LORRETOR.UI.Forms.TenFt;

using Language = BraviVia.Translation.LanguageManager;

namespace LORRETOR.UI.Forms.TenFt
{
    public class TvChannelBrowser10ftUI : ChannelBrowser10ftUI
    {
        private System.ComponentModel.IContainer components = null;

        public TvChannelBrowser10ftUI() : base()
        {
            this.InitializeComponent();
        }

        public override void Initialize()
        {
            base.Initialize();
            // Created after the base setup and released in Uninitialize before the base teardown,
            // so the two calls mirror each other.
            ControllerManager.GetInstance().CreateScheduledRecordingController();
        }

        public override void Uninitialize()
        {
            ControllerManager.GetInstance().ReleaseController(typeof(ScheduledRecordingController));
            base.Uninitialize();
        }

        public override void SetStoredAction(string aStoredAction)
        {
            // The argument is discarded, so the base class always receives null as the stored
            // action.
            base.SetStoredAction(null);
        }

        protected override BaseFormTopology CreateTopology()
        {
            // The same topology type is used by the guide more-info form.
            return new TvPlayerFormTopology(this);
        }

        protected override ChannelPlayerController CreateChannelPlayerController()
        {
            // The base class calls this to get its channel player; here it is the TV controller.
            return ControllerManager.GetInstance().CreateTvController();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override bool IsRecording()
        {
            // The base class uses this as its recording check; it passes false to
            // TvController.IsRecording.
            return TvController.IsRecording(false);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
