/*
 * Builds the panel's controls: a header above two equal group panels, one for the channel list,
 * antenna checkbox and scan button, the other for the preview frame and the two signal rows. The
 * Layout handler recomputes all positions from ClientSize on each layout, so the fixed designer
 * coordinates hold only until the first layout pass.
 */
using System.Drawing;
using Elreno.Spezi.Controls;
using BraviVia.PMC.Settings.Base;
using BraviVia.PMC.Settings.Base.Controls;using Elreno.Spezi.Controls.Frame;
namespace BraviVia.PMC.Settings.Channel.Scan.AntennaCalibration
{
    public partial class CalibrationPanel : SettingsPanel
    {
        private PageHeaderControl panelGeneral;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private GalrozaPanel pclePanelChannels;
        private GalrozaPanel pclePanelPreview;
        private Elreno.Spezi.Controls.Frame.FrameControl frameControl1;
        private System.Windows.Forms.Label labelSignalStrength;
        private System.Windows.Forms.Label labelSignalQuality;
        private GalrozaButton pcleButtonScan;
        private System.Windows.Forms.ListView listViewChannels;
        private GalrozaCheckBox pcleCheckBoxSelfPoweredAntenna;
        private System.Windows.Forms.ProgressBar progressBarSignalStrength;
        private System.Windows.Forms.ProgressBar progressBarSignalQuality;
        private System.ComponentModel.IContainer components = null;

        #region Constructors and Destructors

        /// <summary>
        /// The components container is disposed only on explicit disposal, never from a finalizer
        /// pass.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CalibrationPanel));
            this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
            this.pclePanelChannels = new Elreno.Spezi.Controls.GalrozaPanel();
            this.pcleCheckBoxSelfPoweredAntenna = new Elreno.Spezi.Controls.GalrozaCheckBox();
            this.pcleButtonScan = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.listViewChannels = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.pclePanelPreview = new Elreno.Spezi.Controls.GalrozaPanel();
            this.labelSignalQuality = new System.Windows.Forms.Label();
            this.labelSignalStrength = new System.Windows.Forms.Label();
            this.frameControl1 = new FrameControl();
            this.progressBarSignalStrength = new System.Windows.Forms.ProgressBar();
            this.progressBarSignalQuality = new System.Windows.Forms.ProgressBar();
            this.panelGeneral.SuspendLayout();
            this.pclePanelChannels.SuspendLayout();
            this.pclePanelPreview.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelGeneral
            // 
            this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
            this.panelGeneral.Location = new System.Drawing.Point(0, 0);
            this.panelGeneral.Name = "panelGeneral";
            this.panelGeneral.Size = new System.Drawing.Size(616, 68);
            this.panelGeneral.TabIndex = 7;
            // 
            // pclePanelChannels
            // 
            this.pclePanelChannels.ControlID = "";
            this.pclePanelChannels.Controls.Add(this.pcleCheckBoxSelfPoweredAntenna);
            this.pclePanelChannels.Controls.Add(this.pcleButtonScan);
            this.pclePanelChannels.Controls.Add(this.listViewChannels);
            this.pclePanelChannels.GroupBoxCaption = "Channels";
            this.pclePanelChannels.HasOutline = true;
            this.pclePanelChannels.Location = new System.Drawing.Point(0, 80);
            this.pclePanelChannels.Name = "pclePanelChannels";
            this.pclePanelChannels.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.pclePanelChannels.OutlineWidth = 1F;
            this.pclePanelChannels.RescaleMode = false;
            this.pclePanelChannels.Size = new System.Drawing.Size(304, 408);
            this.pclePanelChannels.TabIndex = 9;
            this.pclePanelChannels.Text = "Channels";
            this.pclePanelChannels.Transparency = 1D;
            // 
            // pcleCheckBoxSelfPoweredAntenna
            // 
            this.pcleCheckBoxSelfPoweredAntenna.BackColor = System.Drawing.Color.Transparent;
            this.pcleCheckBoxSelfPoweredAntenna.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.pcleCheckBoxSelfPoweredAntenna.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
            this.pcleCheckBoxSelfPoweredAntenna.Checked = false;
            this.pcleCheckBoxSelfPoweredAntenna.ClickSound = "";
            this.pcleCheckBoxSelfPoweredAntenna.ControlID = "";
            this.pcleCheckBoxSelfPoweredAntenna.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
            this.pcleCheckBoxSelfPoweredAntenna.DoubleBuffer = false;
            this.pcleCheckBoxSelfPoweredAntenna.GotFocusSound = "";
            this.pcleCheckBoxSelfPoweredAntenna.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxSelfPoweredAntenna.ImageChecked")));
            this.pcleCheckBoxSelfPoweredAntenna.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxSelfPoweredAntenna.ImageCheckedDisabled")));
            this.pcleCheckBoxSelfPoweredAntenna.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxSelfPoweredAntenna.ImageCheckedDown")));
            this.pcleCheckBoxSelfPoweredAntenna.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxSelfPoweredAntenna.ImageCheckedMouseOver")));
            this.pcleCheckBoxSelfPoweredAntenna.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxSelfPoweredAntenna.ImageDisabled")));
            this.pcleCheckBoxSelfPoweredAntenna.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxSelfPoweredAntenna.ImageDown")));
            this.pcleCheckBoxSelfPoweredAntenna.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxSelfPoweredAntenna.ImageMouseOver")));
            this.pcleCheckBoxSelfPoweredAntenna.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxSelfPoweredAntenna.ImageNormal")));
            this.pcleCheckBoxSelfPoweredAntenna.Location = new System.Drawing.Point(8, 336);
            this.pcleCheckBoxSelfPoweredAntenna.LostFocusSound = "";
            this.pcleCheckBoxSelfPoweredAntenna.Name = "pcleCheckBoxSelfPoweredAntenna";
            this.pcleCheckBoxSelfPoweredAntenna.Offset = new System.Drawing.Point(25, 5);
            this.pcleCheckBoxSelfPoweredAntenna.OffsetDown = new System.Drawing.Point(1, 1);
            this.pcleCheckBoxSelfPoweredAntenna.OffsetDownChecked = new System.Drawing.Point(1, 1);
            this.pcleCheckBoxSelfPoweredAntenna.Selectable = true;
            this.pcleCheckBoxSelfPoweredAntenna.Size = new System.Drawing.Size(288, 30);
            this.pcleCheckBoxSelfPoweredAntenna.TabIndex = 2;
            this.pcleCheckBoxSelfPoweredAntenna.Text = "pcleCheckBox1";
            this.pcleCheckBoxSelfPoweredAntenna.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.pcleCheckBoxSelfPoweredAntenna_CheckedChanged);
            // 
            // pcleButtonScan
            // 
            this.pcleButtonScan.BackColor = System.Drawing.Color.Transparent;
            this.pcleButtonScan.ClickSound = "";
            this.pcleButtonScan.ControlID = "";
            this.pcleButtonScan.DoubleBuffer = false;
            this.pcleButtonScan.GotFocusSound = "";
            this.pcleButtonScan.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonScan.ImageDisabled")));
            this.pcleButtonScan.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonScan.ImageDown")));
            this.pcleButtonScan.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonScan.ImageMouseOver")));
            this.pcleButtonScan.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonScan.ImageNormal")));
            this.pcleButtonScan.ImageStretch = true;
            this.pcleButtonScan.Location = new System.Drawing.Point(160, 368);
            this.pcleButtonScan.LostFocusSound = "";
            this.pcleButtonScan.Name = "pcleButtonScan";
            this.pcleButtonScan.Selectable = true;
            this.pcleButtonScan.Size = new System.Drawing.Size(104, 29);
            this.pcleButtonScan.TabIndex = 1;
            this.pcleButtonScan.Text = "pcleButton1";
            this.pcleButtonScan.Click += new System.EventHandler(this.pcleButtonScan_Click);
            // 
            // listViewChannels
            // 
            this.listViewChannels.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                                this.columnHeaderName});
            this.listViewChannels.Location = new System.Drawing.Point(8, 32);
            this.listViewChannels.Name = "listViewChannels";
            this.listViewChannels.Size = new System.Drawing.Size(288, 296);
            this.listViewChannels.TabIndex = 0;
            this.listViewChannels.View = System.Windows.Forms.View.Details;
            this.listViewChannels.MultiSelect = false;
            this.listViewChannels.HideSelection = false;
            this.listViewChannels.FullRowSelect = true;
            this.listViewChannels.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewChannels.DoubleClick += new System.EventHandler(this.listViewChannels_DoubleClick);
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "ChannelName";
            this.columnHeaderName.Width = 200;
            // 
            // pclePanelPreview
            // 
            this.pclePanelPreview.ControlID = "";
            this.pclePanelPreview.Controls.Add(this.progressBarSignalQuality);
            this.pclePanelPreview.Controls.Add(this.progressBarSignalStrength);
            this.pclePanelPreview.Controls.Add(this.labelSignalQuality);
            this.pclePanelPreview.Controls.Add(this.labelSignalStrength);
            this.pclePanelPreview.Controls.Add(this.frameControl1);
            this.pclePanelPreview.GroupBoxCaption = "Preview";
            this.pclePanelPreview.HasOutline = true;
            this.pclePanelPreview.Location = new System.Drawing.Point(312, 80);
            this.pclePanelPreview.Name = "pclePanelPreview";
            this.pclePanelPreview.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.pclePanelPreview.OutlineWidth = 1F;
            this.pclePanelPreview.RescaleMode = false;
            this.pclePanelPreview.Size = new System.Drawing.Size(304, 408);
            this.pclePanelPreview.TabIndex = 10;
            this.pclePanelPreview.Text = "Preview";
            this.pclePanelPreview.Transparency = 1D;
            // 
            // labelSignalQuality
            // 
            this.labelSignalQuality.Location = new System.Drawing.Point(24, 312);
            this.labelSignalQuality.Name = "labelSignalQuality";
            this.labelSignalQuality.TabIndex = 2;
            this.labelSignalQuality.Text = "label2";
            // 
            // labelSignalStrength
            // 
            this.labelSignalStrength.Location = new System.Drawing.Point(24, 248);
            this.labelSignalStrength.Name = "labelSignalStrength";
            this.labelSignalStrength.TabIndex = 1;
            this.labelSignalStrength.Text = "label1";
            // 
            // frameControl1
            // 
            this.frameControl1.BackColor = System.Drawing.Color.Black;
            this.frameControl1.BackgroundImageFocus = null;
            this.frameControl1.ControlID = "";
            this.frameControl1.DoubleBuffer = true;
            this.frameControl1.Location = new System.Drawing.Point(24, 48);
            this.frameControl1.Name = "frameControl1";
            this.frameControl1.Selectable = true;
            this.frameControl1.Size = new System.Drawing.Size(256, 184);
            this.frameControl1.TabIndex = 0;
            this.frameControl1.Text = "frameControl1";
            // 
            // progressBarSignalStrength
            // 
            this.progressBarSignalStrength.Location = new System.Drawing.Point(40, 272);
            this.progressBarSignalStrength.Name = "progressBarSignalStrength";
            this.progressBarSignalStrength.Size = new System.Drawing.Size(208, 23);
            this.progressBarSignalStrength.TabIndex = 3;
            // 
            // progressBarSignalQuality
            // 
            this.progressBarSignalQuality.Location = new System.Drawing.Point(40, 336);
            this.progressBarSignalQuality.Name = "progressBarSignalQuality";
            this.progressBarSignalQuality.Size = new System.Drawing.Size(208, 23);
            this.progressBarSignalQuality.TabIndex = 4;
            // 
            // CalibrationPanel
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(202)))), ((int)(((byte)(204)))));
            this.Controls.Add(this.pclePanelPreview);
            this.Controls.Add(this.pclePanelChannels);
            this.Controls.Add(this.panelGeneral);
            this.Name = "CalibrationPanel";
            this.Font = new System.Drawing.Font("Arial", 9.75F);
            this.Size = new System.Drawing.Size(616, 512);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CalibrationPanel_Layout);
            this.panelGeneral.ResumeLayout(false);
            this.pclePanelChannels.ResumeLayout(false);
            this.pclePanelPreview.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private void CalibrationPanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            this.panelGeneral.Location = new System.Drawing.Point(0, 0);
            this.panelGeneral.Size = new System.Drawing.Size(this.ClientSize.Width, this.panelGeneral.Height);
            this.pclePanelChannels.Location = new System.Drawing.Point(10, this.panelGeneral.Bottom + 10);
            // The two group panels split the width left after three 10 px gaps. With a 616 px
            // client width, each is (616 - 30) / 2 = 293 px wide and reaches the bottom edge.
            this.pclePanelChannels.Size = new System.Drawing.Size((ClientSize.Width - 30) / 2, ClientSize.Height - pclePanelChannels.Top);
            // The button sits 10 px inside the bottom-right corner; the checkbox is placed above
            // it, and the list fills the space above the checkbox.
            this.pcleButtonScan.Location = new System.Drawing.Point(this.pclePanelChannels.Width - 10 - this.pcleButtonScan.Width, this.pclePanelChannels.Height - 10 - this.pcleButtonScan.Height);
            this.pcleCheckBoxSelfPoweredAntenna.Location = new System.Drawing.Point(10, this.pcleButtonScan.Top - 10 - this.pcleCheckBoxSelfPoweredAntenna.Height);
            this.pcleCheckBoxSelfPoweredAntenna.Size = new System.Drawing.Size(pclePanelChannels.Width - 20, this.pcleCheckBoxSelfPoweredAntenna.Height);
            this.listViewChannels.Location = new System.Drawing.Point(10, 20);
            this.listViewChannels.Size = new System.Drawing.Size(this.pclePanelChannels.Width - 20, this.pcleCheckBoxSelfPoweredAntenna.Top - 20 - this.listViewChannels.Top);
            this.columnHeaderName.Width = this.listViewChannels.Width - 20;
            this.pclePanelPreview.Location = new System.Drawing.Point(this.pclePanelChannels.Right + 10, this.panelGeneral.Bottom + 10);
            this.pclePanelPreview.Size = new System.Drawing.Size((ClientSize.Width - 30) / 2, ClientSize.Height - pclePanelPreview.Top);
            this.labelSignalStrength.Size = new System.Drawing.Size(this.pclePanelPreview.Width - 20, this.labelSignalStrength.Height);
            this.labelSignalQuality.Size = new System.Drawing.Size(this.pclePanelPreview.Width - 20, this.labelSignalQuality.Height);
            // Bar and label sizes are set before the frame is computed, because the height limit
            // below subtracts them.
            this.progressBarSignalStrength.Size = new System.Drawing.Size(this.pclePanelPreview.Width - 60, 15);
            this.progressBarSignalQuality.Size = new System.Drawing.Size(this.pclePanelPreview.Width - 60, 15);
            // The frame keeps a 4:3 shape. Its height is the smaller of three quarters of the
            // usable width and the height left over. For example, with a 293 px preview panel the
            // width limit is 253 * 3 / 4 = 189. If 278 px are left over, the height is 189, the
            // frame is 189 * 4 / 3 = 252 px wide, and it is centred at x = 20.
            int width = (this.pclePanelPreview.Width - 40) * 3 / 4;
            int height = this.pclePanelPreview.Height - 80 - this.labelSignalQuality.Height - this.labelSignalStrength.Height - this.progressBarSignalQuality.Height - this.progressBarSignalStrength.Height;
            if (height < width)
                width = height;
            int top = width * 4 / 3 ;
            this.frameControl1.Location = new Point( ( this.pclePanelPreview.Width - top) / 2 , 30);
            this.frameControl1.Size = new Size(top, width);
            // The player control exists only between OnActivated and OnDeactivated; it is inset by
            // 2 px on each side of the frame.
            if (_playerControl != null)
            {
                this._playerControl.Location = new System.Drawing.Point(2, 2);
                this._playerControl.Size = new System.Drawing.Size(this.frameControl1.Width - 4, this.frameControl1.Height - 4);
            }
            // The signal rows stack below the frame, 20 px apart, with each bar indented under its
            // label.
            this.labelSignalStrength.Location = new System.Drawing.Point(10, this.frameControl1.Bottom + 20);
            this.progressBarSignalStrength.Location = new System.Drawing.Point(30, this.labelSignalStrength.Bottom);
            this.labelSignalQuality.Location = new System.Drawing.Point(10, this.progressBarSignalStrength.Bottom + 20);
            this.progressBarSignalQuality.Location = new System.Drawing.Point(30, this.labelSignalQuality.Bottom);
        }        
    }
}
