/*
 * Provides the 10-foot channel browser base, which keeps the list selection and live playback in
 * step. Initialize runs the base setup first, then creates the player controller through the
 * subclass factory and subscribes to its ChannelSwitched event. Uninitialize reverses this before
 * the base teardown. Each selection change in the list switches channel, and each switch the
 * player reports moves the browser selection to the player's current channel item. Entering a
 * folder below root level, or opening an item, makes that folder's list name the active channel
 * list.
 */
using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using BraviVia;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.UI;
using LORRETOR.Controller;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Settings;
using LORRETOR.UI.FX;
using LORRETOR.UI.Palettes;
using BraviVia.Misc.Windows;
using Elreno.Spezi;
using Elreno.Spezi.Controls;
// using Elreno.Spezi.Skin; (no such namespace)

namespace LORRETOR.UI.Forms
{
  public abstract class ChannelBrowser10ftUI : Browser10ftUI
  {
    /// <summary>
    /// Holds a value only between Initialize and Uninitialize. SwitchChannel and
    /// SetActiveChannelList check it for null before use.
    /// </summary>
    protected ChannelPlayerController channelPlayerController;

    protected abstract ChannelPlayerController CreateChannelPlayerController();

    #region Windows Forms Designer generated code
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    #endregion

    public ChannelBrowser10ftUI()
    {
      //
      // The InitializeComponent() call is required for Windows Forms designer support.
      //
      InitializeComponent();

      SelectionDelay = 500;
    }

    #region IWindow interface
    
    public override void SelectDefaultControl(string aDefaultAction)
    {
      Navigator.SelectFirstWorkAreaControl();
      // SelectedIndex is negative when nothing is selected, so EnsureVisible only receives a valid
      // row index.
      if (itemsListView.SelectedIndex >= 0)
      {
        // Make the selected item visible by scrolling, if it is not within the current view
        itemsListView.EnsureVisible(itemsListView.SelectedIndex);
      }
    }

    public override void Initialize()
    
    {
      base.Initialize();

      // Created after base.Initialize. The subscription lets OnChannelSwitched pull the browser
      // selection along with playback.
      channelPlayerController = CreateChannelPlayerController();
      channelPlayerController.ChannelSwitched += new LORRETOR.Controller.ChannelPlayer.ChannelChangedHandler(OnChannelSwitched);
    }

    public override void Uninitialize()
    {
      // Unsubscribes before the controller is released and the field is nulled, so the released
      // controller keeps no handler pointing at this form.
      channelPlayerController.ChannelSwitched -= new LORRETOR.Controller.ChannelPlayer.ChannelChangedHandler(OnChannelSwitched);
      // Releases by the runtime type, which is the concrete controller type the subclass factory
      // returned.
      ControllerManager.GetInstance().ReleaseController(channelPlayerController.GetType());
      channelPlayerController = null;

      base.Uninitialize();
    }
    #endregion

    #region Browser10ftUI implementation

    #region factory methods
    protected override BrowserController CreateBrowserController()
    {
      return ControllerManager.GetInstance().CreateChannelBrowserController();
    }
    #endregion

    protected override void OpenItem()
    {
      base.OpenItem();
      // Only a ChannelFolder carries the list name used as the active list.
      if (BrowserController.CurrentFolder != null && BrowserController.CurrentFolder is ChannelFolder)
      {
        // Read after base.OpenItem has run. The folder's ListName becomes the player's active
        // list.
        channelPlayerController.ActiveChannelList = ((ChannelFolder)(BrowserController.CurrentFolder)).ListName;
      }
      // The back action is issued whatever kind of item was opened.
      OnAction(MappedAction.ACTION_BACK);
    }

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

    protected override object CreateListBoxItem(PiconTable piconTable, IItem item)
    {
      if (item is ChannelItem)
      {
        ChannelItem channelItem = item as ChannelItem;
        // The text joins the display name and the channel index. For example, "News" with index 7
        // gives "News", then ChannelFolder.ITEM_SEPARATOR, then "7".
        string itemString = item.DisplayName + ChannelFolder.ITEM_SEPARATOR + channelItem.Index;
        if (channelItem.ChannelLogo != null)
          return new Elreno.Spezi.Controls.ListBox.TextImage.DefaultEntry(channelItem.ChannelLogo, itemString);
        else
        {
          // Channels without their own logo fall back to the table's default channel picon.
          Bitmap picon = piconTable.GetDefaultChannelPicon();
          return new Elreno.Spezi.Controls.ListBox.TextImage.DefaultEntry(picon, itemString);
        }
      }
      else if (item is ChannelFolder)
      {
        // Folders get the favourites-list picon and only their display name, with no index.
        Bitmap picon = piconTable.GetDefaultFavoritesListPicon();
        return new Elreno.Spezi.Controls.ListBox.TextImage.DefaultEntry(picon, item.DisplayName);
      }
      else
        return base.CreateListBoxItem(piconTable, item);
    }

    // Handle separate key events for channel up / down
    protected override void HandleKeyDown(object sender, KeyEventArgs e)
    {
      // Channel up and down are marked handled, but they are still passed on to base.HandleKeyDown
      // with Handled already set to true.
      if (MappedKey.CHANNEL_UP.IsEqual(e) || MappedKey.CHANNEL_DOWN.IsEqual(e))
      {
        e.Handled = true;
      }

      base.HandleKeyDown(sender, e);
    }

    protected override void CurrentFolderChanged()
    {
      base.CurrentFolderChanged();
      // Runs after the base has updated the current folder, so the check sees the new folder.
      SetActiveChannelList();
    }
    #endregion

    #region Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      panel.SuspendLayout();

      // itemsListView
      // 
      itemsListView.EffectiveWidth = 433;
      itemsListView.Name = "itemsListView";
      itemsListView.LargeStepSize = -1;
      // 
      // panel
      // 
      this.panel.Name = "panel";
      this.panel.Controls.SetChildIndex(this.itemsListView, 0);
      // 
      // AutoScaleBaseSize
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(568, 397);
      this.Name = "ChannelBrowserUI";

      panel.ResumeLayout(false);
    }

    #endregion

    protected override void OnSelectedIndexChanged()
    {
      base.OnSelectedIndexChanged();
      // Each selection change attempts a switch; SwitchChannel does nothing when the selected item
      // is not a ChannelItem.
      SwitchChannel();
    }    

    protected virtual void SetActiveChannelList()
    {
      // If in any deeper folder but root level -> select whole folder for playback
      if (BrowserController.CurrentFolder is ChannelFolder && channelPlayerController != null && !((ChannelFolder)BrowserController.CurrentFolder).IsRootLevel)
      {
        channelPlayerController.ActiveChannelList = ((ChannelFolder)BrowserController.CurrentFolder).ListName;
      }
    }

    protected virtual void SwitchChannel()
    {
      if (channelPlayerController == null)
      {
        return;
      }

      ChannelItem channelItem = BrowserController.SelectedItem as ChannelItem;
      if (channelItem != null)
      {
        channelPlayerController.SwitchToChannel(channelItem);
      }
    }

    private void OnChannelSwitched(string aNewChannelName, bool realSwitch)
    {
      // Moves the browser selection to the player's current channel item whenever the player
      // reports a switch.
      BrowserController.SelectedItem = channelPlayerController.CurrentChannelItem;
    }
  }
}
