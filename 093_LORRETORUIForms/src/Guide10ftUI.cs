/*
 * Drives a program guide screen that lists TV shows in a single list box and lets the remote keys
 * act on the selected show. The guide controller feeds the list through the OnEpgController
 * callbacks, which clear it, add one TvShowUI per show and reselect the controller's SelectedShow.
 * List selection changes are written back to that controller. Key presses while the list has focus
 * toggle the time/channel mode, open more info, record, cancel or watch the selected show. When a
 * show is watched, the form makes the TV overlay fill the window and remembers this, so
 * UninitializeControllers can undo it.
 */
using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;
using System;
using System.Drawing;
using System.Windows.Forms;

using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.ListBox.CompoundItem;

using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Base.IPC;

using LORRETOR.Controller;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Music;
using LORRETOR.Controller.Photo;
using LORRETOR.Controller.Tv;

namespace LORRETOR.UI.Forms {
  public class Guide10ftUI : GuideUI {

    /// <summary>
    /// Marks Up as handled unless the first item is selected, and Down as handled unless the last
    /// item is selected, so only the edge keys stay unhandled for later handlers. With 5 items,
    /// Down is handled at indexes 0 to 3 and left unhandled at 4. With no selection (-1), Up stays
    /// unhandled and Down is handled whenever the list has at least one item.
    /// </summary>
    private class GuideListBox : GalrozaCompoundItemListBox {
      /// <summary>
      /// The handled flag is set before base.OnKeyDown runs, so the base list box already sees it.
      /// </summary>
      protected override void OnKeyDown(KeyEventArgs e) {
        this.HandleKeyDown(e);
        base.OnKeyDown(e);
      }

      private void HandleKeyDown(KeyEventArgs e) {
        Keys key = e.KeyData;

        int selIndex = this.SelectedIndex;
        if ((key == Keys.Up && selIndex > 0) ||
            (key == Keys.Down && selIndex < this.Model.Count - 1)) {
          e.Handled = true;
        }
      }//end HandleKeyDown()
    }

    #region Variables
    //components for manual UI
    private GuideListBox ItemsListBox;
    private UnselectableButton MoreInfoButton;
    private GalrozaTextControl MoreInfoLabel;
    //end components for manual UI

    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Divides the list box height in SetupList to give the row height: 576 / 10 gives 57-pixel
    /// rows. It must not be zero.
    /// </summary>
    private int noOfEntriesDisplayed;

    private GalrozaTextControl ShowProgress;

    private GalrozaRadioButtonGroup ModeRadioButtonGroup;

    /// <summary>
    /// Created in InitializeControllers and released through ControllerManager in
    /// UninitializeControllers.
    /// </summary>
    private TvController tvController;

    /// <summary>
    /// Set to true only by WatchShow10ft after it turns on OverlayFillsWindow, so teardown resets
    /// the overlay only when this form changed it.
    /// </summary>
    private bool alteredTvController;

    #endregion Variables

    #region Constructor

    public Guide10ftUI() {
      InitializeComponent();

      // The "General.RemoteVersion" setting defaults to 0. Only the value 1 keeps the "?" caption;
      // any other value shows "i", replacing the designer's "?".
      int remoteVersion =
          PmcSettingsManager.GetInstance().GetPropertyAsInt(
              "General.RemoteVersion", 0);
      if (remoteVersion == 1) {
        this.MoreInfoButton.Text = "?";
      }
      else {
        this.MoreInfoButton.Text = "i";
      }

      //Show 10 entries
      this.noOfEntriesDisplayed = 10;

      this.alteredTvController = false;

      //Create the RadioButtonGroup Control
      this.ModeRadioButtonGroup.AddButton(this.ByTimeRadioButton);
      this.ModeRadioButtonGroup.AddButton(this.ByChannelRadioButton);
      // These three controls are registered as the Navigator's work area, so the
      // Navigator.SelectControl calls elsewhere in this form can target them.
      this.Navigator.AddWorkAreaControl(this.ObjectNavigator);
      this.Navigator.AddWorkAreaControl(this.ModeRadioButtonGroup);
      this.Navigator.AddWorkAreaControl(this.ItemsListBox);
    }//end Guide10ftUI()

    #endregion Constructor

    #region Operations

    public override void SetUp() {
      //to update the scrolling symbols
      base.SetUp();
      
      this.ModeRadioButtonGroup.UseParentCoordinates();

    }

    /// <summary>
    /// aDefaultAction is not consulted. The choice depends only on whether the list is enabled or
    /// holds items.
    /// </summary>
    public override void SelectDefaultControl(string aDefaultAction) {
      //skip Navigator. Therefore, the BaseForm.SelectDefaultControll will also
      //work. This is for 10ft guide only have one list box to navigate only
      if (this.ItemsListBox.Enabled || this.ItemsListBox.ItemCount > 0) {
        Navigator.SelectControl(this.ItemsListBox);
      }
      else {
        Navigator.SelectControl(this.ObjectNavigator);
      }
    }

    protected override FormMode GetMode() {
      return FormMode.TenFt;
    }

    protected override BaseFormTopology CreateTopology() {
      return new EpgPip10ftFormTopology(this);
    }

    /// <summary>
    /// Whatever action is passed in is dropped and null is stored instead, so this form never keeps
    /// a stored action.
    /// </summary>
    public override void SetStoredAction(String aStoredAction) {
      base.SetStoredAction(null);
    }

    #endregion Operations

    #region Controllers

    protected override void InitializeControllers() {
      base.InitializeControllers();

      // This controller is paired with ReleaseController(typeof(TvController)) in
      // UninitializeControllers.
      this.tvController = LORRETOR.Controller.ControllerManager.GetInstance().CreateTvController();

      //make sure when user use back to get back from the player, the epg controller will focus 
      //on the last selected/play show from the player
      if (this.channelFolderController.SelectedItem is LORRETOR.Controller.ChannelPlayer.ChannelItem) {
        this.epgController.ChannelItem =
          this.channelFolderController.SelectedItem as LORRETOR.Controller.ChannelPlayer.ChannelItem;
      }
    }

    protected override void UninitializeControllers() {
      // The overlay flag is reset before the controller is released, and only if WatchShow10ft set
      // it.
      if (this.alteredTvController) {
        this.tvController.OverlayFillsWindow = false;
      }

      this.tvController = null;
      ControllerManager.GetInstance().ReleaseController(typeof (TvController));

      base.UninitializeControllers();
    }

    #endregion Controllers

    #region Event Handling Methods

    /// <summary>
    /// While the list box has focus, keys go to the show actions below; all other keys go to the
    /// base form. HOME is passed to the base form and then still runs through the checks that
    /// follow.
    /// </summary>
    protected override void HandleKeyDown(object sender, KeyEventArgs e) {
      if (this.ItemsListBox.ContainsFocus) {
        if (MappedKey.HOME.IsEqual(e)) {
          base.HandleKeyDown(sender, e);
        }

        // The right key toggles the mode. While no button is checked yet (the designer starts with
        // CheckedButton null), the else branch makes By Time the checked button.
        if (MappedKey.MOVE_RIGHT.IsEqual(e)) {
          e.Handled = true;

          if (this.ModeRadioButtonGroup.CheckedButton ==
              this.ByTimeRadioButton) {
            this.ModeRadioButtonGroup.CheckedButton = this.ByChannelRadioButton;
          }
          else {
            this.ModeRadioButtonGroup.CheckedButton = this.ByTimeRadioButton;
          }

          //keep focus on the list box, this method selects the first control in the 
          //work area
          this.Navigator.SelectControl(this.ItemsListBox);
          return;
        }

        //Get the selected tvshow
        TvShowUI showUI = this.GetSelectedItem();
        if (showUI == null) {
          return;
        }
        TvShow show = showUI.TvShow;
        if (show == null) {
          return;
        }

        //Check if a more info is required
        if (MappedKey.INFO.IsEqual(e)) {
          e.Handled = true;
          this.ShowMoreInfo(show);
        }
          //Check if its a record/cancel schedule task or watch
        else if (
            MappedKey.RECORD.IsEqual(e) ||
            (MappedKey.SELECT.IsEqual(e) &&
             (this.epgController.IsRecording(show) ||
              this.epgController.IsScheduledForRecording(show)))) {
          StateIndex state;
          if (this.DoScheduleForRecording(show, out state)) {
            e.Handled = true;
            this.ChangeStateImage(showUI, state);
          }
        }
        else if (MappedKey.PLAY.IsEqual(e)) {
          if (this.epgController.IsBroadcasting(show)) {
            e.Handled = true;
            this.WatchShow10ft(show);
          }
        }
        else if (MappedKey.STOP.IsEqual(e)) {
          // After a successful cancel, the icon becomes Broadcasting if the show is airing now, or
          // None otherwise.
          if (this.DoCancelSchedule(show)) {
            e.Handled = true;
            StateIndex state = StateIndex.None;
            if (this.epgController.IsBroadcasting(showUI.TvShow)) {
              state = StateIndex.Broadcasting;
            }

            this.ChangeStateImage(showUI, state);
          }
        }

      }

      else {
        base.HandleKeyDown(sender, e);
      }
    }

    #endregion EvnentHandling methods

    #region Designer generated

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Guide10ftUI));
      this.ItemsListBox = new LORRETOR.UI.Forms.Guide10ftUI.GuideListBox();
      this.MoreInfoButton = new UnselectableButton(this.components);
      this.MoreInfoLabel = new GalrozaTextControl();
      this.ShowProgress = new GalrozaTextControl();
      this.ModeRadioButtonGroup = new GalrozaRadioButtonGroup();
      this.panel.SuspendLayout();
      this.SuspendLayout();
      // 
      // ByTimeRadioButton
      // 
      this.ByTimeRadioButton.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.ByTimeRadioButton.IgnoreArrowKeys = true;
      this.ByTimeRadioButton.Location = new System.Drawing.Point(0, 0);
      this.ByTimeRadioButton.Name = "ByTimeRadioButton";
      // 
      // ByChannelRadioButton
      // 
      this.ByChannelRadioButton.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.ByChannelRadioButton.IgnoreArrowKeys = true;
      this.ByChannelRadioButton.Location = new System.Drawing.Point(0, 0);
      this.ByChannelRadioButton.Name = "ByChannelRadioButton";
      // 
      // ObjectNavigator
      // 
      this.ObjectNavigator.IgnoreArrowKeys = true;
      this.ObjectNavigator.Name = "ObjectNavigator";
      // 
      // StateImages
      // 
      this.StateImages.Name = "StateImages";
      // 
      // panel
      // 
      this.panel.Controls.Add(this.ShowProgress);
      this.panel.Controls.Add(this.ItemsListBox);
      this.panel.Controls.Add(this.ModeRadioButtonGroup);
      this.panel.Controls.Add(this.MoreInfoLabel);
      this.panel.Controls.Add(this.MoreInfoButton);
      this.panel.Name = "panel";
      this.panel.Size = new System.Drawing.Size(912, 704);
      this.panel.Controls.SetChildIndex(this.MoreInfoButton, 0);
      this.panel.Controls.SetChildIndex(this.MoreInfoLabel, 0);
      this.panel.Controls.SetChildIndex(this.StateImages, 0);
      this.panel.Controls.SetChildIndex(this.ObjectNavigator, 0);
      this.panel.Controls.SetChildIndex(this.ModeRadioButtonGroup, 0);
      this.panel.Controls.SetChildIndex(this.ItemsListBox, 0);
      this.panel.Controls.SetChildIndex(this.ShowProgress, 0);
      // 
      // ItemsListBox
      // 
      this.ItemsListBox.BackColor = System.Drawing.Color.Transparent;
      this.ItemsListBox.ButtonDownAtTop = false;
      this.ItemsListBox.ButtonDownImage = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ButtonDownImage")));
      this.ItemsListBox.ButtonDownImageDisabled = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ButtonDownImageDisabled")));
      this.ItemsListBox.ButtonDownImageDown = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ButtonDownImageDown")));
      this.ItemsListBox.ButtonDownImageOver = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ButtonDownImageOver")));
      this.ItemsListBox.ButtonUpAtTop = false;
      this.ItemsListBox.ButtonUpImage = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ButtonUpImage")));
      this.ItemsListBox.ButtonUpImageDisabled = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ButtonUpImageDisabled")));
      this.ItemsListBox.ButtonUpImageDown = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ButtonUpImageDown")));
      this.ItemsListBox.ButtonUpImageOver = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ButtonUpImageOver")));
      this.ItemsListBox.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
      this.ItemsListBox.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
      this.ItemsListBox.ControlID = "21";
      this.ItemsListBox.DoubleBuffer = true;
      this.ItemsListBox.EffectiveHeight = 576;
      this.ItemsListBox.EffectiveWidth = 727;
      this.ItemsListBox.ImageChecked = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ImageChecked")));
      this.ItemsListBox.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ImageCheckedDisabled")));
      this.ItemsListBox.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ImageCheckedDown")));
      this.ItemsListBox.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ImageCheckedMouseOver")));
      this.ItemsListBox.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ImageDisabled")));
      this.ItemsListBox.ImageDown = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ImageDown")));
      this.ItemsListBox.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ImageMouseOver")));
      this.ItemsListBox.ImageNormal = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ImageNormal")));
      this.ItemsListBox.ItemDesignedSize = new System.Drawing.Size(400, 12);
      this.ItemsListBox.LargeStepSize = 47;
      this.ItemsListBox.Location = new System.Drawing.Point(64, 112);
      this.ItemsListBox.MaxItems = 48;
      this.ItemsListBox.Name = "ItemsListBox";
      this.ItemsListBox.Offset = new System.Drawing.Point(0, 0);
      this.ItemsListBox.OffsetChecked = new System.Drawing.Point(0, 0);
      this.ItemsListBox.OffsetDisabled = new System.Drawing.Point(0, 0);
      this.ItemsListBox.OffsetDisabledChecked = new System.Drawing.Point(0, 0);
      this.ItemsListBox.OffsetDown = new System.Drawing.Point(0, 0);
      this.ItemsListBox.OffsetDownChecked = new System.Drawing.Point(0, 0);
      this.ItemsListBox.OffsetOver = new System.Drawing.Point(0, 0);
      this.ItemsListBox.OffsetOverChecked = new System.Drawing.Point(0, 0);
      this.ItemsListBox.ScrollDownSound = "";
      this.ItemsListBox.ScrollUpSound = "";
      this.ItemsListBox.Selectable = true;
      this.ItemsListBox.SelectedIndexChangedSound = "";
      this.ItemsListBox.Size = new System.Drawing.Size(824, 576);
      this.ItemsListBox.SmallStepSize = 1;
      this.ItemsListBox.TabIndex = 3;
      // 
      // MoreInfoButton
      // 
      this.MoreInfoButton.BackColor = System.Drawing.Color.Transparent;
      this.MoreInfoButton.CaptionStretchMode = GalrozaTextStretchModes.StretchToFit;
      this.MoreInfoButton.ClickSound = "";
      this.MoreInfoButton.ControlID = "195";
      this.MoreInfoButton.DoubleBuffer = false;
      this.MoreInfoButton.GotFocusSound = "";
      this.MoreInfoButton.IgnoreArrowKeys = true;
      this.MoreInfoButton.ImageDisabled = null;
      this.MoreInfoButton.ImageDown = null;
      this.MoreInfoButton.ImageMouseOver = null;
      this.MoreInfoButton.ImageNormal = null;
      this.MoreInfoButton.ImageStretch = true;
      this.MoreInfoButton.Location = new System.Drawing.Point(24, 96);
      this.MoreInfoButton.LostFocusSound = "";
      this.MoreInfoButton.Name = "MoreInfoButton";
      this.MoreInfoButton.Selectable = false;
      this.MoreInfoButton.Size = new System.Drawing.Size(32, 29);
      this.MoreInfoButton.TabIndex = 4;
      this.MoreInfoButton.TabStop = false;
      this.MoreInfoButton.Text = "?";
      // 
      // MoreInfoLabel
      // 
      this.MoreInfoLabel.AntiAlias = GalrozaTextAntiAlias.Video;
      this.MoreInfoLabel.BackColor = System.Drawing.Color.Transparent;
      this.MoreInfoLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
      this.MoreInfoLabel.ControlID = "196";
      this.MoreInfoLabel.DoubleBuffer = true;
      this.MoreInfoLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.MoreInfoLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
      this.MoreInfoLabel.Location = new System.Drawing.Point(64, 96);
      this.MoreInfoLabel.MaxVisibleLines = 1;
      this.MoreInfoLabel.Name = "MoreInfoLabel";
      this.MoreInfoLabel.Offset = new System.Drawing.Point(0, 0);
      this.MoreInfoLabel.Selectable = false;
      this.MoreInfoLabel.Size = new System.Drawing.Size(75, 23);
      this.MoreInfoLabel.StretchMode = GalrozaTextStretchModes.StretchToFit;
      this.MoreInfoLabel.TabIndex = 5;
      this.MoreInfoLabel.TabStop = false;
      this.MoreInfoLabel.TextTransparency = 1F;
      this.MoreInfoLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
      // 
      // ShowProgress
      // 
      this.ShowProgress.AntiAlias = GalrozaTextAntiAlias.Video;
      this.ShowProgress.BackColor = System.Drawing.Color.Transparent;
      this.ShowProgress.CaptionScale = new System.Drawing.Size(1000, 1000);
      this.ShowProgress.ControlID = "89";
      this.ShowProgress.DoubleBuffer = true;
      this.ShowProgress.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.ShowProgress.HorizontalAlign = System.Drawing.StringAlignment.Near;
      this.ShowProgress.Location = new System.Drawing.Point(504, 16);
      this.ShowProgress.MaxVisibleLines = 1;
      this.ShowProgress.Name = "ShowProgress";
      this.ShowProgress.Offset = new System.Drawing.Point(0, 0);
      this.ShowProgress.Selectable = false;
      this.ShowProgress.Size = new System.Drawing.Size(75, 23);
      this.ShowProgress.StretchMode = GalrozaTextStretchModes.StretchToFit;
      this.ShowProgress.TabIndex = 9;
      this.ShowProgress.TabStop = false;
      this.ShowProgress.Text = "Progress of selected show";
      this.ShowProgress.TextTransparency = 1F;
      this.ShowProgress.VerticalAlign = System.Drawing.StringAlignment.Center;
      // 
      // ModeRadioButtonGroup
      // 
      this.ModeRadioButtonGroup.BackColor = System.Drawing.Color.Transparent;
      this.ModeRadioButtonGroup.CheckedButton = null;
      this.ModeRadioButtonGroup.ControlID = "63";
      this.ModeRadioButtonGroup.DrawParentBackground = true;
      this.ModeRadioButtonGroup.Location = new System.Drawing.Point(600, 8);
      this.ModeRadioButtonGroup.Name = "ModeRadioButtonGroup";
      this.ModeRadioButtonGroup.RescaleMode = true;
      this.ModeRadioButtonGroup.Size = new System.Drawing.Size(300, 96);
      this.ModeRadioButtonGroup.SmoothResize = false;
      this.ModeRadioButtonGroup.TabStop = true;
      this.ModeRadioButtonGroup.TabIndex = 2;
      // 
      // Guide10ftUI
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(1016, 741);
      this.Name = "Guide10ftUI";
      this.panel.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion
    #endregion Designer generated

    #region Control Specific

    /// <summary>
    /// Turning off Navigable on ObjectNavigator keeps focus on the list. OnObjectNavigatorLeave
    /// repeats the same setting.
    /// </summary>
    protected override void InitializeUIControls() {
      base.InitializeUIControls();
      this.ObjectNavigator.NavigableSwitchMode = NavigableSwitchMode.Automatic;
      //This is to make focus stay on ItemsListBox, so user can scroll it 
      this.ObjectNavigator.Navigable = false;
      this.ObjectNavigator.TextManager.CaptionAntiAlias = GalrozaTextAntiAlias.Video;
      this.ObjectNavigator.TextManager.CaptionStretchMode =
          GalrozaTextStretchModes.StretchToFit;

      //Add background images and text settings
      this.ByTimeRadioButton.CaptionAntiAlias = GalrozaTextAntiAlias.Video;
      this.ByTimeRadioButton.CaptionStretchMode =
          GalrozaTextStretchModes.StretchToFit;

      this.ByChannelRadioButton.CaptionAntiAlias = GalrozaTextAntiAlias.Video;
      this.ByChannelRadioButton.CaptionStretchMode =
          GalrozaTextStretchModes.StretchToFit;

      //Setup the ListBox UI
      this.ItemsListBox.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.ItemsListBox.ButtonUpAtTop = false; //show button up and down at the bottom
      this.ItemsListBox.ButtonDownAtTop = false;
      // SetupLayout is called after the font and button positions are assigned, so those values
      // are already set when the layout is built.
      this.ItemsListBox.SetupLayout();

    }

    /// <summary>
    /// Wires list selection to the guide controller, double-click to watching, and the info button,
    /// schedule editing and channel browsing to their handlers below.
    /// </summary>
    protected override void SetUpHandlers() {
      base.SetUpHandlers();
      this.ItemsListBox.SelectedIndexChanged += this.OnItemsListBoxSelectedIndexChanged;
      this.ItemsListBox.DoubleClickItem += this.OnItemsListBoxDoubleClickItem;
      this.ObjectNavigator.Leave += this.OnObjectNavigatorLeave;
      this.MoreInfoButton.Click += this.OnMoreInfoButtonClick;
      this.EditSchedule += this.OnGuide10ftUIEditSchedule;
      this.BrowseForChannel += this.OnGuide10ftUIBrowseForChannel;
    }

    #region Extended layout preparation API - to be called by sub forms

    /// <summary>
    /// With an 824-pixel row, the columns come out as time 164, channel 206, title 387 and state 57
    /// after truncation. The fractions add up to 0.99.
    /// </summary>
    protected override void SetupListForTimeMode() {
      this.SetupList(0.20F, 0.25F, 0.47F, 0.07F);
    }

    /// <summary>
    /// A channel fraction of 0 makes SetupList skip the channel column. The title then starts
    /// straight after the time column and widens to 593 of 824 pixels.
    /// </summary>
    protected override void SetupListForChannelMode() {
      this.SetupList(0.20F, 0.00F, 0.72F, 0.07F);
    }

    #endregion Extended layout preparation API - to be called by sub forms

    #endregion Control Specific

    #region EpgController Calling Methods

    protected override void OnEpgControllerBeginUpdate(object sender, EventArgs e) {
    }

    /// <summary>
    /// The list is enabled only when it holds items. SelectDefaultControl later checks this flag
    /// when choosing where focus goes.
    /// </summary>
    protected override void OnEpgControllerEndUpdate(object sender, EventArgs e) {
      this.ItemsListBox.Enabled = this.ItemsListBox.ItemCount > 0;

      this.SelectCurrentShow();
    }

    /// <summary>
    /// Null shows are skipped. Each show is wrapped with the status image chosen for it.
    /// </summary>
    protected override void OnEpgControllerAddItem(TvShow show) {
      if (show == null) {
        return;
      }
      this.ItemsListBox.Model.Add(new TvShowUI(show, this.GetStatusImage(show)));
    }//end OnEpgControllerAddItem()

    /// <summary>
    /// The model is not changed here; the list is only repainted.
    /// </summary>
    protected override void OnEpgControllerUpdateItem(TvShow show) {
      if (show == null) {
        return;
      }
      this.ItemsListBox.Invalidate();
    }

    protected override void OnEpgControllerClearItems() {
      //Reset the current selection and scrolling to prevent unlimited chains of allocations
      this.ItemsListBox.ClearSelected();
      this.ItemsListBox.TopIndex = 0;
      this.ItemsListBox.Model.Clear();
    }

    /// <summary>
    /// Does nothing when the controller has no selected show or the list is empty. The first item
    /// whose show IsEqual to the selected one is selected; if none matches, index stays 0 and the
    /// first row is selected.
    /// </summary>
    protected override void SelectCurrentShow() {
      if (this.epgController.SelectedShow == null || this.ItemsListBox.ItemCount == 0) {
        return;
      }

      int index = 0;
      for (int i = 0; i < this.ItemsListBox.ItemCount; i++) {
        if (((TvShowUI)this.ItemsListBox.Model[i]).TvShow.IsEqual(
            this.epgController.SelectedShow)) {
          index = i;
          break;
        }
      }

      this.ItemsListBox.SelectedIndex = index;
      this.ItemsListBox.EnsureVisible(index);
    }//end SelectCurrentShow()

    /// <summary>
    /// Sets the time increment mode the guide controller uses for this form.
    /// </summary>
    protected override void SetTimeStep() {
      this.epgController.TimeStep = TimeIncrementMode.AtSpecifiedLvl;
    }

    #endregion EpgController Calling Methods

    #region Event Handling Methods

    private void OnMoreInfoButtonClick(object sender, System.EventArgs e) {
      this.ShowMoreInfo(this.GetSelectedShow());
    }

    /// <summary>
    /// With no selection, GetSelectedShow returns null, and that null is written to the controller.
    /// </summary>
    private void OnItemsListBoxSelectedIndexChanged(object sender, System.EventArgs args) {
      this.epgController.SelectedShow = this.GetSelectedShow();
    }

    private void OnItemsListBoxDoubleClickItem(object sender, System.EventArgs e) {
      this.WatchShow10ft(this.GetSelectedShow());
    }

    private void OnObjectNavigatorLeave(object sender, System.EventArgs e) {
      //This is to make focus stay on ItemsListBox, so user can scroll it 
      this.ObjectNavigator.Navigable = false;
    }

    /// <summary>
    /// Null tasks are ignored. A show that is recording now sends the task to recordingController
    /// and opens the record action. Any other show puts the task on scheduledRecordingController
    /// and opens the schedule editor. The controller is set before OnAction so the next screen
    /// finds the task.
    /// </summary>
    private void OnGuide10ftUIEditSchedule(PMCRecordingTaskItem task) {
      if (task == null) {
        return;
      }

      if (this.epgController.IsRecording(task.TvShow)) {
        this.recordingController.SetCurrentRecording(task);

        this.OnAction(MappedAction.ACTION_GUIDE_RECORD);
      }
      else {
        this.scheduledRecordingController.Task = task;

        this.OnAction(MappedAction.ACTION_GUIDE_EDIT_SCHEDULE);
      }
    }

    /// <summary>
    /// Seeds the channel list's selection with the default item, opens the TV channel list and
    /// returns null.
    /// </summary>
    private IItem OnGuide10ftUIBrowseForChannel(IItem defaultSelectedItem) {
      this.channelFolderController.SelectedItem = defaultSelectedItem;

      this.OnAction(MappedAction.ACTION_CHANNEL_LIST_TV);

      return null; //if sel channel will be return via selchanneltv/radio
    }

    #endregion EventHanding Methods

    #region Utility Methods

    /// <summary>
    /// Setup the layout of the list with specified weighting of
    /// Time/Channel/Title/State
    /// </summary>
    private void SetupList(
        float aTimePercent,
        float aChannelPercent,
        float aTitlePercent,
        float aStatePercent) {
      // Clearing first means switching between modes rebuilds the columns instead of adding to the
      // old ones.
      this.ItemsListBox.ItemDescriptor.Clear();

      //Calculate the height of the item.
      this.ItemsListBox.ItemDesignedSize = new Size(
          this.ItemsListBox.Width,
          this.ItemsListBox.Height / noOfEntriesDisplayed);

      Size itemSize = this.ItemsListBox.ItemDesignedSize;

      // Each width is truncated toward zero. A fraction of 0 gives 0, which skips that column
      // below.
      int timeWidth = (int)(itemSize.Width * aTimePercent);
      int channelWidth = (int)(itemSize.Width * aChannelPercent);
      int titleWidth = (int)(itemSize.Width * aTitlePercent);
      int stateWidth = (int)(itemSize.Width * aStatePercent);

      //Insert a description line first
      const int kDescriptionIndex = 0;
      // A single description line at index 0 spans the full row height. The columns are laid on it
      // left to right, each starting where the earlier ones end.
      int descLineIndex = this.ItemsListBox.AddDescriptionLine(
          kDescriptionIndex,
          itemSize.Height);

      //Insert time column, if requested
      if (timeWidth != 0) {
        StringDescriptor timeDesc =
            (StringDescriptor)
            this.ItemsListBox.AddDescriptionColumn(
                descLineIndex,
                0,
                timeWidth,
                ColumnType.String,
                "StartTime",
                null);
        timeDesc.TextManager.CaptionStretchMode =
            GalrozaTextStretchModes.StretchToFit;
        timeDesc.TextManager.CaptionHorizontalAlign = StringAlignment.Center;
        timeDesc.TextManager.CaptionVerticalAlign = StringAlignment.Center;
      }

      //Insert the Channel Label string if requested
      if (channelWidth != 0) {
        // Unlike the other columns, the channel column is built directly and added with
        // AddSubItem. It is inset to 80% of the row height starting at 10%, so a 57-pixel row
        // gives a top of 5.7 and a height of 45.6.
        StringDescriptor channelDesc =
            new StringDescriptor(
            new RectangleF(
            timeWidth,
            0.1F * itemSize.Height,
            channelWidth,
            0.8F * itemSize.Height),
            "Channel",
            null);
        this.ItemsListBox.ItemDescriptor.AddSubItem(channelDesc);
        channelDesc.TextManager.CaptionStretchMode =
            GalrozaTextStretchModes.StretchToFit;
        channelDesc.TextManager.CaptionHorizontalAlign = StringAlignment.Near;
        channelDesc.TextManager.CaptionVerticalAlign = StringAlignment.Center;
      }

      //Insert the Show string, if requested
      if (titleWidth != 0) {
        // This column starts at timeWidth + channelWidth, which in channel mode equals timeWidth.
        // Long titles end in an ellipsis.
        StringDescriptor showDesc =
            (StringDescriptor)
            this.ItemsListBox.AddDescriptionColumn(
                descLineIndex,
                timeWidth + channelWidth,
                titleWidth,
                ColumnType.String,
                "Title",
                null);
        showDesc.TextManager.CaptionStretchMode =
            GalrozaTextStretchModes.StretchToFit;
        showDesc.TextManager.CaptionHorizontalAlign = StringAlignment.Near;
        showDesc.TextManager.CaptionVerticalAlign = StringAlignment.Center;
        showDesc.TextManager.Trimming = StringTrimming.EllipsisCharacter;
      }


      //Insert the state icon
      if (stateWidth != 0) {
        // The state icon occupies the last column and is right-aligned inside it.
        ImageDescriptor stateDesc =
            (ImageDescriptor)
            this.ItemsListBox.AddDescriptionColumn(
                descLineIndex,
                timeWidth + channelWidth + titleWidth,
                stateWidth,
                ColumnType.Image,
                "StateImage",
                null);
        stateDesc.Alignment = ContentAlignment.MiddleRight;
      }
    }//end SetupList()

    #endregion Utility Methods

    #region Utility Methods

    /// <summary>
    /// A SelectedIndex of -1 means no selection and gives null. The cast holds because
    /// OnEpgControllerAddItem adds only TvShowUI items.
    /// </summary>
    private TvShow GetSelectedShow() {
      if (this.ItemsListBox.SelectedIndex != -1) {
        return
            ((TvShowUI)this.ItemsListBox.Model[this.ItemsListBox.SelectedIndex]).TvShow;
      }

      return null;
    }

    private TvShowUI GetSelectedItem() {
      if (this.ItemsListBox.SelectedIndex != -1) {
        return (TvShowUI)this.ItemsListBox.Model[this.ItemsListBox.SelectedIndex];
      }

      return null;
    }

    /// <summary>
    /// SelectedShow is set before the action so the more-info screen reads this show.
    /// </summary>
    private void ShowMoreInfo(TvShow show) {
      if (show == null) {
        return;
      }

      this.epgController.SelectedShow = show;
      this.OnAction(MappedAction.ACTION_GUIDE_MORE_INFO);
    }

    /// <summary>
    /// The state is passed as an int to pick the status image. Invalidate repaints the changed
    /// icon.
    /// </summary>
    private void ChangeStateImage(TvShowUI aShowUi, StateIndex aStateIndex) {
      if (aShowUi == null) {
        return;
      }
      aShowUi.StateImage = this.GetStatusImage((int)aStateIndex);
      this.ItemsListBox.Invalidate();
    }

    /// <summary>
    /// Only a show airing now is watched. The overlay flag is set before switching to the TV
    /// action, so UninitializeControllers can turn OverlayFillsWindow back off.
    /// </summary>
    private void WatchShow10ft(TvShow show) {
      if (show == null) {
        return;
      }

      if (this.epgController.IsBroadcasting(show)) {
        this.WatchShow(show);
        this.tvController.OverlayFillsWindow = true;
        this.alteredTvController = true;
        this.OnAction(MappedAction.ACTION_TV);
      }
    }//end WatchShow10ft()

    #endregion Utility Methods

  }
}
