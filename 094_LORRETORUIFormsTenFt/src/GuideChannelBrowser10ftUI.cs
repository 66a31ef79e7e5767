/*
 * Adapts the TV channel browser form for the program guide: it swaps in a guide-channel browser
 * controller, keeps the TV browser's skin name, and holds an EPG controller from Initialize to
 * Uninitialize. Selection changes go straight to ChangeSelectedIndex, with the selection delay set
 * to zero.
 */
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

using System.Resources;

using Elreno.Spezi;
using LORRETOR.Controller;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Tv;
using LORRETOR.Typedefs;
using LORRETOR.UI.Forms.TenFt;

using Language = BraviVia.Translation.LanguageManager;

namespace LORRETOR.UI.Forms.TenFt
{
    public class GuideChannelBrowser10ftUI : TvChannelBrowser10ftUI
    {
        private System.ComponentModel.Container components = null;

        public GuideChannelBrowser10ftUI() : base()
        {
            InitializeComponent();
            // Set after InitializeComponent so the designer setup runs first and cannot overwrite
            // this value.
            this.SelectionDelay = 0;
        }

        public override void Initialize()
        {
            base.Initialize();
            // The EPG controller is created after the base setup and released in Uninitialize
            // before the base teardown, so acquisition and release mirror each other.
            ControllerManager.GetInstance().CreateEPGController();
        }

        public override void Uninitialize()
        {
            ControllerManager.GetInstance().ReleaseController(typeof(EpgController));
            base.Uninitialize();
        }

        protected override BrowserController CreateBrowserController()
        {
            // Called by the base browser form to get its controller; this form supplies the
            // guide-channel variant.
            return ControllerManager.GetInstance().CreateGuideChannelBrowserController();
        }

        protected override void OnSelectedIndexChanged()
        {
            // Calls ChangeSelectedIndex directly instead of the base handler.
            ChangeSelectedIndex();
        }

        protected override string GetSkinName()
        {
            // Returns the parent class's skin name, so this form uses the same skin as the TV
            // channel browser.
            return "TvChannelBrowser10ftUI";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.Text = "GuideChannelBrowser10ftUI";
        }

        #endregion
    }
}
