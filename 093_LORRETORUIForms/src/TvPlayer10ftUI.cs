/*
 * TV player form for the 10-ft mode that registers five numbered remote actions and holds a
 * channel browser controller from Initialize until Uninitialize. Skinning hides the guide and
 * teletext buttons when no EPG or teletext is reported. Opening the channel list points the
 * browser controller at a new TV channels folder and preselects the playing channel before the
 * action is passed on, so Initialize must run before that handler.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi;
using LORRETOR.Controller;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Settings;
using LORRETOR.UI.Palettes;
using BraviVia.Translation;
using Elreno;

namespace LORRETOR.UI.Forms
{
    public class TvPlayer10ftUI : TvPlayerUI
    {
        private const String TELETEXT_BUTTON_NAME = "TELETEXT";
        private const String GUIDE_BUTTON_NAME = "GUIDE";

        private ChannelBrowserController channelFolderController;
        private System.ComponentModel.IContainer components = null;

        public TvPlayer10ftUI()
        {
            InitializeComponent();
            // Each call binds an action to a button name and a key label; only the channel list
            // and recorded shows entries are given a handler here.
            AddAction(MappedAction.ACTION_CHANNEL_LIST_TV,"CHANNEL_LIST_TV","1", new EventHandler(OnChannelList));
            AddAction(MappedAction.ACTION_GUIDE,GUIDE_BUTTON_NAME,"2");
            AddAction(MappedAction.ACTION_TELETEXT,TELETEXT_BUTTON_NAME,"3");
            AddAction(MappedAction.ACTION_RECORD_TV,"RECORD_TV","4");
            AddAction(MappedAction.ACTION_RECORDED_SHOWS_TV,"RECORDED_SHOWS_TV","5", new EventHandler(OnBrowseRecordedShows));
        }

        public override void Initialize()
        {
            base.Initialize();
            channelFolderController = ControllerManager.GetInstance().CreateChannelBrowserController();
        }

        public override void Uninitialize()
        {
            // Released by its runtime type through the same manager that created it; with the
            // field still null, as before Initialize, this line throws, so Uninitialize must
            // follow Initialize.
            ControllerManager.GetInstance().ReleaseController(channelFolderController.GetType());
            this.channelFolderController = null;
            base.Uninitialize();
        }

        protected override FormMode GetMode()
        {
            return FormMode.TenFt;
        }

        protected override void HandleKeyDown(object sender, KeyEventArgs e)
        {
            // Keys already marked handled stop here and never reach the base handling.
            if(e.Handled)
            {
                return;
            }
            base.HandleKeyDown(sender,e);
        }

        protected override void Skin()
        {
            base.Skin();
            // Applied after base skinning, using the same button names the actions were added
            // under.
            SetActionControlVisibleProperty(GUIDE_BUTTON_NAME,EpgController.HasEpg());
            SetActionControlVisibleProperty(TELETEXT_BUTTON_NAME, TeletextController.HasTeletext());
        }

        protected override void Dispose(bool disposing)
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Name = "panel";
            // 
            // TVPlayer10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "TvPlayer10ftUI";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        
        private void OnChannelList(object sender, EventArgs e)
        {
            // Replaces the browser's current folder with a new one each time the list is opened.
            channelFolderController.CurrentFolder = new TvChannelFolder(LanguageManager.GetInstance().GetString("TV_CHANNELS"),true);
            // The playing channel and its translated active list name decide which item the
            // browser shows as selected.
            channelFolderController.PreSelectItem(channelPlayerController.CurrentChannelItem,ChannelPlayerController.TranslateDeviceName(channelPlayerController.ActiveChannelList));
            OnAction(sender,e);
        }

        private void OnBrowseRecordedShows(object sender, EventArgs e)
        {
            OnAction(sender, e);
        }
    }
}
