/*
 * Shows a channel's name, frequency and audio mode as label/value pairs on a floating form. The
 * constructor builds the controls, keeps the channel it was given and subscribes to the docking
 * manager's form-state restoring event. Initialize then creates the player controller through the
 * subclass factory, localizes and fills the fields, falling back to the controller's current
 * channel when none was given. Uninitialize returns the controller to the controller manager by
 * type, and Dispose removes the docking subscription.
 */
using System.Drawing;
using Elreno.Spezi.Controls;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Movie;
using LORRETOR.Typedefs;
using System.Windows.Forms;
using LORRETOR.UI.Palettes;

namespace LORRETOR.UI.Forms
{
    public abstract class BaseChannelInfo2ftUI : BaseForm
    {
        private GalrozaTextControl channelNameLabel;
        private GalrozaTextControl frequencyLabel;
        private GalrozaTextControl channelNameTextControl;
        private GalrozaTextControl frequencyTextControl;
        protected GalrozaTextControl audioModeLabel;
        protected GalrozaTextControl audioModeTextControl;
        /// <summary>
        /// Stays null until Initialize runs; RefreshForm checks for that before asking it for a
        /// channel.
        /// </summary>
        private ChannelPlayerController playerController = null;
        /// <summary>
        /// May be null, in which case the first RefreshForm falls back to the controller's channel.
        /// </summary>
        private IChannelInfo initialChannelInfo;

        /// <summary>
        /// Called once, from Initialize; the type of the returned controller is what Uninitialize
        /// releases.
        /// </summary>
        protected abstract ChannelPlayerController CreateChannelPlayerController();

        public BaseChannelInfo2ftUI(IChannelInfo aChannelInfo)
        {
            this.InitializeComponent();

            initialChannelInfo = aChannelInfo;

            // Removed again in Dispose; the new delegate there still matches because delegates
            // compare by target and method.
            LORRETOR.UI.Docking.DockingManager.GetInstance().FormStateRestoring += new LORRETOR.UI.Docking.FormStateEventHandler(OnFormStateRestoring);            
        }

        #region Virtual
        
        /// <summary>
        /// Expects a non-null channel, which RefreshForm ensures; subclasses call this first and
        /// then fill their own extra fields.
        /// </summary>
        protected virtual void ShowChannelInfo(IChannelInfo channelInfo)
        {
            channelNameTextControl.Text = channelInfo.ChannelName;
            frequencyTextControl.Text = channelInfo.Frequency.ToString();
            audioModeTextControl.Text = channelInfo.AudioMode;
        }

        #endregion

        #region Base overrides

        protected override BaseFormTopology CreateTopology()
        {
            return new FloatingFormTopology(this);
        }

        protected override FormMode GetMode()
        {
            return FormMode.TwoFt;
        }

        public override void Initialize()
        {
            base.Initialize();

            // Must come before RefreshForm so that a null initial channel can be looked up through
            // the controller.
            playerController = CreateChannelPlayerController();

            this.Localize();
            
            this.RefreshForm(initialChannelInfo);
        }

        public override void Uninitialize()
        {
            // Expects Initialize to have run, since it reads the controller's type.
            Controller.ControllerManager.GetInstance().ReleaseController(playerController.GetType());

            base.Uninitialize();
        }

        public override string GetFormIdName()
        {
            // OnFormStateRestoring compares against this id to pick out restores meant for this
            // form.
            return "BaseChannelInfo2ftUI";
        }

        #endregion

        public void RefreshForm(IChannelInfo channelInfo)
        {
            // With no channel given, asks the controller (if it exists) for its current one; if
            // that is also null the fields keep their old text.
            if (channelInfo == null)
            {
                channelInfo = (playerController == null) ? null : playerController.GetChannelInfo(null);
            }

            if (channelInfo == null)
            {
                return;
            }

            this.ShowChannelInfo(channelInfo);            
        }

        #region Form Initialization

        private void InitializeComponent()
        {
            this.channelNameLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.frequencyLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.channelNameTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.frequencyTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.audioModeLabel = new GalrozaTextControl();
            this.audioModeTextControl = new GalrozaTextControl();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.frequencyTextControl);
            this.panel.Controls.Add(this.channelNameTextControl);
            this.panel.Controls.Add(this.frequencyLabel);
            this.panel.Controls.Add(this.channelNameLabel);
            this.panel.Controls.Add(this.audioModeTextControl);
            this.panel.Controls.Add(this.audioModeLabel);
            this.panel.Name = "panel";
            // 
            // channelNameLabel
            // 
            this.channelNameLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.channelNameLabel.BackColor = System.Drawing.Color.Transparent;
            this.channelNameLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.channelNameLabel.ControlID = "51";
            this.channelNameLabel.DoubleBuffer = true;
            this.channelNameLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.channelNameLabel.HorizontalAlign =
                System.Drawing.StringAlignment.Near;
            this.channelNameLabel.Location = new System.Drawing.Point(32, 24);
            this.channelNameLabel.MaxVisibleLines = 1;
            this.channelNameLabel.Name = "channelNameLabel";
            this.channelNameLabel.Offset = new System.Drawing.Point(0, 0);
            this.channelNameLabel.Selectable = false;
            this.channelNameLabel.Size = new System.Drawing.Size(104, 24);
            this.channelNameLabel.StretchMode =
                Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.channelNameLabel.TabIndex = 0;
            this.channelNameLabel.Text = "ChannelName";
            this.channelNameLabel.TextTransparency = 1;
            this.channelNameLabel.ToolTip = "";
            this.channelNameLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // frequencyLabel
            // 
            this.frequencyLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.frequencyLabel.BackColor = System.Drawing.Color.Transparent;
            this.frequencyLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.frequencyLabel.ControlID = "52";
            this.frequencyLabel.DoubleBuffer = true;
            this.frequencyLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.frequencyLabel.HorizontalAlign =
                System.Drawing.StringAlignment.Near;
            this.frequencyLabel.Location = new System.Drawing.Point(32, 48);
            this.frequencyLabel.MaxVisibleLines = 1;
            this.frequencyLabel.Name = "frequencyLabel";
            this.frequencyLabel.Offset = new System.Drawing.Point(0, 0);
            this.frequencyLabel.Selectable = false;
            this.frequencyLabel.Size = new System.Drawing.Size(104, 24);
            this.frequencyLabel.StretchMode =
                Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.frequencyLabel.TabIndex = 1;
            this.frequencyLabel.Text = "Freq";
            this.frequencyLabel.TextTransparency = 1;
            this.frequencyLabel.ToolTip = "";
            this.frequencyLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // channelNameTextControl
            // 
            this.channelNameTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.channelNameTextControl.BackColor = System.Drawing.Color.Transparent;
            this.channelNameTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.channelNameTextControl.ControlID = "71";
            this.channelNameTextControl.DoubleBuffer = true;
            this.channelNameTextControl.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.channelNameTextControl.HorizontalAlign =
                System.Drawing.StringAlignment.Far;
            this.channelNameTextControl.Location = new System.Drawing.Point(200, 24);
            this.channelNameTextControl.MaxVisibleLines = 1;
            this.channelNameTextControl.Name = "channelNameTextControl";
            this.channelNameTextControl.Offset = new System.Drawing.Point(0, 0);
            this.channelNameTextControl.Selectable = false;
            this.channelNameTextControl.Size = new System.Drawing.Size(104, 24);
            this.channelNameTextControl.StretchMode =
                Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.channelNameTextControl.TabIndex = 3;
            this.channelNameTextControl.TextTransparency = 1;
            this.channelNameTextControl.ToolTip = "";
            this.channelNameTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // frequencyTextControl
            // 
            this.frequencyTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.frequencyTextControl.BackColor = System.Drawing.Color.Transparent;
            this.frequencyTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.frequencyTextControl.ControlID = "72";
            this.frequencyTextControl.DoubleBuffer = true;
            this.frequencyTextControl.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.frequencyTextControl.HorizontalAlign =
                System.Drawing.StringAlignment.Far;
            this.frequencyTextControl.Location = new System.Drawing.Point(200, 48);
            this.frequencyTextControl.MaxVisibleLines = 1;
            this.frequencyTextControl.Name = "frequencyTextControl";
            this.frequencyTextControl.Offset = new System.Drawing.Point(0, 0);
            this.frequencyTextControl.Selectable = false;
            this.frequencyTextControl.Size = new System.Drawing.Size(104, 24);
            this.frequencyTextControl.StretchMode =
                Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.frequencyTextControl.TabIndex = 4;
            this.frequencyTextControl.TextTransparency = 1;
            this.frequencyTextControl.ToolTip = "";
            this.frequencyTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // audioModeLabel
            // 
            this.audioModeLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.audioModeLabel.BackColor = System.Drawing.Color.Transparent;
            this.audioModeLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.audioModeLabel.ControlID = "54";
            this.audioModeLabel.DoubleBuffer = true;
            this.audioModeLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.audioModeLabel.HorizontalAlign =
                System.Drawing.StringAlignment.Near;
            this.audioModeLabel.Location = new System.Drawing.Point(32, 120);
            this.audioModeLabel.MaxVisibleLines = 1;
            this.audioModeLabel.Name = "audioModeLabel";
            this.audioModeLabel.Offset = new System.Drawing.Point(0, 0);
            this.audioModeLabel.Selectable = false;
            this.audioModeLabel.Size = new System.Drawing.Size(104, 24);
            this.audioModeLabel.StretchMode =
                Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.audioModeLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.audioModeLabel.TabIndex = 6;
            this.audioModeLabel.Text = "AudioMode";
            this.audioModeLabel.TextTransparency = 1;
            this.audioModeLabel.ToolTip = "";
            this.audioModeLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // audioModeTextControl
            // 
            this.audioModeTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.audioModeTextControl.BackColor = System.Drawing.Color.Transparent;
            this.audioModeTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.audioModeTextControl.ControlID = "74";
            this.audioModeTextControl.DoubleBuffer = true;
            this.audioModeTextControl.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.audioModeTextControl.HorizontalAlign =
                System.Drawing.StringAlignment.Far;
            this.audioModeTextControl.Location = new System.Drawing.Point(200, 120);
            this.audioModeTextControl.MaxVisibleLines = 1;
            this.audioModeTextControl.Name = "audioModeTextControl";
            this.audioModeTextControl.Offset = new System.Drawing.Point(0, 0);
            this.audioModeTextControl.Selectable = false;
            this.audioModeTextControl.Size = new System.Drawing.Size(104, 24);
            this.audioModeTextControl.StretchMode =
                Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.audioModeTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.audioModeTextControl.TabIndex = 7;
            this.audioModeTextControl.TextTransparency = 1;
            this.audioModeTextControl.ToolTip = "";
            this.audioModeTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // BaseChannelInfo2ftUI
            // 
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "BaseChannelInfo2ftUI";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Fires for every form the docking manager restores, so the id check filters out the
        /// others. The saved location is kept but the size is replaced by the form's current one,
        /// e.g. saved bounds (100, 50, 800, 600) with a current size of 568x397 become (100, 50,
        /// 568, 397).
        /// </summary>
        private void OnFormStateRestoring(Form aForm, string aFormId, LORRETOR.UI.Docking.FormState aFormState)
        {
            if (aFormId != GetFormIdName())
                return;

            // keep our current size only
            aFormState.Bounds = new Rectangle(aFormState.Bounds.Location, aForm.Bounds.Size);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The docking manager is a shared instance, so it would otherwise keep a reference
                // to this form and keep calling its handler.
                LORRETOR.UI.Docking.DockingManager.GetInstance().FormStateRestoring -= new LORRETOR.UI.Docking.FormStateEventHandler(OnFormStateRestoring);
            }

            base.Dispose(disposing);
        }
    }
}
