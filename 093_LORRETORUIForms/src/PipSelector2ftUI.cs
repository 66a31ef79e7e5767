/*
 * Shows a floating window with one row per player: the main player first, then each child player
 * from the PlayerArranger, and optionally a last row that offers to create a new one. Each row is
 * a PipControlGroup, a set of controls parented straight to the form's panel and moved as one
 * unit. A hidden skin group is created once in the constructor, and CopySkin clones its bounds and
 * images into every later row. DoUpdate runs on each PlayersStateChanged once Initialize has
 * subscribed; it resizes the row list, fills each row and sizes the form. Row clicks come back
 * through Activate and Close and go out as ActivatePip, CreatePip or ClosePip.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Elreno.Spezi.Controls;

using LORRETOR.UI.Controls;
using LORRETOR.Typedefs;

using BraviVia.Translation;

namespace LORRETOR.UI.Forms
{
        /// <summary>
        /// One selector row: a background panel that holds a state icon, a channel label, a device
        /// label and a close button, plus a hidden image list for the panel's inactive and active
        /// backgrounds.
        /// </summary>
        public class PipControlGroup
        {
                private WinPictureBox pipStatePictureBox;
                private LORRETOR.UI.Forms.Controls.WinImageList panelImages;
                private global::Elreno.Spezi.Controls.GalrozaPanel pipPanel;
                private global::Elreno.Spezi.Controls.GalrozaButton closePipButton;
                private global::Elreno.Spezi.Controls.GalrozaTextControl deviceNameTextControl;
                private global::Elreno.Spezi.Controls.GalrozaTextControl channelNameTextControl;

                public event EventHandler Activate;
                public event EventHandler Close;

                /// <summary>
                /// The six controls that SetParent, SetVisibility, TranslateVertically and Dispose
                /// act on together; panelImages is included even though it starts hidden.
                /// </summary>
                Control[] controls;
                /// <summary>
                /// The player Control this row stands for, or null on the create-new row; the form
                /// reads it back in OnActivatePip and OnClosePip.
                /// </summary>
                object data;
                bool disposed = false;

                public PipControlGroup()
                {
                        this.InitializeComponent();
                        // Replaces the label's font with a bold copy of its current font.
                        this.channelNameTextControl.Font = new System.Drawing.Font(this.channelNameTextControl.Font, FontStyle.Bold);
                        // Built after InitializeComponent because the fields are still null before
                        // it runs.
                        controls = new Control[] { panelImages, pipPanel, pipStatePictureBox, channelNameTextControl, deviceNameTextControl, closePipButton };
                }

                public object Data
                {
                        get { return data; }
                        set { data = value; }
                }

                /// <summary>
                /// Detaches each control from its parent before disposing it, then clears the array
                /// slot, so the group must not be used afterwards.
                /// </summary>
                public void Dispose()
                {
                        if (disposed) return;
                        for (int i = 0; i < controls.Length; ++i)
                        {
                                controls[i].Parent = null;
                                controls[i].Dispose();
                                controls[i] = null;
                        }
                }
                
                public void SetChannelName(string aChannelName)
                {
                        channelNameTextControl.Text = aChannelName;
                }

                public void SetDeviceName(string aDeviceName)
                {
                        deviceNameTextControl.Text = aDeviceName;
                }

                public void SetPipStateIcon(Image anIcon)
                {
                        pipStatePictureBox.Image = anIcon;
                }

                public void SetActive(bool active)
                {
                        // Index 0 is the inactive background and 1 the active one; with fewer than
                        // two images, such as the empty array set in InitializeComponent, the
                        // background is left as it is.
                        if (panelImages.Images.Length >= 2)
                                pipPanel.BackgroundImage = panelImages.Images[active ? 1 : 0];
                }
                
                public void SetCloseEnabledState(bool enabled)
                {
                        closePipButton.Enabled = enabled;
                }
                
                /// <summary>
                /// Moves the four visible controls into pipPanel and turns their form coordinates
                /// into panel coordinates. It must run after TranslateVertically and SetParent,
                /// because calling those later would pull the children back onto the form or shift
                /// them a second time.
                /// </summary>
                public void Setup()
                {
                        pipStatePictureBox.Parent = pipPanel;
                        channelNameTextControl.Parent = pipPanel;
                        deviceNameTextControl.Parent = pipPanel;
                        closePipButton.Parent = pipPanel;

                        // Example: picture box at (8, 32) and pipPanel at (40, 32) become (-32, 0)
                        // inside the panel; this only holds because the reparenting above keeps
                        // the old location values.
                        SetLocationRelativeToPipPanel(pipStatePictureBox);
                        SetLocationRelativeToPipPanel(channelNameTextControl);
                        SetLocationRelativeToPipPanel(deviceNameTextControl);
                        SetLocationRelativeToPipPanel(closePipButton);
                }

                public void SetParent(Control aParent)
                {
                        for (int i = 0; i < controls.Length; ++i)
                                controls[i].Parent = aParent;
                }

                public void SetVisibility(bool visible)
                {
                        for (int i = 0; i < controls.Length; ++i)
                                controls[i].Visible = visible;
                }
                                
                /// <summary>
                /// Only the panel's height is used as the row height, so the form's row spacing
                /// depends on pipPanel alone.
                /// </summary>
                public int GetHeight()
                {
                        return pipPanel.Height;
                }

                /// <summary>
                /// Shifts every control by the same amount; it is applied while all of them still
                /// share the form's coordinates, before Setup.
                /// </summary>
                public void TranslateVertically(int anOffset)
                {
                        for (int i = 0; i < controls.Length; ++i)
                                controls[i].Top += anOffset;
                }
                
                /// <summary>
                /// Copies layout and images from this group into another. Images are cloned, so the
                /// target holds its own Image instances; text, fonts and Data are not copied.
                /// pipPanel's bounds include its location, so the target starts at this group's
                /// position until TranslateVertically adds the row offset.
                /// </summary>
                public void CopySkin(PipControlGroup toControlGroup)
                {
                        toControlGroup.pipStatePictureBox.Bounds 		= pipStatePictureBox.Bounds;

                        // Replaces the target's array with a new one of the same length, which
                        // also sets how many backgrounds SetActive can pick from.
                        toControlGroup.panelImages.Images = new Image[panelImages.Images.Length];
                        for (int i = 0; i < panelImages.Images.Length; ++i)
                                toControlGroup.panelImages.Images[i] = GetImageClone(panelImages.Images[i]);

                        toControlGroup.channelNameTextControl.Bounds 				= channelNameTextControl.Bounds;
                        toControlGroup.channelNameTextControl.BackgroundImage 		= GetImageClone(channelNameTextControl.BackgroundImage);
                        toControlGroup.channelNameTextControl.Offset 				= channelNameTextControl.Offset;
                        toControlGroup.channelNameTextControl.CaptionScale 			= channelNameTextControl.CaptionScale;
                        toControlGroup.channelNameTextControl.StretchMode 			= channelNameTextControl.StretchMode;
                        toControlGroup.channelNameTextControl.Trimming				= channelNameTextControl.Trimming;

                        toControlGroup.deviceNameTextControl.Bounds 				= deviceNameTextControl.Bounds;
                        toControlGroup.deviceNameTextControl.BackgroundImage 		= GetImageClone(deviceNameTextControl.BackgroundImage);
                        toControlGroup.deviceNameTextControl.Offset 				= deviceNameTextControl.Offset;
                        toControlGroup.deviceNameTextControl.CaptionScale 			= deviceNameTextControl.CaptionScale;
                        toControlGroup.deviceNameTextControl.StretchMode 			= deviceNameTextControl.StretchMode;
                        toControlGroup.deviceNameTextControl.Trimming				= deviceNameTextControl.Trimming;

                        toControlGroup.closePipButton.Bounds 						= closePipButton.Bounds;
                        toControlGroup.closePipButton.ImageDisabled 				= GetImageClone(closePipButton.ImageDisabled);
                        toControlGroup.closePipButton.ImageDown 					= GetImageClone(closePipButton.ImageDown);
                        toControlGroup.closePipButton.ImageMouseOver 				= GetImageClone(closePipButton.ImageMouseOver);
                        toControlGroup.closePipButton.ImageNormal 					= GetImageClone(closePipButton.ImageNormal);

                        toControlGroup.pipPanel.Bounds 								= pipPanel.Bounds;
                }
                
                /// <summary>
                /// A null image passes through as null, for example a close-button state that has
                /// no image.
                /// </summary>
                private Image GetImageClone(Image anImage)
                {
                        return anImage != null ? (Image)anImage.Clone() : null;
                }

                /// <summary>
                /// Subtracts the panel's position from the control's location, so a control level
                /// with the panel's top edge ends up at y = 0 inside it.
                /// </summary>
                private void SetLocationRelativeToPipPanel(Control aControl)
                {
                        Point controlloc = aControl.Location;
                        controlloc.Offset(-pipPanel.Left, -pipPanel.Top);
                        aControl.Location = controlloc;
                }

                /// <summary>
                /// Creates and configures the controls; clicks on the panel, the icon and both
                /// labels all go to OnPipClick, and only the close button goes to
                /// OnClosePipButtonClick.
                /// </summary>
                private void InitializeComponent()
                {
                        this.pipStatePictureBox = new WinPictureBox();
                        this.deviceNameTextControl = new GalrozaTextControl();
                        this.channelNameTextControl = new GalrozaTextControl();
                        this.pipPanel = new GalrozaPanel();
                        this.closePipButton = new GalrozaButton();
						
						this.panelImages = new Controls.WinImageList();
						this.panelImages.ControlID = "180";
						this.panelImages.Images = new Image[]{};
						this.panelImages.Location = new Point(8, 0);
						this.panelImages.Name = "panelImages";
						this.panelImages.Size = new Size(21, 21);
						this.panelImages.TabStop = false;
						this.panelImages.Visible = false;
						
						this.pipPanel.BackColor = Color.Transparent;
                        this.pipPanel.ControlID = "130";
                        this.pipPanel.Location = new Point(40, 0);
                        this.pipPanel.Name = "pipPanel";
                        this.pipPanel.Size = new Size(112, 24);
                        this.pipPanel.TabIndex = 8;
                        this.pipPanel.Text = "";
                        this.pipPanel.Click += new EventHandler(OnPipClick);
            
                        this.pipStatePictureBox.BackColor = Color.Transparent;
                        this.pipStatePictureBox.ControlID = "218";
                        this.pipStatePictureBox.Location = new Point(8, 0);
                        this.pipStatePictureBox.Name = "pipStatePictureBox";
                        this.pipStatePictureBox.Size = new Size(21, 21);
                        this.pipStatePictureBox.TabIndex = 4;
                        this.pipStatePictureBox.TabStop = false;
                        this.pipStatePictureBox.Click += new EventHandler(OnPipClick);
                        
                        this.channelNameTextControl.AntiAlias = GalrozaTextAntiAlias.Video;
                        this.channelNameTextControl.BackColor = Color.Transparent;
                        this.channelNameTextControl.CaptionScale = new Size(1000, 1000);
                        this.channelNameTextControl.ControlID = "156";
                        this.channelNameTextControl.DoubleBuffer = true;
                        this.channelNameTextControl.HorizontalAlign = StringAlignment.Near;
                        this.channelNameTextControl.Location = new Point(160, 0);
                        this.channelNameTextControl.MaxVisibleLines = 1;
                        this.channelNameTextControl.Name = "channelNameTextControl";
                        this.channelNameTextControl.Offset = new Point(0, 0);
                        this.channelNameTextControl.Selectable = false;
                        this.channelNameTextControl.Size = new Size(112, 23);
                        this.channelNameTextControl.StretchMode = GalrozaTextStretchModes.Normal;
                        this.channelNameTextControl.TabIndex = 7;
                        this.channelNameTextControl.Text = "";
                        this.channelNameTextControl.TextTransparency = 1;
                        this.channelNameTextControl.ToolTip = "";
                        this.channelNameTextControl.Transparency = 0;
                        this.channelNameTextControl.VerticalAlign = StringAlignment.Center;
                        this.channelNameTextControl.Click += new EventHandler(OnPipClick);
                        
                        this.deviceNameTextControl.AntiAlias = GalrozaTextAntiAlias.Video;
                        this.deviceNameTextControl.BackColor = Color.Transparent;
                        this.deviceNameTextControl.CaptionScale = new Size(1000, 1000);
                        this.deviceNameTextControl.ControlID = "216";
                        this.deviceNameTextControl.DoubleBuffer = true;
                        this.deviceNameTextControl.HorizontalAlign = StringAlignment.Near;
                        this.deviceNameTextControl.Location = new Point(160, 0);
                        this.deviceNameTextControl.MaxVisibleLines = 1;
                        this.deviceNameTextControl.Name = "deviceNameTextControl";
                        this.deviceNameTextControl.Offset = new Point(0, 0);
                        this.deviceNameTextControl.Selectable = false;
                        this.deviceNameTextControl.Size = new Size(112, 23);
                        this.deviceNameTextControl.StretchMode = GalrozaTextStretchModes.Normal;
                        this.deviceNameTextControl.TabIndex = 7;
                        this.deviceNameTextControl.Text = "";
                        this.deviceNameTextControl.TextTransparency = 1;
                        this.deviceNameTextControl.ToolTip = "";
                        this.deviceNameTextControl.Transparency = 0;
                        this.deviceNameTextControl.VerticalAlign = StringAlignment.Center;
                        this.deviceNameTextControl.Click += new EventHandler(OnPipClick);

                        this.closePipButton.Animator.Enabled = false;
                        this.closePipButton.BackColor = Color.Transparent;
                        this.closePipButton.ClickSound = "";
                        this.closePipButton.ControlID = "219";
                        this.closePipButton.DoubleBuffer = true;
                        this.closePipButton.DrawParentBackground = true;
                        this.closePipButton.GotFocusSound = "";
                        this.closePipButton.ImageDisabled = null;
                        this.closePipButton.ImageDown = null;
                        this.closePipButton.ImageMouseOver = null;
                        this.closePipButton.ImageNormal = null;
                        this.closePipButton.ImageStretch = true;
                        this.closePipButton.Location = new Point(40, 0);
                        this.closePipButton.LostFocusSound = "";
                        this.closePipButton.Name = "closePipButton";
                        this.closePipButton.Selectable = true;
                        this.closePipButton.Size = new Size(112, 24);
                        this.closePipButton.TabIndex = 8;
                        this.closePipButton.Text = "";
                        this.closePipButton.ToolTip = "";
                        this.closePipButton.Click += new EventHandler(OnClosePipButtonClick);
                }
                
                /// <summary>
                /// Raises Activate with this group as sender, so handlers can read Data; the wait
                /// cursor is restored in finally even if a handler throws, and with no subscribers
                /// nothing happens.
                /// </summary>
                private void OnPipClick(object sender, EventArgs e)
                {
                        if (Activate != null)
                        {
                                Cursor.Current = Cursors.WaitCursor;
                                try
                                {
                                        Activate(this, EventArgs.Empty);
                                }
                                finally
                                {
                                        Cursor.Current = Cursors.Default;
                                }
                        }
                }
                
                /// <summary>
                /// Same pattern as OnPipClick, but raises Close; it only fires while the close
                /// button is enabled.
                /// </summary>
                private void OnClosePipButtonClick(object sender, System.EventArgs e)
                {
                        if (Close != null)
                        {
                                Cursor.Current = Cursors.WaitCursor;
                                try
                                {
                                        Close(this, EventArgs.Empty);
                                }
                                finally
                                {
                                        Cursor.Current = Cursors.Default;
                                }
                        }
                }
        }

        /// <summary>
        /// Floating form that lists the players and lets the user switch to, close or create one.
        /// </summary>
        public class PipSelector2ftUI : BaseForm
        {
                public event PipWindowHandler ActivatePip;
                public event EventHandler CreatePip;
                public event PipWindowHandler ClosePip;
                
                /// <summary>
                /// Checked in DoUpdate to decide whether to add the create-new row; a null delegate
                /// counts as false.
                /// </summary>
                public IsItTrueDelegate CanCreateNewPip;
                public IsItTrueDelegate CanCloseActivePip;

                /// <summary>
                /// Running y offset for the next row: each created row adds its height plus the
                /// gap, and each removed row takes the same amount off again.
                /// </summary>
                int nextTop; // Next location for a control group..

                /// <summary>
                /// Vertical gap below each row, used both for placing rows and for the form's
                /// height.
                /// </summary>
                int pixelsBetweenControlGroups = 8;

                /// <summary>
                /// It is never in pipControlGroupList and never advances nextTop, so it does not
                /// take up a visible row.
                /// </summary>
                PipControlGroup skinControlGroup; // The skin control group is used used to populate all other control groups with the image..

                ArrayList		pipControlGroupList; // An array list holding all our control groups..
                
                public PipSelector2ftUI()
                {
                        InitializeComponent();

                        // Initialize the PIP Control Group Array List..
                        pipControlGroupList = new ArrayList();

                        // Create control group skin object 

                        skinControlGroup = CreateRawPipControlGroup();
                        // Stays parented to the panel at offset 0 but hidden, and serves only as
                        // the template that CopySkin copies from.
                        skinControlGroup.SetVisibility(false);

                        // The skin group was placed without advancing the offset, so the first
                        // real row also starts at 0.
                        nextTop = 0;
                }

                /// <summary>
                /// Rebuilds the rows from the arranger's current state. Example: two child players
                /// with creation allowed gives 2 + 1 + 1 = 4 rows, with main at index 0, children
                /// at 1 and 2, and the new-pip row at 3; with a 24-pixel panel the form height is 4
                /// × (24 + 8) + 10 = 138.
                /// </summary>
                public void DoUpdate()
                {
                        // Suspend the layout of the control..
                        panel.SuspendLayout();
                        // Get the list of the pip players from the player arranger..
                        Control[] pips = PlayerArranger.GetChildPlayers();

                        // Find out if we are able to create new pips..
                        bool createEntry = (CanCreateNewPip != null && CanCreateNewPip());

                        // Get the number of control groups that we want to show..
                        int currentPlayersNumber = (pips != null ? pips.Length : 0) + 1;
                        // The extra row is the last one, which UpdateControlForNewPip fills.
                        if (createEntry)
                                currentPlayersNumber++;

                        // Adjust the control list..
                        AdjustControlList(currentPlayersNumber);

                        // Row 0 is always the main player, and child players follow in the order
                        // the arranger returns them.
                        int pipControlIndex = 0;
                        
                        // Update the main player..
                        UpdateControlForPlayer(PlayerArranger.MainPlayer, pipControlIndex);
                        
                        // Update the other pip players..
                        if (pips != null)
                                foreach (Control pip in pips)
                                        UpdateControlForPlayer(pip, ++pipControlIndex);

                        // Update the "new pip" options
                        if (createEntry)
                                UpdateControlForNewPip();

                        // Update the form size..
                        ClientSize = new Size(panel.TopLevelControl.ClientSize.Width, currentPlayersNumber * (skinControlGroup.GetHeight() + pixelsBetweenControlGroups) + 10);

                        // Resume the layout of the control..
                        panel.ResumeLayout();
                }

                /// <summary>
                /// From here on, every players-state change on the arranger triggers DoUpdate.
                /// </summary>
                public override void Initialize()
                {
                        base.Initialize();
                        this.PlayerArranger.PlayersStateChanged += new EventHandler(OnPlayersStateChanged);
                }

                public override void Uninitialize()
                {
                        // Removal works with a new delegate because delegates to the same method
                        // on the same instance compare equal.
                        this.PlayerArranger.PlayersStateChanged -= new EventHandler(OnPlayersStateChanged);
                        base.Uninitialize();
                }

                /// <summary>
                /// Disposes the skin group and every row; AdjustControlList(0) also unhooks each
                /// row's handlers and resets nextTop.
                /// </summary>
                protected override void Dispose(bool disposing)
                {
                        if (disposing)
                        {
                                // Dispose of skin group..
                                if (skinControlGroup != null)
                                {
                                        skinControlGroup.Dispose();
                                        skinControlGroup = null;
                                }

                                // Dispose of the control groups..
                                if (pipControlGroupList != null)
                                {
                                        AdjustControlList(0);
                                        pipControlGroupList = null;
                                }
                        }

                        base.Dispose(disposing);
                }

                protected override BaseFormTopology CreateTopology()
                {
                        return new FloatingFormTopology(this); 
                }

                /// <summary>
                /// A row with no player in Data is the create-new row and raises CreatePip; any
                /// other row raises ActivatePip with its player. Without an ActivatePip subscriber,
                /// neither event is raised.
                /// </summary>
                private void OnActivatePip(object sender, EventArgs e)
                {
                        if (ActivatePip == null) return;

                        PipControlGroup row = sender as PipControlGroup;
                        Control pip = row.Data as Control;
                        if (row == null)
                                return;
                        
                        if (pip == null)
                        {
                                // If we have a new pip data but no pip available, it's the "create new pip" info..
                                if (CreatePip != null)
                                        CreatePip(sender, e);
                                return;
                        }

                        if (ActivatePip != null)
                                ActivatePip(sender, pip);
                }

                /// <summary>
                /// Forwards a close request with the row's player; the create-new row has null Data
                /// and is ignored.
                /// </summary>
                private void OnClosePip(object sender, EventArgs e)
                {
                        if (ClosePip == null) return;

                        PipControlGroup row = sender as PipControlGroup;
                        Control pip = row.Data as Control;
                        if (row == null || pip == null)
                                return;

                        ClosePip(sender, pip);
                }

                private void OnPlayersStateChanged(object sender, EventArgs e)
                {
                        DoUpdate();
                }

                /// <summary>
                /// Rows are only ever removed from the end and appended at the end, so nextTop
                /// always tracks the bottom of the last row. Example: going from 5 to 3 rows
                /// disposes indexes 4 and 3 and lowers nextTop by two row pitches.
                /// </summary>
                private void AdjustControlList(int currentPlayersNumber)
                {
                        // Remove the excess rows..
                        for (int idx = pipControlGroupList.Count - 1; idx >= currentPlayersNumber; --idx)
                        {
                                PipControlGroup row = (PipControlGroup)pipControlGroupList[idx];
                                RemoveHandlers(row);
                                // Taken off before Dispose, while the row's height can still be
                                // read.
                                nextTop -= (pixelsBetweenControlGroups + row.GetHeight());
                                row.Dispose();
                                pipControlGroupList.RemoveAt(idx);
                        }

                        // Add after the existing rows..
                        for (int idx = pipControlGroupList.Count; idx < currentPlayersNumber; ++idx)
                                CreatePipControlGroup();
                }

                /// <summary>
                /// Fills one row from the arranger. If the player has no attributes, the row keeps
                /// whatever it showed before. Device text example: name "A", antenna index 1 and
                /// translated signal type "S" give "A[1] S".
                /// </summary>
                private void UpdateControlForPlayer(Control aPlayer, int aPlayerIndex)
                {
                        PlayerAttributes attributes = PlayerArranger.GetPlayerAttributes(aPlayer);
                        if (attributes == null) return;

                        PipControlGroup pipControlGroup = (PipControlGroup)this.pipControlGroupList[aPlayerIndex];
                        if (pipControlGroup == null) return;

                        // Set data for state icon..
                        int state = PlayerArranger.GetPlayerState(aPlayer);
                        pipControlGroup.Data = aPlayer;
                        // Bit 0 of the state marks the active player and picks the active
                        // background.
                        pipControlGroup.SetActive((state & 1) == 1);
                        // The same state value chooses the icon shown in the row.
                        pipControlGroup.SetPipStateIcon(PlayerArranger.GetPicon(state));
                        
                        // Set data for channel name..
                        pipControlGroup.SetChannelName(attributes.ChannelName);

                        // Get the "translated" version of the signal type..
                        string signalType = LanguageManager.GetInstance().GetString(attributes.SignalType.ToString());

                        // Set data for device name..
                        pipControlGroup.SetDeviceName(attributes.DeviceName + "[" + attributes.AntennaIndex.ToString() + "] " + signalType);

                        // Set data for Close Enabled..
                        pipControlGroup.SetCloseEnabledState(aPlayer != PlayerArranger.MainPlayer);
                }

                /// <summary>
                /// Used only when DoUpdate has counted the extra row, so the last row is the
                /// create-new one.
                /// </summary>
                private void UpdateControlForNewPip()
                {
                        PipControlGroup pipControlGroup = (PipControlGroup)this.pipControlGroupList[this.pipControlGroupList.Count - 1];

                        // Null Data is how OnActivatePip tells this row apart and raises CreatePip
                        // instead.
                        pipControlGroup.Data = null;
                        pipControlGroup.SetActive(false);
                        pipControlGroup.SetPipStateIcon(PlayerArranger.GetPicon(16));
                        pipControlGroup.SetChannelName(string.Empty);
                        pipControlGroup.SetDeviceName(LanguageManager.GetInstance().GetString("newPipButton.Text"));
                        pipControlGroup.SetCloseEnabledState(false);
                }
                
                /// <summary>
                /// Order matters: the raw group is skinned, placed at nextTop and parented, then
                /// Setup reparents its children, and only after that is the offset advanced for the
                /// next row.
                /// </summary>
                private PipControlGroup CreatePipControlGroup()
                {
                        // Create the row..
                        PipControlGroup row = CreateRawPipControlGroup();
                        row.Setup();

                        // Add the rows handlers..
                        AddHandlers(row);

                        // Add the row to the list..
                        pipControlGroupList.Add(row);

                        // Adjust the next row position..
                        nextTop += (pixelsBetweenControlGroups + row.GetHeight());

                        return row;
                }

                /// <summary>
                /// Skins, places and parents a group without listing it or advancing nextTop, which
                /// is what the skin group itself needs.
                /// </summary>
                private PipControlGroup CreateRawPipControlGroup()
                {
                        //Create a new instance..
                        PipControlGroup newControlGroup = new PipControlGroup();

                        // Null only during the constructor's own creation of the skin group.
                        if(this.skinControlGroup != null)
                                this.skinControlGroup.CopySkin(newControlGroup);

                        // Adjust the next row position..
                        newControlGroup.TranslateVertically(this.nextTop);
                        
                        // Add the row to the panel..
                        newControlGroup.SetParent(this.panel);
                        
                        return newControlGroup;
                }

                /// <summary>
                /// Subscribed once per row when it is created, and removed again in
                /// AdjustControlList before the row is disposed.
                /// </summary>
                private void AddHandlers(PipControlGroup aControlGroup)
                {
                        aControlGroup.Activate += new EventHandler(OnActivatePip);
                        aControlGroup.Close += new EventHandler(OnClosePip);
                }

                private void RemoveHandlers(PipControlGroup aControlGroup)
                {
                        aControlGroup.Activate -= new EventHandler(OnActivatePip);
                        aControlGroup.Close -= new EventHandler(OnClosePip);
                }
                
                /// <summary>
                /// Designer-style setup of the base panel and the initial form size; DoUpdate later
                /// overwrites ClientSize.
                /// </summary>
                private void InitializeComponent()
                {
                        this.panel.SuspendLayout();
                        this.SuspendLayout();
                        // 
                        // panel
                        // 
                        this.panel.Name = "panel";
                        // 
                        // form
                        // 
                        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
                        this.ClientSize = new System.Drawing.Size(568, 397);
                        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
                        this.Name = "PipSelector2ftUI";
                        this.panel.ResumeLayout(false);
                        this.ResumeLayout(false);
                }
                
                /// <summary>
                /// Looks up the arranger instance on every access rather than storing it.
                /// </summary>
                PlayerArranger PlayerArranger { get { return LORRETOR.UI.Forms.PlayerArranger.GetInstance(); } }
        }
}
