using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Elreno;
using Elreno.Spezi;
// using BraviVia.Modular; (no such namespace)
// using BraviVia.Drawing; (no such namespace)
using BraviVia.QUASL;
using LORRETOR.UI.FX;
using LORRETOR.Controller;
using LORRETOR.Controller.Browser;
using BraviVia.PMC.Base.IPC;
using LORRETOR.Controller.ChannelPlayer;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Controller.Settings;
using BraviVia.Translation;
using System.Diagnostics;

namespace LORRETOR.UI.Forms
{
#if TV_FAVORITES_BROWSER // an older version: the built TvChannelBrowser2ftUI holds the favourites-list logic itself and keeps SelectItem, browserController, channelsList and UpdateListView private; ChannelListNode, below, is built
    public class TvFavoritesBrowser2ftUI : TvChannelBrowser2ftUI
    {

        private WinTreeView favoritesTree;
        private System.ComponentModel.IContainer components = null;
        
        public TvFavoritesBrowser2ftUI()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            base.Initialize();
            UpdateFavoritesTree();
        }

        public override void Uninitialize()
        {
            base.Uninitialize();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected virtual void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (MappedKey.PARENT.IsEqual(e) || MappedKey.HOME.IsEqual(e))
            {
                OnClosedForm(sender, e);
            }
            base.OnKeyDown(e);
        }

        protected override void SelectItem(object sender, EventArgs e)
        {
            // sel is null when nothing or the root node is selected; the active list is then left
            // unchanged.
            ChannelListNode sel = favoritesTree.SelectedNode as ChannelListNode;
            if (sel != null)
            {
                try
                {
                    LORRETOR.Controller.Tv.TvController tc = LORRETOR.Controller.ControllerManager.GetInstance().CreateTvController();
                    tc.ActiveChannelList = sel.ListName;
                    // Released right after use so the controller is not held across the base
                    // selection.
                    LORRETOR.Controller.ControllerManager.GetInstance().ReleaseController(typeof(LORRETOR.Controller.Tv.TvController));
                }
                catch (Exception e2)
                {
                    PTrace.WriteLine("Exeption " + e2.GetType().ToString() + " setting list name: " + e2.Message + e2.StackTrace, TraceLevel.Error);
                }
            }
            // Runs even when setting the list failed, so the selection still goes through.
            base.SelectItem(sender, e);
        }

        /// <summary>
        /// Fills the tree from scratch, so calling it twice would add a second root.
        /// </summary>
        private void UpdateFavoritesTree()
        {
            //Erst mal ein bisschen boese sein, und direkt zum Wurzelordner navigieren
            while (browserController.TVChannelsFolder.Parent != null)
            //Rueckwaerts zu Wurzelordner navigieren
            {
                // Walks the browser controller up to the top folder; this changes its current
                // folder for every other user of it.
                browserController.TVChannelsFolder = browserController.TVChannelsFolder.Parent;
            }

            // Null when the selected item is not a channel; LookForChannel then gets null.
            ChannelItem ci = browserController.SelectedItem as ChannelItem;
            TreeNode selectedNode = null;
            TreeNode root = favoritesTree.Nodes.Add(LanguageManager.GetInstance().GetString("TV_CHANNEL_LISTS"));
            bool foundChannel = false;
            foreach (IItem i in browserController.TVChannelsFolder.Subitems)
            {
                ChannelFolder cf = i as ChannelFolder;
                if (cf != null)
                {
                    int index = root.Nodes.Add(new ChannelListNode(cf));
                    // A list is preselected only if it is the active list and also holds the
                    // current channel.
                    if ((cf.ListName == browserController.ActiveTvChannelList) && cf.LookForChannel(ci))
                    {
                        selectedNode = root.Nodes[index];
                        foundChannel = true;
                    }
                }
            }
            if (!foundChannel)
            {
                // Falls back to the list whose text matches the translated all-channels name;
                // stays null if none matches.
                selectedNode = GetAllChannelsNode(root);
            }
            if (selectedNode != null)
            {
                favoritesTree.SelectedNode = selectedNode;
                // The fallback node is always a direct child of root, so this cast does not yield
                // null here.
                ChannelFolder cdf = (selectedNode as ChannelListNode).ChannelFolder;
                if (cdf != null)
                {
                    UpdateListView(channelsList, cdf);
                }
            }
            favoritesTree.ExpandAll();
        }

        /// <summary>
        /// Matches by display text only, so it depends on the folder name and the translation being
        /// the same string.
        /// </summary>
        private TreeNode GetAllChannelsNode(TreeNode aRoot)
        {
            if (aRoot == null)
            {
                return null;
            }
            foreach (TreeNode tn in aRoot.Nodes)
            {
                TreeNode foo;
                if (tn.Text == LanguageManager.GetInstance().GetString("ALL_TV_CHANNELS"))
                {
                    foo = tn;
                    return foo;
                }
            }
            return null;
        }

        private void OnNodeSelect(object sender, TreeViewEventArgs e)
        {
            // The root node is a plain TreeNode and is ignored here.
            ChannelListNode cln = e.Node as ChannelListNode;
            if (cln == null)
            {
                return;
            }
            ChannelFolder cf = cln.ChannelFolder;
            if (cf == null)
            {
                return;
            }
            UpdateListView(channelsList, cf);
        }
        
        private void InitializeComponent()
        {
            this.favoritesTree = new WinTreeView();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // channelsList
            // 
            this.channelsList.Location = new System.Drawing.Point(168, 40);
            this.channelsList.Name = "channelsList";
            // 
            // inputsList
            // 
            this.inputsList.Location = new System.Drawing.Point(168, 272);
            this.inputsList.Name = "inputsList";
            // 
            // channelsLabel
            // 
            this.channelsLabel.Location = new System.Drawing.Point(168, 8);
            this.channelsLabel.Name = "channelsLabel";
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 144;
            // 
            // panel
            // 
            this.panel.Controls.Add(this.favoritesTree);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(320, 352);
            this.panel.Controls.SetChildIndex(this.favoritesTree, 0);
            this.panel.Controls.SetChildIndex(this.channelsList, 0);
            this.panel.Controls.SetChildIndex(this.inputsList, 0);
            this.panel.Controls.SetChildIndex(this.channelsLabel, 0);
            // 
            // favoritesTree
            // 
            this.favoritesTree.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.favoritesTree.ControlID = "23";
            this.favoritesTree.ImageIndex = -1;
            this.favoritesTree.Location = new System.Drawing.Point(8, 40);
            this.favoritesTree.Name = "favoritesTree";
            this.favoritesTree.SelectedImageIndex = -1;
            this.favoritesTree.Size = new System.Drawing.Size(160, 304);
            this.favoritesTree.TabIndex = 3;
            this.favoritesTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnNodeSelect);
            this.favoritesTree.KeyDown += new System.Windows.Forms.KeyEventHandler(OnKeyDown);
            //
            // FavoritesBrowser2ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(336, 365);
            this.Name = "FavoritesBrowser2ftUI";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        
    }
#endif

    /// <summary>
    /// Tree node that carries its channel folder; its text is the folder display name.
    /// </summary>
    class ChannelListNode : TreeNode
    {
        
        private ChannelFolder channelFolder;
        
        public ChannelListNode(ChannelFolder aFolder)
        {
            // The folder must not be null here, or this line throws.
            Text = aFolder.DisplayName;
            channelFolder = aFolder;
        }
        
        public ChannelFolder ChannelFolder
        {
            get
            {
                return channelFolder;
            }
        }
       
        public string ListName
        {
            get
            {
                if (channelFolder == null)
                {
                    // Gives an empty name instead of null when no folder is set.
                    return String.Empty;
                }
                else
                {
                    return channelFolder.ListName;
                }
            }
        }
    }
}
