/*
 * Shows a teletext navigation panel for stepping through pages and subpages, typing page numbers,
 * picking or stepping channels, browsing a TOP tree and toggling display options, and passes each
 * action to the TV and teletext controllers. Controller notifications come back through overridden
 * hooks and event handlers, which refresh the page figures, the tree and the checkbox states.
 * Initialize subscribes to teletext and player events and Uninitialize removes them, while the
 * docking-state subscriptions made in the constructor are removed in Dispose. The current mode
 * (with or without TOP) is shared state: it sets tree visibility and the skin name, is saved and
 * restored with the docking form state, and each change re-skins the panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LORRETOR.Controller;
using LORRETOR.Controller.Tv;
using LORRETOR.Typedefs;
using LORRETOR.UI.Docking;
using LORRETOR.UI.Controls;

using BraviVia.Translation;
using Elreno.Spezi.Controls;
// using Elreno.Spezi.SpeziGraphics; (no such namespace)
using BraviVia.PMC.Licensing;
using LORRETOR.Controller.ChannelPlayer;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.UI.Forms
{
    public class TeletextNavigator2ftUI : BaseTeletextUI
    {
        #region Fields
        private Elreno.Spezi.Controls.GalrozaButton buttonSave;
        private WinTreeView treeTeletextMenu;
        private LORRETOR.UI.Palettes.PaletteCheckBox showTopCheckBox;
        private Elreno.Spezi.Controls.GalrozaTextBox textSubpage;
        private Elreno.Spezi.Controls.GalrozaTextControl labelPageNavigation;
        private Elreno.Spezi.Controls.GalrozaTextControl labelSubpage;
        private Elreno.Spezi.Controls.GalrozaButton buttonPreviousSubpage;
        private Elreno.Spezi.Controls.GalrozaButton buttonNextSubpage;
        private Elreno.Spezi.Controls.GalrozaPanel rightPanel;
        private Elreno.Spezi.Controls.GalrozaButton buttonNextPage;
        private Elreno.Spezi.Controls.GalrozaButton buttonPreviousPage;
        private Elreno.Spezi.Controls.GalrozaTextBox textPage;
        private Elreno.Spezi.Controls.GalrozaTextControl labelPage;
        /// <summary>
        /// Backing field for CurrentMode; GetSkinName appends its name, so each mode loads its own
        /// skin.
        /// </summary>
        private TTNavigatorMode currentMode;
        private Elreno.Spezi.Controls.GalrozaTextControl labelChannel;
        private Elreno.Spezi.Controls.GalrozaButton buttonChannel;
        private Elreno.Spezi.Controls.GalrozaButton buttonNextChannel;
        private Elreno.Spezi.Controls.GalrozaButton buttonPrevChannel;
        private LORRETOR.UI.Palettes.PaletteCheckBox checkFollowPip;
        private LORRETOR.UI.Palettes.PaletteCheckBox teletextOverTvCheckBox;
        private Elreno.Spezi.Controls.GalrozaTextControl languageTextControl;
        private WinComboBox languageComboBox;
        private LORRETOR.UI.Palettes.PaletteCheckBox transparentTeletextCheckBox;
        private LORRETOR.UI.Palettes.PaletteCheckBox automaticUpdateCheckBox;
        private LORRETOR.UI.Palettes.PaletteCheckBox displayHiddenCharsCheckBox;
        /// <summary>
        /// Name of the last channel the teletext was rebound to in OnChannelChanged, so a repeated
        /// notification for the same channel does nothing.
        /// </summary>
        string previouslyUsedChannel = string.Empty;
        /// <summary>
        /// Non-null only while the channel picker opened by OnPickChannel is open;
        /// OnBrowserDialogDone releases it and sets it back to null.
        /// </summary>
        private TvChannelBrowserController browserController;
        private Elreno.Spezi.Controls.GalrozaTextControl overlayTvTextControl;
        private System.ComponentModel.IContainer components = null;
        #endregion Fields

        #region Constructor

        public TeletextNavigator2ftUI()
        {
            InitializeComponent();

            // avoid any resizing, SetSkin needs this.
            panel.RescaleMode = false;

            // DockingManager is a singleton that keeps these delegates, so Dispose must remove
            // both subscriptions or this form stays reachable after it closes.
            DockingManager.GetInstance().FormStateRestoring += new FormStateEventHandler(OnFormStateRestoring);
            DockingManager.GetInstance().FormStateSaving += new FormStateEventHandler(OnFormStateSaving);
            // Sets the field rather than the property, so no re-skin happens here; CurrentMode's
            // setter calls ApplySkin, which needs the panel to already have a parent.
            currentMode = TTNavigatorMode.WithTOP;
        }
        #endregion Constructor

        #region GUI Methods

        public override void Initialize()
        {
            base.Initialize();
            // The link's SubPage is zero-based, so one is added for display; OnSubpageKeyDown
            // subtracts it again before calling GoToPage.
            ITeletextLink link = TvControllerInstance.Teletext.CurrentLink;

            SetupPageFigures(link.Page, link.SubPage + 1, link.SubPageCount);
            buttonSave.Enabled = true;

            treeTeletextMenu.ShowPlusMinus = true;
            treeTeletextMenu.ShowRootLines = true;
            treeTeletextMenu.ShowLines = true;

            panel.BorderStyle = BorderStyle.FixedSingle;
            IItem item = this.TvControllerInstance.CurrentChannelItem;

            if (item is IChannelItem)
            {
                buttonChannel.Text = item.DisplayName;
            }

            // Binds teletext to the active player before the checkboxes below read the teletext
            // state.
            TvControllerInstance.Teletext.SetActivePlayer(TvControllerInstance.ActivePlayer);
            // Each subscription here is paired with a removal in Uninitialize; adding one without
            // the other leaves the controller or the PlayerArranger singleton calling into a
            // torn-down form.
            TvControllerInstance.Teletext.TeletextDisplayModeChanged += new System.EventHandler(OnTeletextDisplayModeChanged);
            TvControllerInstance.Teletext.TeletextCanFollowPipChanged += new System.EventHandler(OnTeletextCanFollowPipChanged);
            PlayerArranger.GetInstance().PlayersStateChanged += new System.EventHandler(OnPlayersStateChanged);

            // Checkbox states are pushed from the controller into the UI, so the UI shows the
            // controller's settings and not the designer defaults.
            UpdateTeletextCheckboxes();
            UpdateFollowPipCheckBoxEnabledState();
            checkFollowPip.SetCheckedState(TvControllerInstance.Teletext.CanFollowActivePlayer, false);
            automaticUpdateCheckBox.SetCheckedState(TvControllerInstance.Teletext.AutomaticUpdate, false);
            displayHiddenCharsCheckBox.SetCheckedState(TvControllerInstance.Teletext.DisplayHiddenSimbols, false);
        }

        /// <summary>
        /// Unregister from Teletext Controller events
        /// </summary>
        public override void Uninitialize()
        {
            // The channel picker is shared, so it is closed only if this form opened it
            // (CurrentTag == this); a picker opened for another form stays open.
            if (TvChannelBrowser2ftUI.CurrentTag == this)
            {
                TvChannelBrowser2ftUI.ClosePicker();
            }
            TvControllerInstance.Teletext.TeletextDisplayModeChanged -= new System.EventHandler(OnTeletextDisplayModeChanged);
            TvControllerInstance.Teletext.TeletextCanFollowPipChanged -= new System.EventHandler(OnTeletextCanFollowPipChanged);
            PlayerArranger.GetInstance().PlayersStateChanged -= new System.EventHandler(OnPlayersStateChanged);

            base.Uninitialize();
        }

         /// <summary>
         /// Creates, lays out and wires every control; each handler attached here has a matching
         /// removal in Dispose, so a new handler needs a line there too.
         /// </summary>
         private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TeletextNavigator2ftUI));
            this.treeTeletextMenu = new LORRETOR.UI.Forms.WinTreeView();
            this.buttonSave = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.showTopCheckBox = new LORRETOR.UI.Palettes.PaletteCheckBox();
            this.labelPageNavigation = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.buttonNextSubpage = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.buttonPreviousSubpage = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.textSubpage = new Elreno.Spezi.Controls.GalrozaTextBox();
            this.labelSubpage = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.rightPanel = new Elreno.Spezi.Controls.GalrozaPanel();
            this.buttonNextPage = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.buttonPreviousPage = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.textPage = new Elreno.Spezi.Controls.GalrozaTextBox();
            this.labelPage = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.buttonChannel = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.buttonPrevChannel = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.buttonNextChannel = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.labelChannel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.checkFollowPip = new LORRETOR.UI.Palettes.PaletteCheckBox();
            this.teletextOverTvCheckBox = new LORRETOR.UI.Palettes.PaletteCheckBox();
            this.languageTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.languageComboBox = new LORRETOR.UI.Forms.WinComboBox();
            this.transparentTeletextCheckBox = new LORRETOR.UI.Palettes.PaletteCheckBox();
            this.automaticUpdateCheckBox = new LORRETOR.UI.Palettes.PaletteCheckBox();
            this.displayHiddenCharsCheckBox = new LORRETOR.UI.Palettes.PaletteCheckBox();
            this.overlayTvTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.BackColor = System.Drawing.SystemColors.Control;
            this.panel.Controls.Add(this.overlayTvTextControl);
            this.panel.Controls.Add(this.displayHiddenCharsCheckBox);
            this.panel.Controls.Add(this.automaticUpdateCheckBox);
            this.panel.Controls.Add(this.transparentTeletextCheckBox);
            this.panel.Controls.Add(this.teletextOverTvCheckBox);
            this.panel.Controls.Add(this.buttonPreviousSubpage);
            this.panel.Controls.Add(this.buttonNextSubpage);
            this.panel.Controls.Add(this.textSubpage);
            this.panel.Controls.Add(this.textPage);
            this.panel.Controls.Add(this.buttonNextPage);
            this.panel.Controls.Add(this.buttonPreviousPage);
            this.panel.Controls.Add(this.buttonSave);
            this.panel.Controls.Add(this.showTopCheckBox);
            this.panel.Controls.Add(this.labelSubpage);
            this.panel.Controls.Add(this.labelPage);
            this.panel.Controls.Add(this.labelPageNavigation);
            this.panel.Controls.Add(this.treeTeletextMenu);
            this.panel.Controls.Add(this.buttonChannel);
            this.panel.Controls.Add(this.buttonPrevChannel);
            this.panel.Controls.Add(this.buttonNextChannel);
            this.panel.Controls.Add(this.labelChannel);
            this.panel.Controls.Add(this.checkFollowPip);
            this.panel.Controls.Add(this.languageTextControl);
            this.panel.Controls.Add(this.languageComboBox);
            this.panel.Controls.Add(this.rightPanel);
            this.panel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(568, 397);
            // 
            // treeTeletextMenu
            // 
            this.treeTeletextMenu.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.treeTeletextMenu.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeTeletextMenu.ControlID = "250";
            this.treeTeletextMenu.HideSelection = false;
            this.treeTeletextMenu.ImageIndex = -1;
            this.treeTeletextMenu.Location = new System.Drawing.Point(-8, 144);
            this.treeTeletextMenu.Name = "treeTeletextMenu";
            this.treeTeletextMenu.SelectedImageIndex = -1;
            this.treeTeletextMenu.ShowLines = false;
            this.treeTeletextMenu.ShowRootLines = false;
            this.treeTeletextMenu.Size = new System.Drawing.Size(192, 248);
            this.treeTeletextMenu.TabIndex = 0;
            this.treeTeletextMenu.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnNodeSelect);
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSave.BackColor = System.Drawing.Color.Transparent;
            this.buttonSave.ClickSound = "";
            this.buttonSave.ControlID = "160";
            this.buttonSave.DoubleBuffer = false;
            this.buttonSave.GotFocusSound = "";
            this.buttonSave.ImageStretch = true;
            this.buttonSave.Location = new System.Drawing.Point(432, 184);
            this.buttonSave.LostFocusSound = "";
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Selectable = true;
            this.buttonSave.Size = new System.Drawing.Size(112, 32);
            this.buttonSave.TabIndex = 14;
            this.buttonSave.Text = "";
            this.buttonSave.ToolTip = "";
            this.buttonSave.Click += new System.EventHandler(this.OnClickSavePage);
            // 
            // showTopCheckBox
            // 
            this.showTopCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.showTopCheckBox.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.showTopCheckBox.Checked = true;
            this.showTopCheckBox.ClickSound = "";
            this.showTopCheckBox.ControlID = "219";
            this.showTopCheckBox.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
            this.showTopCheckBox.DoubleBuffer = false;
            this.showTopCheckBox.GotFocusSound = "";
            this.showTopCheckBox.Location = new System.Drawing.Point(400, 240);
            this.showTopCheckBox.LostFocusSound = "";
            this.showTopCheckBox.Name = "showTopCheckBox";
            this.showTopCheckBox.Offset = new System.Drawing.Point(22, 0);
            this.showTopCheckBox.Selectable = true;
            this.showTopCheckBox.Size = new System.Drawing.Size(144, 24);
            this.showTopCheckBox.TabIndex = 13;
            this.showTopCheckBox.Text = "";
            this.showTopCheckBox.ToolTip = "";
            this.showTopCheckBox.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.OnShowTopChanged);
            // 
            // labelPageNavigation
            // 
            this.labelPageNavigation.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.labelPageNavigation.BackColor = System.Drawing.Color.Transparent;
            this.labelPageNavigation.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.labelPageNavigation.ControlID = "60";
            this.labelPageNavigation.DoubleBuffer = true;
            this.labelPageNavigation.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.labelPageNavigation.Location = new System.Drawing.Point(16, 96);
            this.labelPageNavigation.MaxVisibleLines = 1;
            this.labelPageNavigation.Name = "labelPageNavigation";
            this.labelPageNavigation.Offset = new System.Drawing.Point(0, 0);
            this.labelPageNavigation.Selectable = false;
            this.labelPageNavigation.Size = new System.Drawing.Size(57, 17);
            this.labelPageNavigation.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.labelPageNavigation.TabIndex = 3;
            this.labelPageNavigation.Text = "";
            this.labelPageNavigation.TextTransparency = 1;
            this.labelPageNavigation.ToolTip = "";
            this.labelPageNavigation.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // buttonNextSubpage
            // 
            this.buttonNextSubpage.BackColor = System.Drawing.Color.Transparent;
            this.buttonNextSubpage.ClickSound = "";
            this.buttonNextSubpage.ControlID = "200";
            this.buttonNextSubpage.DoubleBuffer = false;
            this.buttonNextSubpage.GotFocusSound = "";
            this.buttonNextSubpage.ImageStretch = true;
            this.buttonNextSubpage.Location = new System.Drawing.Point(88, 8);
            this.buttonNextSubpage.LostFocusSound = "";
            this.buttonNextSubpage.Name = "buttonNextSubpage";
            this.buttonNextSubpage.Selectable = true;
            this.buttonNextSubpage.Size = new System.Drawing.Size(32, 32);
            this.buttonNextSubpage.TabIndex = 6;
            this.buttonNextSubpage.Text = "";
            this.buttonNextSubpage.ToolTip = "";
            this.buttonNextSubpage.Click += new System.EventHandler(this.OnClickNextSubpage);
            // 
            // buttonPreviousSubpage
            // 
            this.buttonPreviousSubpage.BackColor = System.Drawing.Color.Transparent;
            this.buttonPreviousSubpage.ClickSound = "";
            this.buttonPreviousSubpage.ControlID = "190";
            this.buttonPreviousSubpage.DoubleBuffer = false;
            this.buttonPreviousSubpage.GotFocusSound = "";
            this.buttonPreviousSubpage.ImageStretch = true;
            this.buttonPreviousSubpage.Location = new System.Drawing.Point(48, 8);
            this.buttonPreviousSubpage.LostFocusSound = "";
            this.buttonPreviousSubpage.Name = "buttonPreviousSubpage";
            this.buttonPreviousSubpage.Selectable = true;
            this.buttonPreviousSubpage.Size = new System.Drawing.Size(32, 32);
            this.buttonPreviousSubpage.TabIndex = 5;
            this.buttonPreviousSubpage.Text = "";
            this.buttonPreviousSubpage.ToolTip = "";
            this.buttonPreviousSubpage.Click += new System.EventHandler(this.OnClickPreviousSubpage);
            // 
            // textSubpage
            // 
            this.textSubpage.BackColor = System.Drawing.Color.FromArgb(((System.Int32)(((System.Byte)(227)))), ((System.Int32)(((System.Byte)(224)))), ((System.Int32)(((System.Byte)(219)))));
            this.textSubpage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textSubpage.ControlID = "211";
            this.textSubpage.ForegroundTransparency = 1F;
            this.textSubpage.Location = new System.Drawing.Point(408, 104);
            this.textSubpage.Name = "textSubpage";
            this.textSubpage.Size = new System.Drawing.Size(56, 14);
            this.textSubpage.TabIndex = 4;
            this.textSubpage.Text = "";
            this.textSubpage.Transparency = 1;
            this.textSubpage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnSubpageKeyDown);
            // 
            // labelSubpage
            // 
            this.labelSubpage.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.labelSubpage.BackColor = System.Drawing.Color.Transparent;
            this.labelSubpage.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.labelSubpage.ControlID = "55";
            this.labelSubpage.DrawParentBackground = true;
            this.labelSubpage.DoubleBuffer = true;
            this.labelSubpage.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.labelSubpage.Location = new System.Drawing.Point(160, 80);
            this.labelSubpage.MaxVisibleLines = 1;
            this.labelSubpage.Name = "labelSubpage";
            this.labelSubpage.Offset = new System.Drawing.Point(0, 0);
            this.labelSubpage.Selectable = false;
            this.labelSubpage.Size = new System.Drawing.Size(10, 17);
            this.labelSubpage.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.labelSubpage.TabIndex = 14;
            this.labelSubpage.Text = "";
            this.labelSubpage.TextTransparency = 1;
            this.labelSubpage.ToolTip = "";
            this.labelSubpage.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // rightPanel
            // 
            this.rightPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rightPanel.ControlID = "110";
            this.rightPanel.GroupBoxCaption = "";
            this.rightPanel.Location = new System.Drawing.Point(416, 24);
            this.rightPanel.Name = "rightPanel";
            this.rightPanel.OutlineColor = System.Drawing.Color.FromArgb(((System.Int32)(((System.Byte)(144)))), ((System.Int32)(((System.Byte)(145)))), ((System.Int32)(((System.Byte)(153)))));
            this.rightPanel.OutlineWidth = 1F;
            this.rightPanel.RescaleMode = false;
            this.rightPanel.Size = new System.Drawing.Size(144, 56);
            this.rightPanel.TabIndex = 90;
            this.rightPanel.Transparency = 1;
            // 
            // buttonNextPage
            // 
            this.buttonNextPage.BackColor = System.Drawing.Color.Transparent;
            this.buttonNextPage.ClickSound = "";
            this.buttonNextPage.ControlID = "180";
            this.buttonNextPage.DoubleBuffer = false;
            this.buttonNextPage.GotFocusSound = "";
            this.buttonNextPage.ImageStretch = true;
            this.buttonNextPage.Location = new System.Drawing.Point(88, 40);
            this.buttonNextPage.LostFocusSound = "";
            this.buttonNextPage.Name = "buttonNextPage";
            this.buttonNextPage.Selectable = true;
            this.buttonNextPage.Size = new System.Drawing.Size(32, 32);
            this.buttonNextPage.TabIndex = 3;
            this.buttonNextPage.Text = "";
            this.buttonNextPage.ToolTip = "";
            this.buttonNextPage.Click += new System.EventHandler(this.OnClickNextPage);
            // 
            // buttonPreviousPage
            // 
            this.buttonPreviousPage.BackColor = System.Drawing.Color.Transparent;
            this.buttonPreviousPage.ClickSound = "";
            this.buttonPreviousPage.ControlID = "170";
            this.buttonPreviousPage.DoubleBuffer = false;
            this.buttonPreviousPage.GotFocusSound = "";
            this.buttonPreviousPage.ImageStretch = true;
            this.buttonPreviousPage.Location = new System.Drawing.Point(48, 40);
            this.buttonPreviousPage.LostFocusSound = "";
            this.buttonPreviousPage.Name = "buttonPreviousPage";
            this.buttonPreviousPage.Selectable = true;
            this.buttonPreviousPage.Size = new System.Drawing.Size(32, 32);
            this.buttonPreviousPage.TabIndex = 2;
            this.buttonPreviousPage.Text = "";
            this.buttonPreviousPage.ToolTip = "";
            this.buttonPreviousPage.Click += new System.EventHandler(this.OnClickPreviousPage);
            // 
            // textPage
            // 
            this.textPage.BackColor = System.Drawing.Color.FromArgb(((System.Int32)(((System.Byte)(227)))), ((System.Int32)(((System.Byte)(224)))), ((System.Int32)(((System.Byte)(219)))));
            this.textPage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textPage.ControlID = "210";
            this.textPage.ForegroundTransparency = 1F;
            this.textPage.Location = new System.Drawing.Point(408, 32);
            this.textPage.Name = "textPage";
            this.textPage.Size = new System.Drawing.Size(56, 14);
            this.textPage.TabIndex = 1;
            this.textPage.Text = "";
            this.textPage.Transparency = 1;
            this.textPage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnPageKeyDown);
            // 
            // labelPage
            // 
            this.labelPage.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.labelPage.BackColor = System.Drawing.Color.Transparent;
            this.labelPage.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.labelPage.ControlID = "50";
            this.labelPage.DrawParentBackground = true;
            this.labelPage.DoubleBuffer = true;
            this.labelPage.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.labelPage.Location = new System.Drawing.Point(168, 8);
            this.labelPage.MaxVisibleLines = 1;
            this.labelPage.Name = "labelPage";
            this.labelPage.Offset = new System.Drawing.Point(0, 0);
            this.labelPage.Selectable = false;
            this.labelPage.Size = new System.Drawing.Size(10, 17);
            this.labelPage.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.labelPage.TabIndex = 13;
            this.labelPage.Text = "";
            this.labelPage.TextTransparency = 1;
            this.labelPage.ToolTip = "";
            this.labelPage.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // labelChannel
            // 
            this.labelChannel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.labelChannel.BackColor = System.Drawing.Color.Transparent;
            this.labelChannel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.labelChannel.ControlID = "56";
            this.labelChannel.DrawParentBackground = true;
            this.labelChannel.DoubleBuffer = true;
            this.labelChannel.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.labelChannel.Location = new System.Drawing.Point(168, 8);
            this.labelChannel.MaxVisibleLines = 1;
            this.labelChannel.Name = "labelChannel";
            this.labelChannel.Offset = new System.Drawing.Point(0, 0);
            this.labelChannel.Selectable = false;
            this.labelChannel.Size = new System.Drawing.Size(10, 17);
            this.labelChannel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.labelChannel.TabIndex = 13;
            this.labelChannel.Text = "";
            this.labelChannel.TextTransparency = 1;
            this.labelChannel.ToolTip = "";
            this.labelChannel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // buttonPrevChannel
            // 
            this.buttonPrevChannel.BackColor = System.Drawing.Color.Transparent;
            this.buttonPrevChannel.ClickSound = "";
            this.buttonPrevChannel.ControlID = "191";
            this.buttonPrevChannel.DoubleBuffer = false;
            this.buttonPrevChannel.GotFocusSound = "";
            this.buttonPrevChannel.ImageStretch = true;
            this.buttonPrevChannel.Location = new System.Drawing.Point(88, 40);
            this.buttonPrevChannel.LostFocusSound = "";
            this.buttonPrevChannel.Name = "buttonPrevChannel";
            this.buttonPrevChannel.Selectable = true;
            this.buttonPrevChannel.Size = new System.Drawing.Size(32, 32);
            this.buttonPrevChannel.TabIndex = 8;
            this.buttonPrevChannel.Text = "";
            this.buttonPrevChannel.ToolTip = "";
            this.buttonPrevChannel.Click += new System.EventHandler(this.OnClickPrevChannel);
            // 
            // buttonNextChannel
            // 
            this.buttonNextChannel.BackColor = System.Drawing.Color.Transparent;
            this.buttonNextChannel.ClickSound = "";
            this.buttonNextChannel.ControlID = "192";
            this.buttonNextChannel.DoubleBuffer = false;
            this.buttonNextChannel.GotFocusSound = "";
            this.buttonNextChannel.ImageStretch = true;
            this.buttonNextChannel.Location = new System.Drawing.Point(88, 40);
            this.buttonNextChannel.LostFocusSound = "";
            this.buttonNextChannel.Name = "buttonNextChannel";
            this.buttonNextChannel.Selectable = true;
            this.buttonNextChannel.Size = new System.Drawing.Size(32, 32);
            this.buttonNextChannel.TabIndex = 9;
            this.buttonNextChannel.Text = "";
            this.buttonNextChannel.ToolTip = "";
            this.buttonNextChannel.Click += new System.EventHandler(this.OnClickNextChannel);
            // 
            // buttonChannel
            // 
            this.buttonChannel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonChannel.BackColor = System.Drawing.Color.Transparent;
            this.buttonChannel.ClickSound = "";
            this.buttonChannel.ControlID = "212";
            this.buttonChannel.DoubleBuffer = false;
            this.buttonChannel.GotFocusSound = "";
            this.buttonChannel.ImageStretch = true;
            this.buttonChannel.Location = new System.Drawing.Point(432, 184);
            this.buttonChannel.LostFocusSound = "";
            this.buttonChannel.Name = "buttonChannel";
            this.buttonChannel.Selectable = true;
            this.buttonChannel.Size = new System.Drawing.Size(112, 32);
            this.buttonChannel.TabIndex = 7;
            this.buttonChannel.Text = "";
            this.buttonChannel.ToolTip = "";
            this.buttonChannel.Click += new System.EventHandler(this.OnPickChannel);
            // 
            // checkFollowPip
            // 
            this.checkFollowPip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkFollowPip.BackColor = System.Drawing.Color.Transparent;
            this.checkFollowPip.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.checkFollowPip.Checked = false;
            this.checkFollowPip.ClickSound = "";
            this.checkFollowPip.ControlID = "218";
            this.checkFollowPip.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
            this.checkFollowPip.DoubleBuffer = false;
            this.checkFollowPip.GotFocusSound = "";
            this.checkFollowPip.Location = new System.Drawing.Point(350, 378);
            this.checkFollowPip.LostFocusSound = "";
            this.checkFollowPip.Name = "checkFollowPip";
            this.checkFollowPip.Offset = new System.Drawing.Point(22, 0);
            this.checkFollowPip.Selectable = true;
            this.checkFollowPip.Size = new System.Drawing.Size(100, 30);
            this.checkFollowPip.TabIndex = 11;
            this.checkFollowPip.Text = "";
            this.checkFollowPip.ToolTip = "";
            this.checkFollowPip.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.OnFollowPipChanged);
            // 
            // teletextOverTvCheckBox
            // 
            this.teletextOverTvCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.teletextOverTvCheckBox.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.teletextOverTvCheckBox.Checked = true;
            this.teletextOverTvCheckBox.ClickSound = "";
            this.teletextOverTvCheckBox.ControlID = "214";
            this.teletextOverTvCheckBox.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
            this.teletextOverTvCheckBox.DoubleBuffer = false;
            this.teletextOverTvCheckBox.GotFocusSound = "";
            this.teletextOverTvCheckBox.Location = new System.Drawing.Point(400, 240);
            this.teletextOverTvCheckBox.LostFocusSound = "";
            this.teletextOverTvCheckBox.Name = "teletextOverTvCheckBox";
            this.teletextOverTvCheckBox.Offset = new System.Drawing.Point(22, 0);
            this.teletextOverTvCheckBox.Selectable = true;
            this.teletextOverTvCheckBox.Size = new System.Drawing.Size(144, 24);
            this.teletextOverTvCheckBox.TabIndex = 12;
            this.teletextOverTvCheckBox.Text = "";
            this.teletextOverTvCheckBox.ToolTip = "";
            this.teletextOverTvCheckBox.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.OnTeletextOverTvChanged);
            // 
            // languageTextControl
            // 
            this.languageTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.languageTextControl.BackColor = System.Drawing.Color.Transparent;
            this.languageTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.languageTextControl.ControlID = "57";
            this.languageTextControl.DrawParentBackground = true;
            this.languageTextControl.DoubleBuffer = true;
            this.languageTextControl.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.languageTextControl.Location = new System.Drawing.Point(168, 8);
            this.languageTextControl.MaxVisibleLines = 1;
            this.languageTextControl.Name = "languageTextControl";
            this.languageTextControl.Offset = new System.Drawing.Point(0, 0);
            this.languageTextControl.Selectable = false;
            this.languageTextControl.Size = new System.Drawing.Size(10, 17);
            this.languageTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.languageTextControl.TabIndex = 13;
            this.languageTextControl.Text = "";
            this.languageTextControl.TextTransparency = 1;
            this.languageTextControl.ToolTip = "";
            this.languageTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // languageComboBox
            // 
            this.languageComboBox.ControlID = "225";
            this.languageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.languageComboBox.Location = new System.Drawing.Point(168, 144);
            this.languageComboBox.MaxDropDownItems = 10;
            this.languageComboBox.Name = "languageComboBox";
            this.languageComboBox.Size = new System.Drawing.Size(208, 21);
            this.languageComboBox.TabIndex = 10;
            this.languageComboBox.SelectedValueChanged += new System.EventHandler(this.OnLanguageValueChanged);
            // 
            // transparentTeletextCheckBox
            // 
            this.transparentTeletextCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.transparentTeletextCheckBox.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.transparentTeletextCheckBox.Checked = true;
            this.transparentTeletextCheckBox.ClickSound = "";
            this.transparentTeletextCheckBox.ControlID = "216";
            this.transparentTeletextCheckBox.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
            this.transparentTeletextCheckBox.DoubleBuffer = false;
            this.transparentTeletextCheckBox.GotFocusSound = "";
            this.transparentTeletextCheckBox.Location = new System.Drawing.Point(400, 240);
            this.transparentTeletextCheckBox.LostFocusSound = "";
            this.transparentTeletextCheckBox.Name = "transparentTeletextCheckBox";
            this.transparentTeletextCheckBox.Offset = new System.Drawing.Point(22, 0);
            this.transparentTeletextCheckBox.Selectable = true;
            this.transparentTeletextCheckBox.Size = new System.Drawing.Size(144, 24);
            this.transparentTeletextCheckBox.TabIndex = 12;
            this.transparentTeletextCheckBox.Text = "";
            this.transparentTeletextCheckBox.ToolTip = "";
            this.transparentTeletextCheckBox.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.OnTransparentTeletextChanged);
            // 
            // automaticUpdateCheckBox
            // 
            this.automaticUpdateCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.automaticUpdateCheckBox.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.automaticUpdateCheckBox.Checked = true;
            this.automaticUpdateCheckBox.ClickSound = "";
            this.automaticUpdateCheckBox.ControlID = "217";
            this.automaticUpdateCheckBox.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
            this.automaticUpdateCheckBox.DoubleBuffer = false;
            this.automaticUpdateCheckBox.GotFocusSound = "";
            this.automaticUpdateCheckBox.Location = new System.Drawing.Point(400, 240);
            this.automaticUpdateCheckBox.LostFocusSound = "";
            this.automaticUpdateCheckBox.Name = "automaticUpdateCheckBox";
            this.automaticUpdateCheckBox.Offset = new System.Drawing.Point(22, 0);
            this.automaticUpdateCheckBox.Selectable = true;
            this.automaticUpdateCheckBox.Size = new System.Drawing.Size(144, 24);
            this.automaticUpdateCheckBox.TabIndex = 12;
            this.automaticUpdateCheckBox.Text = "";
            this.automaticUpdateCheckBox.ToolTip = "";
            this.automaticUpdateCheckBox.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.OnAutomaticUpdateChanged);
            // 
            // displayHiddenCharsCheckBox
            // 
            this.displayHiddenCharsCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.displayHiddenCharsCheckBox.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.displayHiddenCharsCheckBox.Checked = true;
            this.displayHiddenCharsCheckBox.ClickSound = "";
            this.displayHiddenCharsCheckBox.ControlID = "215";
            this.displayHiddenCharsCheckBox.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
            this.displayHiddenCharsCheckBox.DoubleBuffer = false;
            this.displayHiddenCharsCheckBox.GotFocusSound = "";
            this.displayHiddenCharsCheckBox.Location = new System.Drawing.Point(400, 240);
            this.displayHiddenCharsCheckBox.LostFocusSound = "";
            this.displayHiddenCharsCheckBox.Name = "displayHiddenCharsCheckBox";
            this.displayHiddenCharsCheckBox.Offset = new System.Drawing.Point(22, 0);
            this.displayHiddenCharsCheckBox.Selectable = true;
            this.displayHiddenCharsCheckBox.Size = new System.Drawing.Size(144, 24);
            this.displayHiddenCharsCheckBox.TabIndex = 12;
            this.displayHiddenCharsCheckBox.Text = "";
            this.displayHiddenCharsCheckBox.ToolTip = "";
            this.displayHiddenCharsCheckBox.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.OnDisplayHiddenCharsChanged);
            // 
            // overlayTvTextControl
            // 
            this.overlayTvTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.overlayTvTextControl.BackColor = System.Drawing.Color.Transparent;
            this.overlayTvTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.overlayTvTextControl.ControlID = "58";
            this.overlayTvTextControl.DrawParentBackground = true;
            this.overlayTvTextControl.DoubleBuffer = true;
            this.overlayTvTextControl.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.overlayTvTextControl.Location = new System.Drawing.Point(168, 8);
            this.overlayTvTextControl.MaxVisibleLines = 1;
            this.overlayTvTextControl.Name = "overlayTvTextControl";
            this.overlayTvTextControl.Offset = new System.Drawing.Point(0, 0);
            this.overlayTvTextControl.Selectable = false;
            this.overlayTvTextControl.Size = new System.Drawing.Size(10, 17);
            this.overlayTvTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.overlayTvTextControl.TabIndex = 13;
            this.overlayTvTextControl.Text = "";
            this.overlayTvTextControl.TextTransparency = 1;
            this.overlayTvTextControl.ToolTip = "";
            this.overlayTvTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // TeletextNavigator2ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "TeletextNavigator2ftUI";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooks every handler attached in InitializeComponent, then the DockingManager
                // subscriptions from the constructor, before the components are disposed.
                treeTeletextMenu.AfterSelect -= new TreeViewEventHandler(OnNodeSelect);
                buttonSave.Click -= new System.EventHandler(OnClickSavePage);
                showTopCheckBox.CheckedChanged -= new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(OnShowTopChanged);
                buttonNextSubpage.Click -= new System.EventHandler(OnClickNextSubpage);
                buttonPreviousSubpage.Click -= new System.EventHandler(OnClickPreviousSubpage);
                textSubpage.KeyDown -= new System.Windows.Forms.KeyEventHandler(OnSubpageKeyDown);
                buttonNextPage.Click -= new System.EventHandler(OnClickNextPage);
                buttonPreviousPage.Click -= new System.EventHandler(OnClickPreviousPage);
                textPage.KeyDown -= new System.Windows.Forms.KeyEventHandler(OnPageKeyDown);
                buttonPrevChannel.Click -= new System.EventHandler(OnClickPrevChannel);
                buttonNextChannel.Click -= new System.EventHandler(OnClickNextChannel);
                buttonChannel.Click -= new System.EventHandler(OnPickChannel);
                checkFollowPip.CheckedChanged -= new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(OnFollowPipChanged);
                teletextOverTvCheckBox.CheckedChanged -= new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(OnTeletextOverTvChanged);
                languageComboBox.SelectedValueChanged -= new System.EventHandler(OnLanguageValueChanged);
                transparentTeletextCheckBox.CheckedChanged -= new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(OnTransparentTeletextChanged);
                automaticUpdateCheckBox.CheckedChanged -= new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(OnAutomaticUpdateChanged);
                displayHiddenCharsCheckBox.CheckedChanged -= new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(OnDisplayHiddenCharsChanged);

                DockingManager.GetInstance().FormStateRestoring -= new FormStateEventHandler(OnFormStateRestoring);
                DockingManager.GetInstance().FormStateSaving -= new FormStateEventHandler(OnFormStateSaving);

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion GUI Methods

        #region Event Handlers

        private void OnFormStateSaving(System.Windows.Forms.Form aForm, string aFormId, FormState aFormState)
        {
            // DockingManager raises this for every docked form, so only the call carrying this
            // type's name is handled.
            if (aFormId != this.GetType().Name)
            {
                return;
            }

            // Stores the mode so OnFormStateRestoring can reapply it.
            aFormState.Tag = this.CurrentMode;
        }

        private void OnFormStateRestoring(System.Windows.Forms.Form aForm, string aFormId, FormState aFormState)
        {
            if (aFormId != this.GetType().Name)
            {
                return;
            }

            // A missing tag or a tag of another type leaves the current mode unchanged; a valid
            // one goes through the setter, which re-skins the panel.
            if (aFormState.Tag is TTNavigatorMode)
            {
                this.CurrentMode = (TTNavigatorMode)aFormState.Tag;
            }
        }

        private void OnFollowPipChanged(bool newState)
        {
            // The choice is both saved under the "Teletext.FollowPlayer" setting and applied to
            // the controller right away.
            PmcSettingsManager.GetInstance().SetPropertyAsBool("Teletext.FollowPlayer", newState);
            TvControllerInstance.Teletext.CanFollowActivePlayer = newState;
        }

        private void OnTeletextOverTvChanged(bool newState)
        {
            // Checked means OverTv and unchecked means Standalone, so unchecking also leaves the
            // transparent overlay mode.
            TvControllerInstance.Teletext.TeletextDisplayMode = (newState ? TeletextDisplayMode.OverTv : TeletextDisplayMode.Standalone);
        }

        private void OnTeletextDisplayModeChanged(object sender, EventArgs e)
        {
            // A display mode change affects both the overlay checkboxes and whether FollowPip may
            // be enabled, so both are refreshed.
            this.UpdateTeletextCheckboxes();
            this.UpdateFollowPipCheckBoxEnabledState();
        }

        private void OnTeletextCanFollowPipChanged(object sender, EventArgs e)
        {
            checkFollowPip.SetCheckedState(TvControllerInstance.Teletext.CanFollowActivePlayer, false);
        }

        private void OnPlayersStateChanged(object sender, EventArgs e)
        {
            this.UpdateFollowPipCheckBoxEnabledState();
        }

        private void OnLanguageValueChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when the combo is empty or PopulateLanguageCombo found no
            // matching option (SelectedIndex -1); nothing is applied then.
            if (languageComboBox.SelectedItem == null)
            {
                return;
            }

            NationalOptionItem optionItem = (NationalOptionItem)languageComboBox.SelectedItem;
            TvControllerInstance.Teletext.NationalOption = optionItem.NationalOption;
        }

        private void OnClickNextChannel(object sender, EventArgs args)
        {
            TvControllerInstance.SwitchToNextChannel();
        }

        private void OnClickPrevChannel(object sender, EventArgs args)
        {
            TvControllerInstance.SwitchToPreviousChannel();
        }

        private void OnPickChannel(object sender, EventArgs args)
        {
            // The controller lives only while the picker is open; SelectionChanged switches the
            // channel live as the user moves through the list.
            browserController = ControllerManager.GetInstance().CreateTvChannelBrowserController();
            browserController.SelectionChanged += new EventHandler(OnBrowserControllerSelectionChanged);
            // OnBrowserDialogDone is the callback for when the picker closes.
            TvChannelBrowser2ftUI.PickItem(TvControllerInstance.CurrentChannelItem, new GetBrowseResultHandler(OnBrowserDialogDone), true, this, false);
        }

        private void OnBrowserControllerSelectionChanged(object sender, EventArgs e)
        {
            // The event can arrive after OnBrowserDialogDone has released the controller, so a
            // null field means ignore it.
            if (browserController != null)
            {
                OnChannelSelected(browserController.SelectedItem);
            }
        }

        void OnBrowserDialogDone(IItem selection)
        {
            // The final channel is read from the controller's SelectedItem rather than the
            // selection argument, and is applied once more before the controller is released.
            OnBrowserControllerSelectionChanged(this, EventArgs.Empty);
            if (browserController != null)
            {
                // Unsubscribe, release, then null the field, in that order; the handler guards on
                // null, so late events after release do nothing.
                browserController.SelectionChanged -= new EventHandler(OnBrowserControllerSelectionChanged);
                ControllerManager.GetInstance().ReleaseController(typeof(TvChannelBrowserController));
                browserController = null;
            }
        }

        private void OnChannelSelected(IItem aChannel)
        {
            // A non-channel item becomes null through the as cast before it is passed on.
            TvControllerInstance.SwitchToChannel(aChannel as IChannelItem);
        }

        private void OnClickNextPage(object sender, EventArgs args)
        {
            TeletextControllerInstance.GoNextPage();
        }

        private void OnClickPreviousPage(object sender, EventArgs args)
        {
            TeletextControllerInstance.GoPreviousPage();
        }

        private void OnClickNextSubpage(object sender, EventArgs args)
        {
            TeletextControllerInstance.GoNextSubpage();
        }

        private void OnClickPreviousSubpage(object sender, EventArgs args)
        {
            TeletextControllerInstance.GoPreviousSubpage();
        }

        private void OnClickSavePage(object sender, EventArgs e)
        {
            TeletextControllerInstance.SavePage();
        }

        private void OnShowTopChanged(bool newState)
        {
            // newState is not read; every change flips the mode, and the setter then sets the
            // checkbox from the new mode.
            if (CurrentMode == TTNavigatorMode.WithoutTOP)
            {
                CurrentMode = TTNavigatorMode.WithTOP;
            }

            else
            {
                CurrentMode = TTNavigatorMode.WithoutTOP;
            }
        }

        private void OnNodeSelect(object sender, TreeViewEventArgs e)
        {
            // Expands the selected TOP entry and its children and scrolls it into view before
            // jumping.
            e.Node.ExpandAll();
            e.Node.EnsureVisible();
            // Tags are always int page numbers, set in ParseNode, so the cast holds for nodes
            // built there.
            TeletextControllerInstance.GoToPage((int)e.Node.Tag);
        }

        private void OnPageKeyDown(object sender, KeyEventArgs e)
        {
            // KeyData includes modifiers, so only a bare Enter triggers the jump; Shift+Enter does
            // not.
            if (e.KeyData == Keys.Enter)
            {
                int page = 100;
                try
                {
                    // Empty, non-numeric or overflowing text makes Parse throw, and the page stays
                    // 100; for example "abc" jumps to page 100.
                    page = Int32.Parse(textPage.Text);
                }
                catch (Exception)
                {
                }
                TeletextControllerInstance.GoToPage(page);
                // Writes back the page actually requested, so bad input is replaced by 100 in the
                // box.
                textPage.Text = page.ToString();
            }
        }

        private void OnSubpageKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Enter)
            {
                int page = 100;
                int subpage = 1;
                try
                {
                    page = Int32.Parse(textPage.Text);
                    // If the page parses but the subpage does not, the parsed page is kept with
                    // subpage 1; if the page fails, both stay at 100 and 1.
                    subpage = Int32.Parse(textSubpage.Text);
                }
                catch (Exception)
                {
                }
                // The box is one-based and the controller zero-based: typing 3 requests subpage
                // index 2.
                TeletextControllerInstance.GoToPage(page, subpage - 1);
                textPage.Text = page.ToString();
                textSubpage.Text = subpage.ToString();
            }

        }

        private void OnTransparentTeletextChanged(bool newState)
        {
            // Checked means TransparentOverTv and unchecked falls back to plain OverTv, not
            // Standalone.
            TvControllerInstance.Teletext.TeletextDisplayMode = (newState ? TeletextDisplayMode.TransparentOverTv : TeletextDisplayMode.OverTv);
        }

        private void OnAutomaticUpdateChanged(bool newState)
        {
            TvControllerInstance.Teletext.AutomaticUpdate = newState;
        }

        private void OnDisplayHiddenCharsChanged(bool newState)
        {
            TvControllerInstance.Teletext.DisplayHiddenSimbols = newState;
        }
        #endregion Event Handlers

        #region GUI Helper Methods

        /// <summary>
        /// Applies the skin to the panel and restores the panel's placement in its parent afterwards.
        /// </summary>
        private void ApplySkin()
        {
            // remember parent and panel state
            Control parent = this.panel.Parent;
            // Precondition: the panel must have a parent, or this line throws a
            // NullReferenceException. Layout is suspended until ResumeLayout at the end.
            parent.SuspendLayout();
            DockStyle oldDock = this.panel.Dock;
            Point oldLocation = this.panel.Location;
            // Dock, location and z-order index are saved so the panel can go back exactly where it
            // was after re-skinning.
            int oldIndex = parent.Controls.GetChildIndex(this.panel);
            // remove from parent
            parent.Controls.Remove(this.panel);

            // adjust settings
            if (parent is Form)
            {
                (parent as Form).MinimumSize = new Size(0, 0);
            }

            // apply changes
            this.panel.Parent = this;
            // Undocked and parented to this form, the panel keeps the size the skin gives it
            // instead of being stretched by the parent.
            this.panel.Dock = DockStyle.None;
            // The skin is chosen through GetSkinName, which depends on the current mode.
            Skin();

            // adjust new form size
            if (parent is Form)
            {
                (parent as Form).ClientSize = this.panel.Size + new Size(oldLocation.X, oldLocation.Y);
                (parent as Form).MinimumSize = parent.Size;
            }

            // set it back
            this.panel.Parent = parent;
            // Restoring the z-order index keeps the panel's stacking among its siblings.
            parent.Controls.SetChildIndex(this.panel, oldIndex);
            this.panel.Location = oldLocation;
            this.panel.Dock = oldDock;
            parent.ResumeLayout(true);
        }

        #endregion GUI Helper Methods

        #region Getters/Setters

        public TTNavigatorMode CurrentMode
        {
            get
            {
                return currentMode;
            }

            set
            {
                currentMode = value;

                // The tree and its heading are shown only in WithTOP mode.
                bool newState = (currentMode == TTNavigatorMode.WithTOP);

                treeTeletextMenu.Visible = newState;
                labelPageNavigation.Visible = newState;
                showTopCheckBox.SetCheckedState(newState, false);
                // Every mode change re-skins, since the skin name depends on the mode.
                ApplySkin();
            }
        }

        protected override string GetSkinName()
        {
            // Enum ToString gives the member name, so the skin name ends in "WithTOP" or
            // "WithoutTOP".
            return base.GetSkinName() + this.currentMode.ToString();
        }
        #endregion Getters/Setters

        #region Override Methods

        protected override void Localize()
        {
            base.Localize();
            // The combo texts are localized strings, so the combo is rebuilt on each localization
            // pass.
            PopulateLanguageCombo();
        }

        protected override BaseFormTopology CreateTopology()
        {
            return new FloatingFormTopology(this);
        }

        protected override bool OnBeforeSavingTeletextPage(ref string aFileName)
        {
            SaveFileDialog saveDlg = new SaveFileDialog();
            saveDlg.Filter = "txt files (*.txt)|*.txt";
            saveDlg.FileName = aFileName;
            // Any result other than Cancel counts as confirmed.
            bool isOk = (saveDlg.ShowDialog(PmcForm.MainForm.GetContainer()) != DialogResult.Cancel);
            // The chosen name is written back through ref even when the dialog was cancelled; the
            // caller should check the return value.
            aFileName = saveDlg.FileName;
            saveDlg.Dispose();

            return (isOk);
        }

        protected override void  OnTeletextTableOfContentsChanged(ITeletextTop aTop)
        {
            // Table-of-contents notifications can arrive after the tree is disposed, so they are
            // dropped then.
            if (treeTeletextMenu.IsDisposed)
            {
                return;
            }

            // A null TOP clears the tree; otherwise the tree is merged in place by LoadTree.
            if (aTop == null)
            {
                ClearTree();
                return;
            }

            LoadTree(aTop);
        }

        protected override void OnTeletextPageFiguresChanged(int aPageNumber, int aSubpageNumber, int aSubpagesCount)
        {
            SetupPageFigures(aPageNumber, aSubpageNumber, aSubpagesCount);            
        }

        protected override FormMode GetMode()
        {
            return FormMode.TwoFt;
        }

        protected override void OnChannelChanged(string aNewChannelName, bool realSwitch)
        {
            base.OnChannelChanged(aNewChannelName, realSwitch);

            // The channel button and the player binding follow channel changes only while
            // CanFollowActivePlayer is set; otherwise the teletext stays on the channel it was
            // bound to.
            if ((aNewChannelName != previouslyUsedChannel) && (TvControllerInstance.Teletext.CanFollowActivePlayer))
            {
                buttonChannel.Text = aNewChannelName;
                TvControllerInstance.Teletext.SetActivePlayer(TvControllerInstance.ActivePlayer);
                previouslyUsedChannel = aNewChannelName;
            }
        }
        #endregion Override Methods

        #region Helper Methods

        private void SetupPageFigures(int aPageNumber, int aSubpageNumber, int aSubpagesCount)
        {
            textPage.Text = aPageNumber.ToString();
            textSubpage.Text = aSubpageNumber.ToString();

            String subpageFormat = LanguageManager.GetInstance().GetString("labelSubpageText");
            // The localized format receives the subpage number and count, e.g. 2 and 5 for the
            // second of five subpages.
            labelSubpage.Text = String.Format(subpageFormat, aSubpageNumber, aSubpagesCount);

            // Page 0 disables saving and the page controls.
            buttonSave.Enabled = aPageNumber > 0;

            UpdatePageControlsEnabledProperty(aPageNumber > 0);
            // Subpage controls are enabled only when there is more than one subpage to step
            // through.
            UpdateSubpageControlsEnabledProperty(aSubpagesCount > 1);
        }

        private void UpdatePageControlsEnabledProperty(bool enable)
        {
            textPage.Enabled = enable;
            labelPage.Enabled = enable;
            buttonNextPage.Enabled = enable;
            buttonPreviousPage.Enabled = enable;
        }

        private void UpdateSubpageControlsEnabledProperty(bool enable)
        {
            textSubpage.Enabled = enable;
            labelSubpage.Enabled = enable;
            buttonNextSubpage.Enabled = enable;
            buttonPreviousSubpage.Enabled = enable;
        }

        private void ClearTree()
        {
            // Remove all tree nodes
            try
            {
                // Exceptions from clearing are swallowed, so a failure leaves whatever nodes
                // remain.
                treeTeletextMenu.BeginUpdate();
                treeTeletextMenu.Nodes.Clear();
                treeTeletextMenu.EndUpdate();
            }
            catch (Exception) { }
        }

        private void LoadTree(ITeletextTop aTop)
        {
            treeTeletextMenu.BeginUpdate();
            // BeginUpdate/EndUpdate wrap the whole recursive merge so the tree redraws once.
            ParseNode(aTop, null);
            treeTeletextMenu.EndUpdate();
        }

        private void DeleteOldNodes(TreeNodeCollection treeNodeCollection, ITeletextTop aTop)
        {
            // Removes nodes whose page is not among aTop's direct sub-items; the other nodes keep
            // their expansion state.
            int aSubItemsCount = aTop.ItemCount;
            // Make it possible to delete items we are enumerating
            for (int i = treeNodeCollection.Count - 1; i >= 0; --i)
            {
                // Match our master copy
                int topID = (int)treeNodeCollection[i].Tag;
                // Walking the collection backwards means RemoveAt only shifts nodes already
                // checked.
                bool deleteThis = true;
                for (int j = 0; j < aSubItemsCount; ++j)
                {
                    if (topID == aTop.GetSubItem(j).Page)
                    {
                        deleteThis = false;
                        break;
                    }
                }
                if (deleteThis == true)
                {
                    treeNodeCollection.RemoveAt(i);
                    continue;
                }
            }
        }
      
        private void ParseNode(ITeletextTop aTop, TreeNode aParentTreeNode)
        {
            if (aTop == null)
            {
                return;
            }

            int aSubItemsCount = aTop.ItemCount;
            // A null parent means the top level of the tree.
            TreeNodeCollection treeNodeCollection = aParentTreeNode == null ? treeTeletextMenu.Nodes : aParentTreeNode.Nodes;
            // Deleting stale nodes first means matches below run only against pages still present.
            DeleteOldNodes(treeNodeCollection, aTop);

            for (int i = 0; i < aSubItemsCount; ++i)
            {
                int aPage = aTop.GetSubItem(i).Page;
                String aText = aTop.GetSubItem(i).Label;
                TreeNode newChildNode = null;

                // No break, so if two nodes share a page, the last one found is the node reused.
                for (int j = 0; j < treeNodeCollection.Count; j++)
                {
                    if (aPage == (int)treeNodeCollection[j].Tag)
                    {
                        treeNodeCollection[j].Text = aText;
                        newChildNode = treeNodeCollection[j];
                    }
                }

                // Example: nodes [100, 200] and items [100, 300] become [100, 300]: 200 is
                // deleted, 100 relabelled, 300 inserted at index 1.
                if (newChildNode == null)
                {
                    newChildNode = new TreeNode();
                    newChildNode.Text = aText;
                    newChildNode.Tag = aPage;
                    treeNodeCollection.Insert(i, newChildNode);
                }

                // Recurses into each item's own sub-items, merging them into that node's children.
                ParseNode(aTop.GetSubItem(i), newChildNode);
            }
        }

        private void PopulateLanguageCombo()
        {
            languageComboBox.Items.Clear();

            int currentItemIndex = -1;

            Type enumType = typeof(NationalOption);
            // Each enum member name is both the parse source and the key for its localized
            // description.
            string[] names = Enum.GetNames(enumType);

            foreach (string name in names)
            {
                NationalOption option;

                try
                {
                    option = (NationalOption)Enum.Parse(enumType, name);
                }

                catch
                {
                    // A name that fails to parse is skipped and gets no combo entry.
                    continue;
                }

                string optionDescription = LanguageManager.GetInstance().GetString(name);
                int newIndex = languageComboBox.Items.Add(new NationalOptionItem(optionDescription, option));

                if (TeletextControllerInstance.NationalOption == option)
                {
                    currentItemIndex = newIndex;
                }
            }

            // Stays -1 when no option matches the controller's current option, leaving the combo
            // with no selection.
            languageComboBox.SelectedIndex = currentItemIndex;
        }

        private void UpdateTeletextCheckboxes()
        {
            // Both OverTv and TransparentOverTv count as overlay, so the overlay checkbox is
            // checked for either.
            bool overlayTvChecked = (TvControllerInstance.Teletext.TeletextDisplayMode == TeletextDisplayMode.OverTv) ||
                                    (TvControllerInstance.Teletext.TeletextDisplayMode == TeletextDisplayMode.TransparentOverTv);

            teletextOverTvCheckBox.SetCheckedState(overlayTvChecked, false);
            transparentTeletextCheckBox.SetCheckedState(TvControllerInstance.Teletext.TeletextDisplayMode == TeletextDisplayMode.TransparentOverTv, false);
            transparentTeletextCheckBox.Enabled = teletextOverTvCheckBox.Checked;

            // Example: in Standalone the overlay box is unchecked, so the transparent box is both
            // disabled and forced unchecked.
            if (!transparentTeletextCheckBox.Enabled)
            {
                transparentTeletextCheckBox.SetCheckedState(false, false);
            }
        }

        private void UpdateFollowPipCheckBoxEnabledState()
        {
            bool playersStateOk = PlayerArranger.GetInstance().HasChildPlayers;
            // FollowPip is enabled only with child players present and in a mode that is neither
            // overlay mode, e.g. Standalone.
            bool teletextModeIsOk = (TvControllerInstance.Teletext.TeletextDisplayMode != TeletextDisplayMode.OverTv) &&
                                    (TvControllerInstance.Teletext.TeletextDisplayMode != TeletextDisplayMode.TransparentOverTv);

            checkFollowPip.Enabled = playersStateOk && teletextModeIsOk;
        }
        #endregion Helper Methods
    }
}
