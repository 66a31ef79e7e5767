/*
 * A settings page that lets the user choose between two remote-control types, shown as two
 * pictures with a radio button under each. When the page is activated, it reads the integer
 * setting "General.RemoteVersion" through Global.SM (defaulting to 1) and checks the matching
 * button. Clicking a button writes "1" or "0" back at once. The layout handler splits the client
 * area into left and right halves, centres a picture and a button in each, and scales the buttons'
 * height from a 480-pixel design.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using Elreno.Spezi.Controls;
using BraviVia.PMC.Settings.Controls;

namespace BraviVia.PMC.Settings {
  public class RemotePanel : SettingsPanel {
    #region Instances variables
    private PageHeaderControl panelChannels;
    private GalrozaTextControl remoteHeaderLabel;
    private GalrozaTextControl remoteHeaderDescription;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.PictureBox pictureBox2;
    private GalrozaRadioButton oldRemoteRadioButton;
    private GalrozaRadioButton newRemoteRadioButton;
    private System.ComponentModel.IContainer components = null;
    #endregion /// ####################################################################################
    
    #region Constructors
    public RemotePanel() {
      InitializeComponent();	
      Global.LM.SetControlText(this);      	
    }  
    #endregion /// #####################################################################################
    
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing ) {
      if( disposing ) {
        if(components != null) {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RemotePanel));
      this.panelChannels = new BraviVia.PMC.Settings.Controls.PageHeaderControl();
      this.remoteHeaderLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
      this.remoteHeaderDescription = new Elreno.Spezi.Controls.GalrozaTextControl();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.pictureBox2 = new System.Windows.Forms.PictureBox();
      this.oldRemoteRadioButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
      this.newRemoteRadioButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
      this.SuspendLayout();
      // 
      // panelChannels
      // 
      this.panelChannels.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
      this.panelChannels.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelChannels.BackgroundImage")));
      this.panelChannels.Location = new System.Drawing.Point(0, 0);
      this.panelChannels.Name = "panelChannels";
      this.panelChannels.Size = new System.Drawing.Size(616, 68);
      this.panelChannels.TabIndex = 7;
      // 
      // remoteHeaderLabel
      // 
      this.remoteHeaderLabel.AntiAlias = Elreno.Spezi.Controls.PcleTextAntiAlias.AntiAlias;
      this.remoteHeaderLabel.BackColor = System.Drawing.Color.Transparent;
      this.remoteHeaderLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
      this.remoteHeaderLabel.ControlID = null;
      this.remoteHeaderLabel.DoubleBuffer = true;
      this.remoteHeaderLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.remoteHeaderLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
      this.remoteHeaderLabel.Location = new System.Drawing.Point(77, 13);
      this.remoteHeaderLabel.MaxVisibleLines = 1;
      this.remoteHeaderLabel.Name = "remoteHeaderLabel";
      this.remoteHeaderLabel.Offset = new System.Drawing.Point(0, 0);
      this.remoteHeaderLabel.Selectable = false;
      this.remoteHeaderLabel.Size = new System.Drawing.Size(547, 24);
      this.remoteHeaderLabel.StretchMode = Elreno.Spezi.Controls.PcleTextStretchModes.NoStretching;
      this.remoteHeaderLabel.TabIndex = 0;
      this.remoteHeaderLabel.Text = "Remote control";
      this.remoteHeaderLabel.TextTransparency = 1;
      this.remoteHeaderLabel.ToolTip = "";
      this.remoteHeaderLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
      // 
      // remoteHeaderDescription
      // 
      this.remoteHeaderDescription.AntiAlias = Elreno.Spezi.Controls.PcleTextAntiAlias.AntiAlias;
      this.remoteHeaderDescription.BackColor = System.Drawing.Color.Transparent;
      this.remoteHeaderDescription.CaptionScale = new System.Drawing.Size(1000, 1000);
      this.remoteHeaderDescription.ControlID = null;
      this.remoteHeaderDescription.DoubleBuffer = true;
      this.remoteHeaderDescription.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.remoteHeaderDescription.HorizontalAlign = System.Drawing.StringAlignment.Near;
      this.remoteHeaderDescription.Location = new System.Drawing.Point(77, 40);
      this.remoteHeaderDescription.MaxVisibleLines = 1;
      this.remoteHeaderDescription.Name = "remoteHeaderDescription";
      this.remoteHeaderDescription.Offset = new System.Drawing.Point(0, 0);
      this.remoteHeaderDescription.Selectable = false;
      this.remoteHeaderDescription.Size = new System.Drawing.Size(547, 24);
      this.remoteHeaderDescription.StretchMode = Elreno.Spezi.Controls.PcleTextStretchModes.NoStretching;
      this.remoteHeaderDescription.TabIndex = 1;
      this.remoteHeaderDescription.Text = "Select a remote control to be used with Elreno MediaCenter";
      this.remoteHeaderDescription.TextTransparency = 1;
      this.remoteHeaderDescription.ToolTip = "";
      this.remoteHeaderDescription.VerticalAlign = System.Drawing.StringAlignment.Center;
      // 
      // pictureBox1
      // 
      this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
      this.pictureBox1.Location = new System.Drawing.Point(90, 85);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(150, 300);
      this.pictureBox1.TabIndex = 2;
      this.pictureBox1.TabStop = false;
      // 
      // pictureBox2
      // 
      this.pictureBox2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox2.BackgroundImage")));
      this.pictureBox2.Location = new System.Drawing.Point(410, 85);
      this.pictureBox2.Name = "pictureBox2";
      this.pictureBox2.Size = new System.Drawing.Size(150, 300);
      this.pictureBox2.TabIndex = 3;
      this.pictureBox2.TabStop = false;
      // 
      // oldRemoteRadioButton
      // 
      this.oldRemoteRadioButton.BackColor = System.Drawing.Color.Transparent;
      this.oldRemoteRadioButton.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
      this.oldRemoteRadioButton.Checked = false;
      this.oldRemoteRadioButton.ClickSound = "";
      this.oldRemoteRadioButton.ControlID = null;
      this.oldRemoteRadioButton.DisplayMode = Elreno.Spezi.Controls.DisplayMode.AllFrames;
      this.oldRemoteRadioButton.DoubleBuffer = false;
      this.oldRemoteRadioButton.GotFocusSound = "";
      this.oldRemoteRadioButton.ImageChecked = ((System.Drawing.Image)(resources.GetObject("oldRemoteRadioButton.ImageChecked")));
      this.oldRemoteRadioButton.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("oldRemoteRadioButton.ImageCheckedDisabled")));
      this.oldRemoteRadioButton.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("oldRemoteRadioButton.ImageCheckedDown")));
      this.oldRemoteRadioButton.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("oldRemoteRadioButton.ImageCheckedMouseOver")));
      this.oldRemoteRadioButton.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("oldRemoteRadioButton.ImageDisabled")));
      this.oldRemoteRadioButton.ImageDown = ((System.Drawing.Image)(resources.GetObject("oldRemoteRadioButton.ImageDown")));
      this.oldRemoteRadioButton.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("oldRemoteRadioButton.ImageMouseOver")));
      this.oldRemoteRadioButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("oldRemoteRadioButton.ImageNormal")));
      this.oldRemoteRadioButton.Location = new System.Drawing.Point(465, 424);
      this.oldRemoteRadioButton.LostFocusSound = "";
      this.oldRemoteRadioButton.Name = "oldRemoteRadioButton";
      this.oldRemoteRadioButton.Offset = new System.Drawing.Point(24, 0);
      this.oldRemoteRadioButton.Selectable = true;
      this.oldRemoteRadioButton.Size = new System.Drawing.Size(30, 30);
      this.oldRemoteRadioButton.TabIndex = 8;
      this.oldRemoteRadioButton.ToolTip = "";
      this.oldRemoteRadioButton.Click += new System.EventHandler(this.oldRemoteRadioButton_Click);
      // 
      // newRemoteRadioButton
      // 
      this.newRemoteRadioButton.BackColor = System.Drawing.Color.Transparent;
      this.newRemoteRadioButton.Checked = false;
      this.newRemoteRadioButton.ClickSound = "";
      this.newRemoteRadioButton.ControlID = null;
      this.newRemoteRadioButton.DoubleBuffer = false;
      this.newRemoteRadioButton.GotFocusSound = "";
      this.newRemoteRadioButton.ImageChecked = ((System.Drawing.Image)(resources.GetObject("newRemoteRadioButton.ImageChecked")));
      this.newRemoteRadioButton.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("newRemoteRadioButton.ImageCheckedDisabled")));
      this.newRemoteRadioButton.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("newRemoteRadioButton.ImageCheckedDown")));
      this.newRemoteRadioButton.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("newRemoteRadioButton.ImageCheckedMouseOver")));
      this.newRemoteRadioButton.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("newRemoteRadioButton.ImageDisabled")));
      this.newRemoteRadioButton.ImageDown = ((System.Drawing.Image)(resources.GetObject("newRemoteRadioButton.ImageDown")));
      this.newRemoteRadioButton.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("newRemoteRadioButton.ImageMouseOver")));
      this.newRemoteRadioButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("newRemoteRadioButton.ImageNormal")));
      this.newRemoteRadioButton.Location = new System.Drawing.Point(145, 424);
      this.newRemoteRadioButton.LostFocusSound = "";
      this.newRemoteRadioButton.Name = "newRemoteRadioButton";
      this.newRemoteRadioButton.Selectable = true;
      this.newRemoteRadioButton.Size = new System.Drawing.Size(30, 30);
      this.newRemoteRadioButton.TabIndex = 9;
      this.newRemoteRadioButton.ToolTip = "";
      this.newRemoteRadioButton.Click += new System.EventHandler(this.newRemoteRadioButton_Click);
      // 
      // RemotePanel
      // 
      this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
      this.Controls.Add(this.oldRemoteRadioButton);
      this.Controls.Add(this.newRemoteRadioButton);
      this.Controls.Add(this.pictureBox2);
      this.Controls.Add(this.pictureBox1);
      this.Controls.Add(this.panelChannels);
      this.Font = new System.Drawing.Font("Arial", 9.75F);
      this.Name = "RemotePanel";
      this.Size = new System.Drawing.Size(640, 480);
      this.Load += new System.EventHandler(this.RemotePanel_Load);
      this.Layout += new System.Windows.Forms.LayoutEventHandler(this.RemoteForm_Layout);
      this.ResumeLayout(false);

    }
    #endregion /// #######################################################################################

    #region Event-handlers
    /// <summary>
    /// Each half is ClientSize.Width/2 wide. At 640x480, pictureBox1 lands at ((320-150)/2,
    /// (480-300)/2) = (85, 90), and pictureBox2 at 85+320 = 405.
    /// </summary>
    private void RemoteForm_Layout(object sender, System.Windows.Forms.LayoutEventArgs e) {
      panelChannels.Location = new Point(0, 0);
      panelChannels.Size = new Size(ClientSize.Width, panelChannels.Height); 
      // Decimal keeps the fraction. At a height of 600 the factor is 1.25, so the buttons' Y of
      // 425 becomes 531.
      decimal scaleFactorY = ((decimal)ClientSize.Height/(decimal)(480)); 
      int radioY = 425;
      pictureBox1.Location = new Point((this.ClientSize.Width/2 - 150)/2, (this.ClientSize.Height - 300)/2);
      pictureBox2.Location = new Point((this.ClientSize.Width/2 - 150)/2 + this.ClientSize.Width/2, (this.ClientSize.Height - 300)/2);
      newRemoteRadioButton.Location = new Point((int)((this.ClientSize.Width/2 - newRemoteRadioButton.Width)/2), (int)((decimal)radioY*scaleFactorY));
      oldRemoteRadioButton.Location = new Point((int)((this.ClientSize.Width/2 - oldRemoteRadioButton.Width)/2) + (int)(this.ClientSize.Width/2), (int)((decimal)radioY*scaleFactorY));
    }
    
    public override void OnActivated() {
      base.OnActivated ();
      Translate();
      Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;    
      Global.Initialize();   
      // The setting is read only after Global.Initialize has run.
      int remoteVersion = Global.SM.GetPropertyAsInt("General.RemoteVersion", 1);
      // Any stored value other than 0 or 1 leaves both buttons unchecked.
      newRemoteRadioButton.Checked = remoteVersion == 1;
      oldRemoteRadioButton.Checked = remoteVersion == 0;      
    }
    
    private void Translate() {
      panelChannels.Translate("Remote.");
    }

    private void RemotePanel_Load(object sender, System.EventArgs e) {
    }

    private void newRemoteRadioButton_Click(object sender, System.EventArgs e) {
      // Stored as the string "1", which OnActivated reads back as integer 1 and uses to check this
      // button.
      Global.SM.SetProperty("General.RemoteVersion", "1");
    }

    private void oldRemoteRadioButton_Click(object sender, System.EventArgs e) {
      Global.SM.SetProperty("General.RemoteVersion", "0");
    }
    #endregion /// ###################################################################################### 
  }
}
