using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Elreno.Spezi;
// using Elreno.Spezi.Skin; (no such namespace)
using LORRETOR.Controller;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Radio;
using LORRETOR.UI.FX;

namespace LORRETOR.UI.Forms
{
#if RADIO_PIP_TOPOLOGY // 094's RadioChannelBrowser10ftUI is built; this one creates RadioPipFormTopology (held out, older generation)
  public class RadioChannelBrowser10ftUI : ChannelBrowser10ftUI
  {
    #region Windows Forms Designer generated code
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    #endregion

    public RadioChannelBrowser10ftUI()
    {
      //
      // The InitializeComponent() call is required for Windows Forms designer support.
      //
      InitializeComponent();
    }    

    #region BaseForm Implementation

    protected override BaseFormTopology CreateTopology()
    {
      return new RadioPipFormTopology(this);
    }

    #endregion

    #region ChannelBrowser10ftUI factory methods overrides
    protected override ChannelPlayerController CreateChannelPlayerController()
    {
      return ControllerManager.GetInstance().CreateRadioController();
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
    }
    #endregion
  }
#endif

  #region RadioFavoritesBrowser2ftUI
  /// <summary>
  /// Small floating popup: a tree of favourite radio lists on the left and the channels of the
  /// chosen list on the right.
  /// </summary>
  public class RadioFavoritesBrowser2ftUI : BaseForm
  {
    // Our controller
    private RadioChannelBrowserController browserController;

    private WinListView channelsList;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private WinTreeView listsTree;

    public RadioFavoritesBrowser2ftUI()
    {
      //
      // The InitializeComponent() call is required for Windows Forms designer support.
      //
      InitializeComponent();
      this.channelsList.LastColumnFitsWidth = false;
      this.channelsList.Columns.Clear();
      this.channelsList.Columns.Add(new System.Windows.Forms.ColumnHeader());
      this.channelsList.Columns.Add(new System.Windows.Forms.ColumnHeader());
      // Second column has a fixed width of 40; the first is sized to the remaining space in Skin.
      this.channelsList.Columns[1].Width = 40;
    }

    #region IWindow implementation
    public override void Initialize()
    {
      base.Initialize();
      // Create our controller
      this.browserController = ControllerManager.GetInstance().CreateRadioChannelBrowserController();
    }

    public override void Uninitialize()
    {
      // Released by the BrowserController type, not by the type of the object that was created.
      ControllerManager.GetInstance().ReleaseController(typeof(BrowserController));
      base.Uninitialize();
    }
    #endregion

    #region BaseForm implementation
    protected override BaseFormTopology CreateTopology()
    {
      return new FloatingFormTopology(this);
    }      

    protected override void Skin()
    {
      base.Skin();
      // First column takes what is left: e.g. a client width of 136 with a scrollbar of 17 gives
      // 136 - 40 - 17 = 79.
      this.channelsList.Columns[0].Width = this.channelsList.ClientSize.Width - this.channelsList.Columns[1].Width - System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Methods
    protected virtual void UpdateListView(IFolder aFolder)
    {
      // Cleared before the null check, so a null folder leaves an empty list.
      this.channelsList.Items.Clear();
      if (aFolder == null)
      {
        return;
      }

      IItem activeItem = this.browserController.SelectedItem;
      ChannelListViewItem selectedItem = null;
      foreach (IItem item in aFolder.Subitems)
      {
        if (item is ChannelItem)
        {
          ChannelListViewItem viewItem = new ChannelListViewItem(item as ChannelItem, null);
          // The match is remembered so it can be focused and scrolled into view once all rows are
          // added.
          if (viewItem.ChannelItem.IsEqual(activeItem))
          {
            selectedItem = viewItem;
          }
          this.channelsList.Items.Add(viewItem);
        }
      }
      if (selectedItem != null)
      {
        // Focus goes to the list first so the selected row shows as the focused one.
        this.channelsList.Focus();
        selectedItem.EnsureVisible();
        selectedItem.Selected = true;
        selectedItem.Focused = true;
      }
    }
    #endregion
    #region Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.channelsList = new WinListView();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.listsTree = new WinTreeView();
      this.panel.SuspendLayout();
      this.SuspendLayout();
      this.panel.Controls.Add(this.listsTree);
      this.panel.Controls.Add(this.channelsList);
      this.panel.Name = "panel";
      this.panel.Size = new System.Drawing.Size(288, 288);
      this.panel.VisibleChanged += new System.EventHandler(this.OnPanelShow);
      this.channelsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
      this.channelsList.ControlID = "20";
      this.channelsList.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.channelsList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.channelsList.LastColumnFitsWidth = false;
      this.channelsList.FullRowSelect = true;
      this.channelsList.Location = new System.Drawing.Point(144, 32);
      this.channelsList.Name = "channelsList";
      this.channelsList.Size = new System.Drawing.Size(136, 248);
      this.channelsList.TabIndex = 0;
      this.channelsList.MultiSelect = false;
      this.channelsList.View = System.Windows.Forms.View.Details;
      this.channelsList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnChannelsListKeyDown);
      this.channelsList.Click += new System.EventHandler(this.OnChannelsListClick);
      this.listsTree.ControlID = "21";
      this.listsTree.ImageIndex = -1;
      this.listsTree.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.listsTree.Location = new System.Drawing.Point(8, 32);
      this.listsTree.Name = "listsTree";
      this.listsTree.SelectedImageIndex = -1;
      this.listsTree.Size = new System.Drawing.Size(128, 248);
      this.listsTree.TabIndex = 1;
      this.listsTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnNodeSelect);
      // 
      // AutoScaleBaseSize
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(312, 309);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.KeyPreview = true;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Name = "RadioFavoritesBrowser2ftUI";
      this.Text = "RadioFavoritesBrowser2ftUI";
      this.panel.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion

    #region Eventhandling
    private void OnPanelShow(object sender, System.EventArgs e)
    {
      if (this.panel.Visible)
      {
        // Rebuilt each time the panel becomes visible, so the tree reflects the current lists and
        // active channel.
        UpdateFavoritesTree();
      }
    }

    private void UpdateFavoritesTree()
    {
      this.listsTree.Nodes.Clear();
      // Walks up to the root, because the list folders are the root's subitems; this changes the
      // controller's current folder.
      while (this.browserController.CurrentFolder.Parent != null)
      {
        this.browserController.CurrentFolder = this.browserController.CurrentFolder.Parent;
      }
      ChannelItem activeItem = this.browserController.SelectedItem as ChannelItem;

      System.Windows.Forms.TreeNode selectedTreeNode = null;
      System.Windows.Forms.TreeNode rootNode = this.listsTree.Nodes.Add(BraviVia.Translation.LanguageManager.GetInstance().GetString("RADIO_CHANNEL_LISTS"));
      foreach (IItem item in this.browserController.CurrentFolder.Subitems)
      {
        ChannelFolder channelList = item as ChannelFolder;
        if (channelList != null)
        {
          int treeNodeIndex = rootNode.Nodes.Add(new ChannelListNode(channelList));
          // A list is preselected only if it is the active list and also contains the playing
          // channel.
          if (channelList.ListName == this.browserController.ActiveRadioChannelList && channelList.LookForChannel(activeItem))
          {
            selectedTreeNode = rootNode.Nodes[treeNodeIndex];
          }
        }
      }
      if (selectedTreeNode != null)
      {
        this.listsTree.SelectedNode = selectedTreeNode;
        ChannelFolder folder = (selectedTreeNode as ChannelListNode).ChannelFolder;
        if (folder != null)
        {
          UpdateListView(folder);
        }
      }
      // Expanded after selection so every list is visible under the root node.
      this.listsTree.ExpandAll();
    }

    private void OnNodeSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
      ChannelListNode node = e.Node as ChannelListNode;
      if (node == null)
      {
        return;
      }
      ChannelFolder folder = node.ChannelFolder;
      if (folder == null)
      {
        return;
      }
      UpdateListView(folder);
    }

    private void OnChannelsListKeyDown(object sender, KeyEventArgs e)
    {
      if (MappedKey.SELECT.IsEqual(e) && this.channelsList.SelectedItems.Count > 0)
      {
        // SELECT acts like a click, so the remote and the mouse take the same path.
        this.OnChannelsListClick(sender, System.EventArgs.Empty);
      }
      if (MappedKey.PARENT.IsEqual(e))
      {
        this.OnClosedForm(sender, e);
      }
    }

    private void OnChannelsListClick(object sender, EventArgs e)
    {
      // Reads the first selected row; it assumes a row is selected.
      this.browserController.SelectedItem = (this.channelsList.SelectedItems[0] as ChannelListViewItem).ChannelItem;
      ChannelListNode node = this.listsTree.SelectedNode as ChannelListNode;
      if (node != null)
      {
        RadioController controller = ControllerManager.GetInstance().CreateRadioController();
        // The active list is set through a temporary radio controller that is released right
        // after.
        controller.ActiveChannelList = node.ListName;
        ControllerManager.GetInstance().ReleaseController(typeof(RadioController));
      }
      // The popup closes even when no list node is selected.
      OnClosedForm(sender, e);
    }
    #endregion
  }
  #endregion
}
