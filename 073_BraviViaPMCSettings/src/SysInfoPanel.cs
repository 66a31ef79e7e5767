/*
 * Shows a settings page that reports the PC's hardware and software and rates which capture and
 * transcoding formats the machine can handle. On activation it runs one WMI query per section
 * (sound, CPU, memory/OS, video, disk, USB), writes the results into labels, and then builds a
 * rich-text summary from CPU speed, processor counts, memory and licence flags. Raw WMI values go
 * through the shared static propValues table: GetSystemProperties fills it and each section method
 * reads it and clears it. A one-second timer re-reads memory and redraws the summary when total
 * memory grows. The disk button runs a speed test and stores the results in the settings. On
 * deactivation the label texts are written to a text report.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Security.Principal;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Settings.Sysinfo;
using Elreno.Spezi.Controls;
using DiscSpeed;
using CPUCounter;
using System.IO;
using Microsoft.Win32;
using BraviVia.PMC.Settings.Base;
using License = BraviVia.PMC.Licensing.License;

namespace BraviVia.PMC.Settings {
    /// <summary>
    /// Settings page that gathers system data in OnActivated; the summary depends on fields (mc,
    /// mm, am, LogicalNum, PhysicalNum, bDVB_S2) that the section methods set first.
    /// </summary>
    public class SysInfoPanel : BraviVia.PMC.Settings.SettingsPanel {
        #region Private Members

        #region Controls

        private PMC.Settings.Sysinfo.SummaryTextBox sumTextBox;
        private Elreno.Spezi.Controls.GalrozaTextControl textUpdateDescription;
        private Elreno.Spezi.Controls.GalrozaTextControl textUpdateAboutHeaderMessage;
        private Elreno.Spezi.Controls.GalrozaTextControl textUpdateAboutHeader;
        private System.Windows.Forms.Label pcleTextRAM;
        private BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelGeneral;
        private System.Windows.Forms.Label pcleTextOS;
        private Elreno.Spezi.Controls.GalrozaPanel pclePanelSummary;
        private System.Windows.Forms.Label labelPMC;
        private System.Windows.Forms.Label labelOS;
        private System.Windows.Forms.Label labelMem;
        private System.Windows.Forms.Label labelCPU1;
        private System.Windows.Forms.Label labelCPU2;
        private System.Windows.Forms.Label labelCPUDesc;
        private System.Windows.Forms.Label labelMemDesc;
        private System.Windows.Forms.Label labelVideoDesc;
        private Elreno.Spezi.Controls.GalrozaPanel panelSystem;
        private System.Windows.Forms.Label labelGraphicVendor;
        private System.Windows.Forms.Label labelGraphicMem;
        private System.Windows.Forms.Label labelGraphicDriver;
        private System.Windows.Forms.Label labelUSBDesc;
        private System.Windows.Forms.Label labelUSBAdpater;
        private System.Windows.Forms.Label labelSoundDesc;
        private System.Windows.Forms.Label labelSoundCard;
        private System.Windows.Forms.Label labelHDDDesc;
        private System.Windows.Forms.Label labelSWDesc;
        private System.Windows.Forms.Label labelHDDInfo;
        private System.Windows.Forms.Label labelHWDesc;
        private System.Windows.Forms.Label labelHW;

        #endregion Controls
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Logical and physical processor counts, filled by reference in GetCPUCount. They stay 0
        /// if counting fails, and a 0 here zeroes the weighted clock in DisplaySummary.
        /// </summary>
        private int LogicalNum = 0;
        private int PhysicalNum = 0;
        /// <summary>
        /// Counting result; its enum member name is later used as a translation key after the CPU
        /// text.
        /// </summary>
        private CPUCounter.CPUCountStatus HTStatusFlag = 0;
        private double mc = 0;	// cpu speed in mhz
        private double am = 0;	// physical memory size in mb
        private double mm = 0;	// free memory in mb
        private double graphicMem = 0;
        private double cpuLoad = 0;
        /// <summary>
        /// Path of the temporary file used by the disk speed test, built in DisplayHDDSection from
        /// the capture drive root.
        /// </summary>
        private string hddTestfile = "";
        /// <summary>
        /// Measured disk speeds, loaded from the settings keys System.HDD.ReadSpeed/WriteSpeed and
        /// saved back after a test. Zero means no stored result.
        /// </summary>
        private double hdReadSpeed = 0;
        private double hdWriteSpeed = 0;
        /// <summary>
        /// Report writer; it is created and closed within each WriteReportFile call and set back to
        /// null so the next call opens a fresh file.
        /// </summary>
        private TextWriter tw = null;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Cached status images: index 0 ok, 1 warning, 2 error. Any entry may be null if loading
        /// failed.
        /// </summary>
        private Bitmap[] _bmp = null;
        /// <summary>
        /// Capture path as it was when the panel was built; DisplayHDDSection compares its drive
        /// letter with the current setting.
        /// </summary>
        private string sCapPath = "";
        private string drive = "";
        /// <summary>
        /// Regular and bold fonts for summary text, created in OnActivated. The section and summary
        /// methods need them set before they run.
        /// </summary>
        private Font fnt = null;
        private Font fntBig = null;
        /// <summary>
        /// Set by GetInstalledHardware when a matching device is found; it decides whether the
        /// H.264 line appears in the summary.
        /// </summary>
        private bool bDVB_S2 = false;
        private Elreno.Spezi.Controls.GalrozaButton buttonTestHDD;
        private System.Windows.Forms.Timer timer1;
        private PMC.Settings.Capture.DestinationFormatControl _fileFormatControl;

        #endregion Private Members

        /// <summary>
        /// Default Constructor
        /// </summary>
        public SysInfoPanel() {
            // Counting must run before the row collapse below, which reads PhysicalNum.
            InitializeComponent();

			HTStatusFlag = GetCPUCount();

            // Called directly so the header width and button position are right before the first
            // layout event.
            SysInfoPanel_Layout(null, null);
            // With one physical CPU the second CPU row is blanked and every label below it moves
            // up by that row's height (16 px as designed), so the column has no gap. The CPU title
            // and first CPU row do not move.
            if (PhysicalNum == 1) {
                int delta = labelCPU2.Size.Height;
                labelCPU2.Text = "";
                labelMemDesc.Top -= delta;
                buttonTestHDD.Top -= delta;
                labelMem.Top -= delta;
                labelVideoDesc.Top -= delta;
                labelGraphicMem.Top -= delta;
                labelGraphicVendor.Top -= delta;
                labelGraphicDriver.Top -= delta;
                labelHDDDesc.Top -= delta;
                labelHDDInfo.Top -= delta;
                labelSoundDesc.Top -= delta;
                labelSoundCard.Top -= delta;
                labelUSBDesc.Top -= delta;
                labelUSBAdpater.Top -= delta;
                labelSWDesc.Top -= delta;
                labelOS.Top -= delta;
                labelPMC.Top -= delta;
                labelHWDesc.Top -= delta;
                labelHW.Top -= delta;
            }
            // Snapshot of the capture path; see the drive comparison in DisplayHDDSection.
            sCapPath = Global.SM.GetProperty("Capture.Path");
            Global.LM.SetControlText(this);
            this.pclePanelSummary.GroupBoxCaption = Global.Translated("SysInfo.pclePanelSummary.GroupBoxCaption");
            this.panelSystem.GroupBoxCaption = Global.Translated("SysInfo.panelSystem.GroupBoxCaption");
        }

        #region Properties
        /// <summary>
        /// Properties
        /// </summary>
        private static Hashtable propValues = new Hashtable();
        #endregion //Properties

        #region Methods

        /// <summary>
        /// Returns UTF-16 little-endian bytes, two per character, with no byte-order mark; an empty
        /// string gives an empty array.
        /// </summary>
        public static byte[] ConvertStringToByteArray(string stringToConvert) {
            return new UnicodeEncoding().GetBytes(stringToConvert);
        }

        /// <summary>
        /// The timer is stopped first so no tick runs against controls that are being disposed.
        /// </summary>
        protected override void Dispose(bool disposing) {
            timer1.Stop();
            if (disposing) {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree. System labels sit in panelSystem in 16-pixel rows at fixed Y
        /// positions, which the constructor shifts when there is one CPU. The summary box sits in
        /// panel1 inside pclePanelSummary. The timer is set to 1000 ms and wired to timer1_Tick.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SysInfoPanel));
            this.timer1 = new System.Windows.Forms.Timer(components);
            this.sumTextBox = new BraviVia.PMC.Settings.Sysinfo.SummaryTextBox();
            this.textUpdateDescription = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.labelCPU1 = new System.Windows.Forms.Label();
            this.labelCPU2 = new System.Windows.Forms.Label();
            this.textUpdateAboutHeaderMessage = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textUpdateAboutHeader = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.panelSystem = new Elreno.Spezi.Controls.GalrozaPanel();
            this.labelHW = new System.Windows.Forms.Label();
            this.labelHWDesc = new System.Windows.Forms.Label();
            this.labelHDDInfo = new System.Windows.Forms.Label();
            this.labelSWDesc = new System.Windows.Forms.Label();
            this.labelSoundDesc = new System.Windows.Forms.Label();
            this.labelSoundCard = new System.Windows.Forms.Label();
            this.labelUSBDesc = new System.Windows.Forms.Label();
            this.labelUSBAdpater = new System.Windows.Forms.Label();
            this.labelHDDDesc = new System.Windows.Forms.Label();
            this.labelVideoDesc = new System.Windows.Forms.Label();
            this.labelGraphicDriver = new System.Windows.Forms.Label();
            this.labelGraphicVendor = new System.Windows.Forms.Label();
            this.labelGraphicMem = new System.Windows.Forms.Label();
            this.labelMemDesc = new System.Windows.Forms.Label();
            this.labelCPUDesc = new System.Windows.Forms.Label();
            this.labelMem = new System.Windows.Forms.Label();
            this.labelOS = new System.Windows.Forms.Label();
            this.labelPMC = new System.Windows.Forms.Label();
            this.buttonTestHDD = new Elreno.Spezi.Controls.GalrozaButton(components);
            this.pcleTextRAM = new System.Windows.Forms.Label();
            this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
            this.pcleTextOS = new System.Windows.Forms.Label();
            this.pclePanelSummary = new Elreno.Spezi.Controls.GalrozaPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelSystem.SuspendLayout();
            this.pclePanelSummary.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // sumTextBox
            // 
            this.sumTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.sumTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(202)))), ((int)(((byte)(204)))));
            this.sumTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.sumTextBox.HiglightColor = BraviVia.PMC.Settings.Sysinfo.RtfColor.White;
            this.sumTextBox.Location = new System.Drawing.Point(8, 16);
            this.sumTextBox.Name = "sumTextBox";
            this.sumTextBox.Size = new System.Drawing.Size(744, 80);
            this.sumTextBox.TabIndex = 0;
            this.sumTextBox.Text = "";
            this.sumTextBox.TextColor = BraviVia.PMC.Settings.Sysinfo.RtfColor.Black;
            // 
            // textUpdateDescription
            // 
            this.textUpdateDescription.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textUpdateDescription.BackColor = System.Drawing.Color.Transparent;
            this.textUpdateDescription.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.textUpdateDescription.ControlID = null;
            this.textUpdateDescription.DoubleBuffer = true;
            this.textUpdateDescription.Font = new System.Drawing.Font("Arial", 9.75F);
            this.textUpdateDescription.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textUpdateDescription.Location = new System.Drawing.Point(64, 24);
            this.textUpdateDescription.MaxVisibleLines = 1;
            this.textUpdateDescription.Name = "textUpdateDescription";
            this.textUpdateDescription.Offset = new System.Drawing.Point(0, 0);
            this.textUpdateDescription.Selectable = false;
            this.textUpdateDescription.Size = new System.Drawing.Size(496, 24);
            this.textUpdateDescription.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textUpdateDescription.TabIndex = 1;
            this.textUpdateDescription.TextTransparency = 1;
            this.textUpdateDescription.ToolTip = "";
            this.textUpdateDescription.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // labelCPU1
            // 
            this.labelCPU1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCPU1.BackColor = System.Drawing.Color.Transparent;
            this.labelCPU1.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelCPU1.Location = new System.Drawing.Point(24, 32);
            this.labelCPU1.Name = "labelCPU1";
            this.labelCPU1.Size = new System.Drawing.Size(744, 16);
            this.labelCPU1.TabIndex = 15;
            // 
            // labelCPU2
            // 
            this.labelCPU2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCPU2.BackColor = System.Drawing.Color.Transparent;
            this.labelCPU2.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelCPU2.Location = new System.Drawing.Point(24, 48);
            this.labelCPU2.Name = "labelCPU2";
            this.labelCPU2.Size = new System.Drawing.Size(744, 16);
            this.labelCPU2.TabIndex = 16;
            // 
            // textUpdateAboutHeaderMessage
            // 
            this.textUpdateAboutHeaderMessage.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textUpdateAboutHeaderMessage.BackColor = System.Drawing.Color.Transparent;
            this.textUpdateAboutHeaderMessage.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.textUpdateAboutHeaderMessage.ControlID = null;
            this.textUpdateAboutHeaderMessage.DoubleBuffer = true;
            this.textUpdateAboutHeaderMessage.Font = new System.Drawing.Font("Arial", 9.75F);
            this.textUpdateAboutHeaderMessage.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textUpdateAboutHeaderMessage.Location = new System.Drawing.Point(72, 32);
            this.textUpdateAboutHeaderMessage.MaxVisibleLines = 1;
            this.textUpdateAboutHeaderMessage.Name = "textUpdateAboutHeaderMessage";
            this.textUpdateAboutHeaderMessage.Offset = new System.Drawing.Point(0, 0);
            this.textUpdateAboutHeaderMessage.Selectable = false;
            this.textUpdateAboutHeaderMessage.Size = new System.Drawing.Size(496, 24);
            this.textUpdateAboutHeaderMessage.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textUpdateAboutHeaderMessage.TabIndex = 2;
            this.textUpdateAboutHeaderMessage.TabStop = false;
            this.textUpdateAboutHeaderMessage.TextTransparency = 1;
            this.textUpdateAboutHeaderMessage.ToolTip = "";
            this.textUpdateAboutHeaderMessage.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // textUpdateAboutHeader
            // 
            this.textUpdateAboutHeader.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textUpdateAboutHeader.BackColor = System.Drawing.Color.Transparent;
            this.textUpdateAboutHeader.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.textUpdateAboutHeader.ControlID = null;
            this.textUpdateAboutHeader.DoubleBuffer = true;
            this.textUpdateAboutHeader.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
            this.textUpdateAboutHeader.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textUpdateAboutHeader.Location = new System.Drawing.Point(72, 8);
            this.textUpdateAboutHeader.MaxVisibleLines = 1;
            this.textUpdateAboutHeader.Name = "textUpdateAboutHeader";
            this.textUpdateAboutHeader.Offset = new System.Drawing.Point(0, 0);
            this.textUpdateAboutHeader.Selectable = false;
            this.textUpdateAboutHeader.Size = new System.Drawing.Size(496, 24);
            this.textUpdateAboutHeader.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textUpdateAboutHeader.TabIndex = 1;
            this.textUpdateAboutHeader.TabStop = false;
            this.textUpdateAboutHeader.TextTransparency = 1;
            this.textUpdateAboutHeader.ToolTip = "";
            this.textUpdateAboutHeader.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // panelSystem
            // 
            this.panelSystem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSystem.ControlID = "";
            this.panelSystem.Controls.Add(this.labelHW);
            this.panelSystem.Controls.Add(this.labelHWDesc);
            this.panelSystem.Controls.Add(this.labelHDDInfo);
            this.panelSystem.Controls.Add(this.labelSWDesc);
            this.panelSystem.Controls.Add(this.labelSoundDesc);
            this.panelSystem.Controls.Add(this.labelSoundCard);
            this.panelSystem.Controls.Add(this.labelUSBDesc);
            this.panelSystem.Controls.Add(this.labelUSBAdpater);
            this.panelSystem.Controls.Add(this.labelHDDDesc);
            this.panelSystem.Controls.Add(this.labelVideoDesc);
            this.panelSystem.Controls.Add(this.labelGraphicDriver);
            this.panelSystem.Controls.Add(this.labelGraphicVendor);
            this.panelSystem.Controls.Add(this.labelGraphicMem);
            this.panelSystem.Controls.Add(this.labelMemDesc);
            this.panelSystem.Controls.Add(this.labelCPUDesc);
            this.panelSystem.Controls.Add(this.labelCPU1);
            this.panelSystem.Controls.Add(this.labelCPU2);
            this.panelSystem.Controls.Add(this.labelMem);
            this.panelSystem.Controls.Add(this.labelOS);
            this.panelSystem.Controls.Add(this.labelPMC);
            this.panelSystem.Controls.Add(this.buttonTestHDD);
            this.panelSystem.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.panelSystem.GroupBoxCaption = "";
            this.panelSystem.HasOutline = true;
            this.panelSystem.Location = new System.Drawing.Point(8, 72);
            this.panelSystem.Name = "panelSystem";
            this.panelSystem.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.panelSystem.OutlineWidth = 1F;
            this.panelSystem.RescaleMode = false;
            this.panelSystem.Size = new System.Drawing.Size(784, 408);
            this.panelSystem.TabIndex = 21;
            this.panelSystem.Transparency = 1;
            this.panelSystem.Paint += new System.Windows.Forms.PaintEventHandler(this.panelSystem_Paint);
            // 
            // labelHW
            // 
            this.labelHW.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelHW.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelHW.Location = new System.Drawing.Point(24, 376);
            this.labelHW.Name = "labelHW";
            this.labelHW.Size = new System.Drawing.Size(744, 16);
            this.labelHW.TabIndex = 37;
            // 
            // labelHWDesc
            // 
            this.labelHWDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelHWDesc.Location = new System.Drawing.Point(16, 360);
            this.labelHWDesc.Name = "labelHWDesc";
            this.labelHWDesc.Size = new System.Drawing.Size(528, 16);
            this.labelHWDesc.TabIndex = 36;
            // 
            // labelHDDInfo
            // 
            this.labelHDDInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelHDDInfo.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelHDDInfo.Location = new System.Drawing.Point(24, 200);
            this.labelHDDInfo.Name = "labelHDDInfo";
            this.labelHDDInfo.Size = new System.Drawing.Size(512, 16);
            this.labelHDDInfo.TabIndex = 35;
            // 
            // labelSWDesc
            // 
            this.labelSWDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSWDesc.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
            this.labelSWDesc.Location = new System.Drawing.Point(16, 304);
            this.labelSWDesc.Name = "labelSWDesc";
            this.labelSWDesc.Size = new System.Drawing.Size(528, 16);
            this.labelSWDesc.TabIndex = 34;
            // 
            // labelSoundDesc
            // 
            this.labelSoundDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSoundDesc.Location = new System.Drawing.Point(16, 264);
            this.labelSoundDesc.Name = "labelSoundDesc";
            this.labelSoundDesc.Size = new System.Drawing.Size(528, 16);
            this.labelSoundDesc.TabIndex = 33;
            // 
            // labelSoundCard
            // 
            this.labelSoundCard.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSoundCard.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelSoundCard.Location = new System.Drawing.Point(28, 280);
            this.labelSoundCard.Name = "labelSoundCard";
            this.labelSoundCard.Size = new System.Drawing.Size(736, 16);
            this.labelSoundCard.TabIndex = 32;
            // 
            // labelUSBDesc
            // 
            this.labelUSBDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelUSBDesc.Location = new System.Drawing.Point(16, 224);
            this.labelUSBDesc.Name = "labelUSBDesc";
            this.labelUSBDesc.Size = new System.Drawing.Size(528, 16);
            this.labelUSBDesc.TabIndex = 31;
            // 
            // labelUSBAdpater
            // 
            this.labelUSBAdpater.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelUSBAdpater.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelUSBAdpater.Location = new System.Drawing.Point(28, 240);
            this.labelUSBAdpater.Name = "labelUSBAdpater";
            this.labelUSBAdpater.Size = new System.Drawing.Size(736, 16);
            this.labelUSBAdpater.TabIndex = 30;
            // 
            // labelHDDDesc
            // 
            this.labelHDDDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelHDDDesc.Location = new System.Drawing.Point(16, 184);
            this.labelHDDDesc.Name = "labelHDDDesc";
            this.labelHDDDesc.Size = new System.Drawing.Size(528, 16);
            this.labelHDDDesc.TabIndex = 28;
            // 
            // labelVideoDesc
            // 
            this.labelVideoDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelVideoDesc.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
            this.labelVideoDesc.Location = new System.Drawing.Point(16, 112);
            this.labelVideoDesc.Name = "labelVideoDesc";
            this.labelVideoDesc.Size = new System.Drawing.Size(528, 16);
            this.labelVideoDesc.TabIndex = 24;
            // 
            // labelGraphicDriver
            // 
            this.labelGraphicDriver.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelGraphicDriver.BackColor = System.Drawing.Color.Transparent;
            this.labelGraphicDriver.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelGraphicDriver.Location = new System.Drawing.Point(24, 160);
            this.labelGraphicDriver.Name = "labelGraphicDriver";
            this.labelGraphicDriver.Size = new System.Drawing.Size(744, 16);
            this.labelGraphicDriver.TabIndex = 27;
            // 
            // labelGraphicVendor
            // 
            this.labelGraphicVendor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelGraphicVendor.BackColor = System.Drawing.Color.Transparent;
            this.labelGraphicVendor.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelGraphicVendor.Location = new System.Drawing.Point(24, 128);
            this.labelGraphicVendor.Name = "labelGraphicVendor";
            this.labelGraphicVendor.Size = new System.Drawing.Size(744, 16);
            this.labelGraphicVendor.TabIndex = 25;
            // 
            // labelGraphicMem
            // 
            this.labelGraphicMem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelGraphicMem.BackColor = System.Drawing.Color.Transparent;
            this.labelGraphicMem.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelGraphicMem.Location = new System.Drawing.Point(24, 144);
            this.labelGraphicMem.Name = "labelGraphicMem";
            this.labelGraphicMem.Size = new System.Drawing.Size(744, 16);
            this.labelGraphicMem.TabIndex = 26;
            // 
            // labelMemDesc
            // 
            this.labelMemDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMemDesc.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
            this.labelMemDesc.Location = new System.Drawing.Point(16, 72);
            this.labelMemDesc.Name = "labelMemDesc";
            this.labelMemDesc.Size = new System.Drawing.Size(528, 16);
            this.labelMemDesc.TabIndex = 23;
            // 
            // labelCPUDesc
            // 
            this.labelCPUDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCPUDesc.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
            this.labelCPUDesc.Location = new System.Drawing.Point(16, 16);
            this.labelCPUDesc.Name = "labelCPUDesc";
            this.labelCPUDesc.Size = new System.Drawing.Size(528, 16);
            this.labelCPUDesc.TabIndex = 22;
            // 
            // labelMem
            // 
            this.labelMem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMem.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelMem.Location = new System.Drawing.Point(24, 88);
            this.labelMem.Name = "labelMem";
            this.labelMem.Size = new System.Drawing.Size(736, 16);
            this.labelMem.TabIndex = 0;
            // 
            // labelOS
            // 
            this.labelOS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelOS.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelOS.Location = new System.Drawing.Point(24, 320);
            this.labelOS.Name = "labelOS";
            this.labelOS.Size = new System.Drawing.Size(728, 16);
            this.labelOS.TabIndex = 0;
            // 
            // labelPMC
            // 
            this.labelPMC.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPMC.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelPMC.Location = new System.Drawing.Point(24, 336);
            this.labelPMC.Name = "labelPMC";
            this.labelPMC.Size = new System.Drawing.Size(744, 16);
            this.labelPMC.TabIndex = 0;
            // 
            // buttonTestHDD
            // 
            this.buttonTestHDD.BackColor = System.Drawing.Color.Transparent;
            this.buttonTestHDD.ClickSound = "";
            this.buttonTestHDD.ControlID = null;
            this.buttonTestHDD.DoubleBuffer = false;
            this.buttonTestHDD.Font = new System.Drawing.Font("Arial", 9.75F);
            this.buttonTestHDD.GotFocusSound = "";
            this.buttonTestHDD.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonTestHDD.ImageDisabled")));
            this.buttonTestHDD.ImageDown = ((System.Drawing.Image)(resources.GetObject("buttonTestHDD.ImageDown")));
            this.buttonTestHDD.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("buttonTestHDD.ImageMouseOver")));
            this.buttonTestHDD.ImageNormal = ((System.Drawing.Image)(resources.GetObject("buttonTestHDD.ImageNormal")));
            this.buttonTestHDD.ImageStretch = true;
            this.buttonTestHDD.Location = new System.Drawing.Point(616, 184);
            this.buttonTestHDD.LostFocusSound = "";
            this.buttonTestHDD.Name = "buttonTestHDD";
            this.buttonTestHDD.Selectable = true;
            this.buttonTestHDD.Size = new System.Drawing.Size(152, 24);
            this.buttonTestHDD.TabIndex = 38;
            this.buttonTestHDD.ToolTip = "";
            this.buttonTestHDD.Click += new System.EventHandler(this.buttonTestHDD_Click);
            // 
            // pcleTextRAM
            // 
            this.pcleTextRAM.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pcleTextRAM.BackColor = System.Drawing.Color.Transparent;
            this.pcleTextRAM.Font = new System.Drawing.Font("Arial", 9.75F);
            this.pcleTextRAM.Location = new System.Drawing.Point(16, 24);
            this.pcleTextRAM.Name = "pcleTextRAM";
            this.pcleTextRAM.Size = new System.Drawing.Size(760, 40);
            this.pcleTextRAM.TabIndex = 15;
            // 
            // panelGeneral
            // 
            this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(202)))), ((int)(((byte)(204)))));
            this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
            this.panelGeneral.Location = new System.Drawing.Point(0, 0);
            this.panelGeneral.Name = "panelGeneral";
            this.panelGeneral.Size = new System.Drawing.Size(616, 68);
            this.panelGeneral.TabIndex = 7;
            // 
            // pcleTextOS
            // 
            this.pcleTextOS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pcleTextOS.BackColor = System.Drawing.Color.Transparent;
            this.pcleTextOS.Font = new System.Drawing.Font("Arial", 9.75F);
            this.pcleTextOS.Location = new System.Drawing.Point(16, 24);
            this.pcleTextOS.Name = "pcleTextOS";
            this.pcleTextOS.Size = new System.Drawing.Size(760, 48);
            this.pcleTextOS.TabIndex = 15;
            // 
            // pclePanelSummary
            // 
            this.pclePanelSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pclePanelSummary.ControlID = "";
            this.pclePanelSummary.Controls.Add(this.panel1);
            this.pclePanelSummary.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.pclePanelSummary.GroupBoxCaption = "";
            this.pclePanelSummary.HasOutline = true;
            this.pclePanelSummary.Location = new System.Drawing.Point(8, 480);
            this.pclePanelSummary.Name = "pclePanelSummary";
            this.pclePanelSummary.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.pclePanelSummary.OutlineWidth = 1F;
            this.pclePanelSummary.RescaleMode = false;
            this.pclePanelSummary.Size = new System.Drawing.Size(784, 120);
            this.pclePanelSummary.TabIndex = 26;
            this.pclePanelSummary.Transparency = 1;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.sumTextBox);
            this.panel1.Location = new System.Drawing.Point(16, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(760, 96);
            this.panel1.TabIndex = 0;
            // 
            // SysInfoPanel
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(202)))), ((int)(((byte)(204)))));
            this.Controls.Add(this.pclePanelSummary);
            this.Controls.Add(this.panelGeneral);
            this.Controls.Add(this.panelSystem);
            this.Font = new System.Drawing.Font("Arial", 9.75F);
            this.Name = "SysInfoPanel";
            this.Size = new System.Drawing.Size(800, 600);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.SysInfoPanel_Layout);
            this.panelSystem.ResumeLayout(false);
            this.pclePanelSummary.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Runs every second once OnActivated enables the timer. It keeps the old total memory,
        /// re-reads memory without clearing the summary box, and redraws the summary only if total
        /// memory grew. Example: am rising from 1024 to 2048 triggers DisplaySummary; an unchanged
        /// or smaller value does not.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e) {
            double nMem = am;
            DisplayMemorySection(true);
            if (nMem < am)
                DisplaySummary();
        }

        /// <summary>
        /// The report is written from the current label texts, so it reflects the values last
        /// shown.
        /// </summary>
        public override void OnDeactivated() {
            WriteReportFile();
            base.OnDeactivated();
        }

        public override void OnActivated() {
            base.OnActivated();

            // Header and button texts are translated on each activation, so a language change made
            // elsewhere shows here.
            panelGeneral.Translate("SysInfo.");
            buttonTestHDD.Text = Global.Translated("buttonTestHDD.Text");
            
            // Lets pending paint messages run before the slow WMI queries start.
            Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;
            fnt = new Font("Arial", 9.75F, FontStyle.Regular);
            fntBig = new Font("Arial", 9.75F, FontStyle.Bold);
            // Stored speeds must be loaded before DisplayHDDSection, which chooses between the
            // tested and untested text based on them.
            hdReadSpeed = Global.SM.GetPropertyAsDouble("System.HDD.ReadSpeed", 0);
            hdWriteSpeed = Global.SM.GetPropertyAsDouble("System.HDD.WriteSpeed", 0);

            // Order matters: DisplayCPUSection sets mc and labelCPU1, DisplayMemorySection sets mm
            // and am, and DisplayHWSection sets bDVB_S2; DisplaySummary reads all of these, so it
            // must come last.
            DisplaySoundSection();
            DisplayCPUSection();
            DisplayMemorySection(false);
            DisplayVideoSection();
            DisplayHDDSection();
            DisplayUSBSection();
            DisplayHWSection();
            DisplaySummary();
            timer1.Enabled = true;
        }

        /// <summary>
        /// Writes SysInfo.txt relative to the current working directory, replacing any existing
        /// file. If the file cannot be created the error is swallowed and nothing is written.
        /// Sections come in the order hardware, video, CPU, sound, disk, USB, memory, software;
        /// each is a title, a dashed line, its value lines and a blank line.
        /// </summary>
        private void WriteReportFile() {
            if (tw == null) {
                try {
                    string path = "SysInfo.txt";
                    if (File.Exists(path))
                        File.Delete(path);
                    tw = new StreamWriter(path);
                } catch {}
            }
            if (tw != null) {
                tw.WriteLine(this.labelHWDesc.Text);
                tw.WriteLine("------------");
                tw.WriteLine(this.labelHW.Text);
                tw.WriteLine("");

                tw.WriteLine(this.labelVideoDesc.Text);
                tw.WriteLine("------------");
                tw.WriteLine(this.labelGraphicVendor.Text);
                tw.WriteLine(this.labelGraphicDriver.Text);
                tw.WriteLine(this.labelGraphicMem.Text);
                tw.WriteLine("");

                tw.WriteLine(this.labelCPUDesc.Text);
                tw.WriteLine("------------");
                tw.WriteLine(this.labelCPU1.Text);
                tw.WriteLine(this.labelCPU2.Text);
                tw.WriteLine("");

                tw.WriteLine(this.labelSoundDesc.Text);
                tw.WriteLine("------------");
                tw.WriteLine(this.labelSoundCard.Text);
                tw.WriteLine("");

                tw.WriteLine(this.labelHDDDesc.Text);
                tw.WriteLine("------------");
                tw.WriteLine(this.labelHDDInfo.Text);
                tw.WriteLine("");

                tw.WriteLine(this.labelUSBDesc.Text);
                tw.WriteLine("------------");
                tw.WriteLine(this.labelUSBAdpater.Text);
                tw.WriteLine("");

                tw.WriteLine(this.labelMemDesc.Text);
                tw.WriteLine("------------");
                tw.WriteLine(this.labelMem.Text);
                tw.WriteLine("");

                tw.WriteLine(this.labelSWDesc.Text);
                tw.WriteLine("------------");
                tw.WriteLine(this.labelOS.Text);
                tw.WriteLine(this.labelPMC.Text);
                tw.WriteLine("");
                tw.Flush();
                tw.Close();
                tw = null;
            }
        }

        /// <summary>
        /// The registry root on the shared RegistryAccess class is switched only for these two
        /// reads and restored on both the success and exception paths, so other callers see the old
        /// root again. On failure it shows the message and returns an empty string.
        /// </summary>
        private string GetPMCInfo() {
            string info = "";
            string oldKey = RegistryAccess.PcleRootKeyName;
            try {
                RegistryAccess.PcleRootKeyName = @"Software\Elreno Systems\MediaCenter";
                string build = RegistryAccess.GetLocalMachineKey("Build");
                string version = RegistryAccess.GetLocalMachineKey("Version");
                RegistryAccess.PcleRootKeyName = oldKey;
                // The translated format takes product name, version and build as arguments 0, 1
                // and 2.
                info = string.Format(Global.Translated("Build.Info"), Global.GetProductName(), version, build);
            } catch (Exception ex) {
                RegistryAccess.PcleRootKeyName = oldKey;
                MessageBox.Show(ex.Message);
            }
            return info;
        }

        /// <summary>
        /// Collects the display names of channel-finder plugins whose name contains "pctv" in any
        /// case, joined with ", ". A name is skipped if it is empty or already appears anywhere in
        /// the list text, so a name that is a substring of an earlier one is also dropped. Returns
        /// an empty string when there are no finders.
        /// </summary>
        private string GetInstalledHardware() {
            ArrayList finders = PluginManager.Instance.FindComponents(typeof(IChannelFinder));
            string strHardware = "";
            bool f = false;
            if (finders != null && finders.Count > 0) {
                foreach (IChannelFinder finder in finders) {
                    if (finder.Name.ToLower().IndexOf("pctv") >= 0) {
                        string name = Global.TranslateDeviceName(finder.Name, true);
                        // Check for the DVB-S2 device
                        if (!name.Equals("") && strHardware.IndexOf(name) == -1) {
                            // The comparison is between translated strings, so it holds in any UI
                            // language.
                            if (name.Equals(Global.Translated("Elreno PCTV 452e (USB2)")))
                                bDVB_S2 = true;

                            strHardware += ((f) ? ", " : "") + name;
                            f = true;
                        }
                    }
                }
            }
            return strHardware;
        }

        private void DisplayHWSection() {
            this.labelHWDesc.Text = Global.Translated("HW.Desc");
            this.labelHW.Text = GetInstalledHardware();
        }

        /// <summary>
        /// Loads the three images from the application folder once and reuses them while entry 0 is
        /// present. If loading throws, later entries stay null, and a null entry 0 makes the next
        /// call try again.
        /// </summary>
        private Bitmap[] PrepBitmaps() {
            if (_bmp != null && _bmp[0] != null) 
                return _bmp;

            _bmp = new Bitmap[3];
            // load new bitmaps
            string path = Application.StartupPath;
            try {
                _bmp[0] = new Bitmap(System.IO.Path.Combine(path, "ok.png"));
                _bmp[1] = new Bitmap(System.IO.Path.Combine(path, "warning.png"));
                _bmp[2] = new Bitmap(System.IO.Path.Combine(path, "error.png"));
            } catch(Exception e) {
                Console.WriteLine(e.Message);
            }
            return _bmp;
        }

        /// <summary>
        /// On failure it inserts the error image (if loaded) and formats the NOTOKRAM message with
        /// the product name and mm - 45 as arguments; for example mm 120 passes 75.
        /// </summary>
        private void ShowSystemResult(bool bOK) {
            if (bOK) {
                string txt = String.Format(Global.Translated("System.OK"), Global.GetProductName()) + "\n";
                sumTextBox.InsertTextAsRtf(txt, fnt, RtfColor.Black, RtfColor.SetupGrey);
            } else {
                if (_bmp[2] != null)
                    sumTextBox.InsertImage(_bmp[2]);
                string txt = " " + String.Format(Global.Translated("System.NOTOKRAM"), Global.GetProductName(), mm - 45) + "\n";
                sumTextBox.InsertTextAsRtf(txt, fnt, RtfColor.Black, RtfColor.SetupGrey);
            }
        }

        /// <summary>
        /// The MPEG line counts as full only when the check passed and an MPEG-2 licence exists;
        /// otherwise it shows the warning image and the limited text. The chosen capture format is
        /// always added in bold after it.
        /// </summary>
        private void ShowMPEGResult(bool bOK, string capFormat) {
            if (bOK && License.GetLicense().IsMPEG2Available()) {
                string txt = " " + Global.Translated("System.MPEG");
                if (_bmp[0] != null)
                    sumTextBox.InsertImage(_bmp[0]);
                sumTextBox.InsertTextAsRtf(txt, fnt, RtfColor.Black, RtfColor.SetupGrey);
            } else {
                string txt = " " + Global.Translated("System.LimitedMPEG");
                if (_bmp[1] != null)
                    sumTextBox.InsertImage(_bmp[1]);
                sumTextBox.InsertTextAsRtf(txt, fnt, RtfColor.Black, RtfColor.SetupGrey);
            }
            string s = Global.Translated(capFormat) + "\n";
            sumTextBox.InsertTextAsRtf(s, fntBig, RtfColor.Black, RtfColor.SetupGrey);
        }

        /// <summary>
        /// No line at all is written without a DivX licence; a failed check shows the error image.
        /// </summary>
        private void ShowDivXResult(bool bOK) {
            if (!License.GetLicense().IsDivXAvailable())
                return;

            if (bOK) {
                string txt = " " + Global.Translated("System.DivX") + "\n";
                if (_bmp[0] != null)
                    sumTextBox.InsertImage(_bmp[0]);
                sumTextBox.InsertTextAsRtf(txt, fnt, RtfColor.Black, RtfColor.SetupGrey);
            } else {
                string txt = " " + Global.Translated("System.LimitedDivX") + "\n";
                if (_bmp[2] != null)
                    sumTextBox.InsertImage(_bmp[2]);
                sumTextBox.InsertTextAsRtf(txt, fnt, RtfColor.Black, RtfColor.SetupGrey);
            }
        }

        /// <summary>
        /// Needs both the MPEG-4 and mobility licences, or the line is omitted.
        /// </summary>
        private void ShowPSPResult(bool bOK) {
            if (!License.GetLicense().IsMPEG4Available() || !License.GetLicense().IsMobililtyAvailable())
                return;

            if (bOK) {
                string txt = " " + Global.Translated("System.PSP") + "\n";
                if (_bmp[0] != null)
                    sumTextBox.InsertImage(_bmp[0]);
                sumTextBox.InsertTextAsRtf(txt, fnt, RtfColor.Black, RtfColor.SetupGrey);
            } else {
                string txt = " " + Global.Translated("System.LimitedPSP") + "\n";
                if (_bmp[2] != null)
                    sumTextBox.InsertImage(_bmp[2]);
                sumTextBox.InsertTextAsRtf(txt, fnt, RtfColor.Black, RtfColor.SetupGrey);
            }
        }

        /// <summary>
        /// Only shown when GetInstalledHardware found the DVB-S2 device, so that call has to come
        /// before the summary.
        /// </summary>
        private void ShowH264Result(bool bOK) {
            if (!bDVB_S2)
                return;

            if (bOK) {
                string txt = " " + Global.Translated("System.H264") + "\n";
                if (_bmp[0] != null)
                    sumTextBox.InsertImage(_bmp[0]);
                sumTextBox.InsertTextAsRtf(txt, fnt, RtfColor.Black, RtfColor.SetupGrey);
            } else {
                string txt = " " + Global.Translated("System.LimitedH264") + "\n";
                if (_bmp[2] != null)
                    sumTextBox.InsertImage(_bmp[2]);
                sumTextBox.InsertTextAsRtf(txt, fnt, RtfColor.Black, RtfColor.SetupGrey);
            }
        }

        /// <summary>
        /// Turns the measured values into a single weighted clock figure and derives each
        /// capability from thresholds on it.
        /// </summary>
        private void DisplaySummary() {
            double weightedClock = mc;
           
            // Clock speed is weighted by name and by processor count. Example: an "Athlon(tm) 64"
            // at 2000 MHz with LogicalNum 1 and PhysicalNum 1 gives 2000 * 1.6 = 3200, which
            // selects DVD and passes the DivX and PSP checks. If either count is 0, for example
            // after a failed count, weightedClock is 0 and every check fails.
            if (labelCPU1.Text.IndexOf("M processor") > -1)
                weightedClock *= 1.5;
            // Both name tests can match, giving a factor of 1.5 * 1.6 = 2.4.
            if (labelCPU1.Text.IndexOf("Athlon(tm) 64") > -1)
                weightedClock *= 1.6;
            // Example: a name containing "M processor" at 1600 MHz with LogicalNum 2 and
            // PhysicalNum 1 gives 1600 * 1.5 * 2 = 4800.
            weightedClock *= LogicalNum * PhysicalNum;
            // Without an MPEG-2 licence the format stays VCD. With one, below 1300 gives SVCD,
            // 1300 to 1799 gives DVD_LONG, and 1800 or more gives DVD; for example 1500 selects
            // DVD_LONG.
            string capFormat = Global.Translated("VCD");
            if (License.GetLicense().IsMPEG2Available()) {
                if (weightedClock < 1300)
                    capFormat = Global.Translated("SVCD");
                else if (weightedClock < 1800)
                    capFormat = Global.Translated("DVD_LONG");
                else
                    capFormat = Global.Translated("DVD");
            }
            // H.264 needs more than 6000 and at least two physical CPUs. For example, two physical
            // and two logical at 2000 MHz give 2000 * 4 = 8000, which passes.
            bool bH264 = (weightedClock > 6000 && PhysicalNum > 1);
            bool bPSP = (weightedClock > 2400);
            bool bDivx = (weightedClock > 2400);
            // The PSST value is divided by 1024 twice before it joins the free-memory limit.
            // Example: a result of 64 means the check needs mm > 144 and am > 196.
            int nPSS = Global.GetPSSTMemory() / 1024 / 1024;
            bool bSys = (mm > 80 + nPSS && am > 196);

            _bmp = PrepBitmaps();
            // The box is cleared so the summary replaces the progress headings written by the
            // section methods.
            sumTextBox.Rtf = "";

            ShowSystemResult(bSys);                             // System
            // MPEG also needs the system check plus a weighted clock above 1000.
            ShowMPEGResult(bSys && weightedClock > 1000, capFormat);         // MPEG1/2
            ShowDivXResult(bDivx);                              // DivX
            ShowPSPResult(bPSP);                                // PSP
            ShowH264Result(bH264);                              // H264
        }

        /// <summary>
        /// Like the other sections, it first writes a blue progress heading into the summary box
        /// and repaints so it is visible while the query runs.
        /// </summary>
        private void DisplayVideoSection() {
            sumTextBox.Rtf = "";
            string heading = " " + Global.Translated("DisplayVideoSection") + "\n";
            sumTextBox.InsertTextAsRtf(heading, fntBig, RtfColor.Blue, RtfColor.SetupGrey);
            this.Refresh();

            GetSystemProperties("Win32_VideoController");
            string Adapter = (string)propValues["AdapterRAM"];
            // Integer division to MB; a null or missing AdapterRAM converts to 0. Example:
            // 268435456 gives 256. The value is a local variable and goes only into graphicMem.
            double mc = Convert.ToUInt32(Adapter) / 1024 / 1024;
            graphicMem = mc;
            string graphicVendor = (string)propValues["Description"];
            string installedDrivers = (string)propValues["InstalledDisplayDrivers"];
            string driverversion = (string)propValues["DriverVersion"];

            this.labelVideoDesc.Text        = Global.Translated("Video.Controller");
            this.labelGraphicVendor.Text    = string.Format(Global.Translated("Video.Vendor"), graphicVendor);
            this.labelGraphicDriver.Text    = string.Format(Global.Translated("Video.Driver"), installedDrivers, driverversion);
            // Above 1000 MB it is shown as GB by dividing by 1000; for example 2048 shows as 2.048
            // with the GB unit.
            this.labelGraphicMem.Text       = string.Format(Global.Translated("Video.Memory"), 
                ((graphicMem > 1000) ? graphicMem / 1000 : graphicMem), (graphicMem > 1000 ? Global.Translated("GB") : Global.Translated("MB")));

            if (Global.CheckDXVA())
                this.labelGraphicMem.Text += " " + Global.Translated("Video.DXVA");

            // Clearing is needed because propValues.Add silently fails on existing keys; left in
            // place, old keys such as Description would hide the next query's values.
            propValues.Clear();
        }

        private void DisplaySoundSection() {
            sumTextBox.Rtf = "";
            string heading = " " + Global.Translated("DisplaySoundDevice") + "\n";
            sumTextBox.InsertTextAsRtf(heading, fntBig, RtfColor.Blue, RtfColor.SetupGrey);
            this.Refresh();

            GetSystemProperties("Win32_SoundDevice");
            // Uses the first sound device's properties, apart from filtered values as described in
            // GetSystemProperties.
            string Manufacturer = Convert.ToString(propValues["Manufacturer"]); // "" when the query found no sound device
            string Device = Convert.ToString(propValues["Description"]);
            string strManu = "";                            
            // An empty manufacturer always matches StartsWith, so then only the description is
            // shown. Example: manufacturer "X" with description "X Audio" gives "X Audio", and
            // with "Y Audio" gives "X Y Audio".
            if (Device.StartsWith(Manufacturer))
                strManu = Device;
            else
                strManu = Manufacturer + " " + Device;
            // Only an exact "OK" status counts as working; a missing status is treated as an
            // error.
            bool OK = "OK".Equals(propValues["Status"]);
            this.labelSoundDesc.Text = Global.Translated("Sound.Controller");

            if (OK)
                this.labelSoundCard.Text = strManu;
            else {
                // Only this path sets the colour; the OK path leaves ForeColor as it is.
                this.labelSoundCard.ForeColor = Color.Red;
                this.labelSoundCard.Text = strManu + Global.Translated("Device.Error");
            }
            propValues.Clear();
        }

        private void DisplayUSBSection() {
            sumTextBox.Rtf = "";
            string heading = " " + Global.Translated("DisplayUSBSection") + "\n";
            sumTextBox.InsertTextAsRtf(heading, fntBig, RtfColor.Blue, RtfColor.SetupGrey);

            GetSystemProperties("Win32_USBController");
            string info = (string)propValues["Description"];
			string prot = (string)propValues["ProtocolSupported"];
			// A missing value converts to 0. Only protocol 16 is labelled USB2; every other value
			// is labelled USB1.
			int nProt = Convert.ToInt32(prot);
            string strProt = Global.Translated((nProt == 16) ? "USB2" : "USB1");

            this.labelUSBDesc.Text		= Global.Translated("USB.Controller");
            this.labelUSBAdpater.Text	= string.Format(Global.Translated("USB.Vendor"), info, strProt);
            propValues.Clear();
        }

        /// <summary>
        /// Shows the capture drive, the first disk model WMI returns, and the stored speeds when
        /// they apply.
        /// </summary>
        private void DisplayHDDSection() {
            string path = Global.SM.GetProperty("Capture.Path");
            // An empty or missing capture path falls back to drive C:, and so does an empty
            // snapshot in sCapPath.
            if (path == null || path.Equals(""))
                path = @"C:";
            if (sCapPath == null || sCapPath.Equals(""))
                sCapPath = @"C:";
            // True when the current path does not start with the snapshot's first two characters.
            // Example: snapshot "D:\Rec" and path "C:\Cap" give "D:", which is not at index 0, so
            // the untested text is shown whatever speeds are stored.
            bool bOldSystem = (path.IndexOf(sCapPath.Substring(0, 2)) != 0);

            sumTextBox.Rtf = "";
            string heading = " " + Global.Translated("DisplayHDDSection") + "\n";
            sumTextBox.InsertTextAsRtf(heading, fntBig, RtfColor.Blue, RtfColor.SetupGrey);
            this.Refresh();

            GetSystemProperties("Win32_DiskDrive");
            this.labelHDDDesc.Text = Global.Translated("HDD.Desc");
            string capturePath = path;
            // The root keeps the form of the path: "D:\Rec" gives "D:\", while the fallback "C:"
            // stays "C:".
            drive = Path.GetPathRoot(capturePath);
            string info = (string)propValues["Model"];
            hddTestfile = Path.Combine(drive, "$$HddTest$$.tst");
            // The untested text is used when either speed is 0 or the drive changed. Otherwise
            // both speeds are divided by 1024*1024 before formatting; for example 52428800 shows
            // as 50.
            if (hdWriteSpeed == 0 || hdReadSpeed == 0 || bOldSystem)
                this.labelHDDInfo.Text = string.Format(Global.Translated("HDD.NoTest"), drive, info);
            else
                this.labelHDDInfo.Text = string.Format(Global.Translated("HDD.Test"), drive, info, hdWriteSpeed / 1024 / 1024, hdReadSpeed / 1024 / 1024);
            propValues.Clear();
        }

        /// <summary>
        /// Called with true from the timer, which skips the summary heading so the summary already
        /// on screen stays. Both paths re-read memory, OS and product info.
        /// </summary>
        private void DisplayMemorySection(bool fromTimer) {
            if (!fromTimer) {
                sumTextBox.Rtf = "";
                string heading = " " + Global.Translated("DisplayMemorySection") + "\n";
                sumTextBox.InsertTextAsRtf(heading, fntBig, RtfColor.Blue, RtfColor.SetupGrey);
            }
            this.Refresh();

            this.labelMemDesc.Text = Global.Translated("Main.MemoryCaption");
            GetSystemProperties("Win32_OperatingSystem");
            string FreeMem = (string)propValues["FreePhysicalMemory"];
            // WMI reports these sizes in kilobytes; integer division turns them into whole MB, so
            // 2097152 becomes 2048.
            mm = Convert.ToInt32(FreeMem) / 1024;
            string MemSize = (string)propValues["TotalVisibleMemorySize"];
            am = Convert.ToInt32(MemSize) / 1024;
            // Above 1024 MB a value is shown in GB; 2048 shows as 2 GB and 1000 stays 1000 MB.
            this.labelMem.Text = string.Format(Global.Translated("Main.Memory"),
                (am > 1024) ? am / 1024 : am,
                (am > 1024) ? Global.Translated("GB") : Global.Translated("MB"),
                (mm > 1024) ? mm / 1024 : mm,
                (mm > 1024) ? Global.Translated("GB") : Global.Translated("MB"));

            this.labelSWDesc.Text = Global.Translated("SW.Desc");

            string caption = (string)propValues["Caption"];
            string csd = (string)propValues["CSDVersion"];
            string SPServ = " ";
            // The third format argument is always a single space.
            this.labelOS.Text = string.Format(Global.Translated("OS.Info"), caption, csd, SPServ);

            // Because this runs on every timer tick, the registry is read once a second while the
            // page is active.
            labelPMC.Text = GetPMCInfo();

            propValues.Clear();
        }

        private void DisplayCPUSection() {
            sumTextBox.Rtf = "";
            string heading = " " + Global.Translated("DisplayCPUSection") + "\n";
            sumTextBox.InsertTextAsRtf(heading, fntBig, RtfColor.Blue, RtfColor.SetupGrey);
            this.Refresh();

            GetSystemProperties("Win32_Processor");
            string MaxClockSpeed = (string)propValues["MaxClockSpeed"];
            // Rounds up to the next multiple of 100 with integer arithmetic: 1995 becomes 2000,
            // 2001 becomes 2100 and 2000 stays 2000.
            mc = (Convert.ToInt32(MaxClockSpeed) + 99) / 100 * 100;
            string CurrentClockSpeed = (string)propValues["CurrentClockSpeed"];
            double cc = (Convert.ToInt32(CurrentClockSpeed) + 99) / 100 * 100;

            // With several physical CPUs each gets a numbered line, but all use the same Name from
            // the first processor WMI returned. Only labels 1 and 2 exist, so from the third CPU
            // on each line overwrites labelCPU2.
            if (PhysicalNum > 1) {
                this.labelCPUDesc.Text = string.Format(Global.Translated("CPU.Phys.Log"), PhysicalNum, LogicalNum);
                for (int i = 0; i < PhysicalNum; i++) {
                    string cpuText = "";
                    cpuText += string.Format(Global.Translated("CPU"), i + 1);
                    cpuText += (string)propValues["Name"];
                    // Each vendor search runs on the text already trimmed, so the last marker
                    // found sets the start. Text before it is dropped, including the translated
                    // CPU number prefix if the name contains a marker.
                    int nPos = cpuText.IndexOf("AMD");
                    if (nPos > -1)
                        cpuText = cpuText.Substring(nPos, cpuText.Length - nPos);
                    nPos = cpuText.IndexOf("Genuine Intel");
                    if (nPos > -1)
                        cpuText = cpuText.Substring(nPos, cpuText.Length - nPos);
                    nPos = cpuText.IndexOf("Intel");
                    if (nPos > -1)
                        cpuText = cpuText.Substring(nPos, cpuText.Length - nPos);
                    // Speeds above 1000 MHz are shown in GHz, so 2400 shows as 2.4 GHz.
                    cpuText += string.Format(Global.Translated("CPU.0.Info"), 
                        (mc > 1000) ? mc / 1000 : mc, (mc > 1000) ? Global.Translated("GHz") : Global.Translated("MHz"),
                        (cc > 1000) ? cc / 1000 : cc, (cc > 1000) ? Global.Translated("GHz") : Global.Translated("MHz"));

                    cpuText += " " + Global.Translated(HTStatusFlag.ToString());

                    if (i == 0) {
                        this.labelCPU1.Text = cpuText;
                    } else {
                        this.labelCPU2.Text = cpuText;
                    }
                }
            } else {
                this.labelCPUDesc.Text = Global.Translated("CPU.Status");
                // Single-CPU path: the same trimming and speed formatting as above, written only
                // to the first row.
                string cpuText = Convert.ToString(propValues["Name"]); // "" when the query found no processor
                int nPos = cpuText.IndexOf("AMD");
                if (nPos > -1)
                    cpuText = cpuText.Substring(nPos, cpuText.Length - nPos);
                nPos = cpuText.IndexOf("Genuine Intel");
                if (nPos > -1)
                    cpuText = cpuText.Substring(nPos, cpuText.Length - nPos);
                nPos = cpuText.IndexOf("Intel");
                if (nPos > -1)
                    cpuText = cpuText.Substring(nPos, cpuText.Length - nPos);
                cpuText += string.Format(Global.Translated("CPU.0.Info"),
                        (mc > 1000) ? mc / 1000 : mc, (mc > 1000) ? Global.Translated("GHz") : Global.Translated("MHz"),
                        (cc > 1000) ? cc / 1000 : cc, (cc > 1000) ? Global.Translated("GHz") : Global.Translated("MHz"));
                cpuText += " " + Global.Translated(HTStatusFlag.ToString());
                this.labelCPU1.Text = cpuText;
            }
            propValues.Clear();
        }

        /// <summary>
        /// Wraps the native count so any exception becomes STATUS_ERROR instead of failing
        /// construction; the counts keep whatever values they had.
        /// </summary>
        private CPUCounter.CPUCountStatus GetCPUCount() {
            CPUCounter.CPUCountStatus cs;
            try {
                cs = CPUCounter.CPUCount.GetCPUCount(ref LogicalNum, ref PhysicalNum);
            }
            catch {
                cs = CPUCounter.CPUCountStatus.STATUS_ERROR;
            }
            return cs;
        }

        /// <summary>
        /// Fills the propValues cache with all the properties of the selected query object
        /// </summary>
        /// <param name="queryObject">Name of the Windows WMI query object</param>
        public void GetSystemProperties(string queryObject) {
            // Runs "SELECT * FROM" on the given WMI class and stores every property as text in
            // propValues. Hashtable.Add throws on a duplicate key, and that is caught per
            // property, so the first object to supply a property wins. A null value throws in
            // ToString and is skipped the same way. Callers must clear the table after reading, or
            // their keys block the next query. A failed query shows the full exception and leaves
            // the table as it was.
            int nItems = 0;
            // Only for sound devices are values containing "Elreno" dropped. Because the key
            // stays free, a later sound device can supply that property.
            bool bSound = queryObject.Equals("Win32_SoundDevice");

            try {
                ManagementObjectSearcher moq;
                moq = new ManagementObjectSearcher("SELECT * FROM " + queryObject);

                foreach (ManagementObject mo in moq.Get()) {
                    nItems++;
                    PropertyDataCollection pdc = mo.Properties;
                    foreach (PropertyData p in pdc) {
                        try {
                            string strOverApiProp = p.Value.ToString();
                            // Skip sound device values that name the tuner vendor
                            if (strOverApiProp.IndexOf("Elreno") <= -1 || !bSound)
                                propValues.Add(p.Name, strOverApiProp);
                        } catch {
                        }
                    }
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.ToString());
            }
        }

		private void SysInfoPanel_Load(object sender, System.EventArgs e) {
        }

        private void SysInfoPanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            // Keeps the header at full client width. The test button stays 20 px from the right
            // edge; for example width 800 minus button width 152 minus 20 gives Left 628.
            panelGeneral.Location       = new Point(0, 0);
			panelGeneral.Size			= new Size(ClientSize.Width, panelGeneral.Height);
            buttonTestHDD.Left          = ClientSize.Width - buttonTestHDD.Width - 20;
		}
        #endregion // Methods

        /// <summary>
        /// The speed test runs only when AuthClass.AuthCheck passes; otherwise it shows a localized
        /// error and leaves the stored results unchanged.
        /// </summary>
        private void buttonTestHDD_Click(object sender, EventArgs e) {
            if (!AuthClass.AuthCheck()) {
                string caption = Global.Translated("Warning");
                string message = Global.Translated("NoAdminRights");
                MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Cursor.Current = Cursors.Hand;
            labelHDDInfo.ForeColor = Color.MediumVioletRed;
            labelHDDInfo.Text = String.Format(Global.Translated("HDD.WriteTest"), drive);
            this.Refresh();

            // Uses the test file on the capture drive with a size of 1024 * 1024 * 32 = 33554432
            // bytes. Each measurement runs twice into the same fields, so whatever the second call
            // leaves is what gets saved. DeInit follows the reads.
            HDSpeed.Init(hddTestfile, 1024 * 1024 * 32);
            HDSpeed.MeasureWrite(false, ref hdWriteSpeed, ref cpuLoad);
            HDSpeed.MeasureWrite(false, ref hdWriteSpeed, ref cpuLoad);
            labelHDDInfo.Text = String.Format(Global.Translated("HDD.ReadTest"), drive);
            this.Refresh();
            HDSpeed.MeasureRead(false, ref hdReadSpeed, ref cpuLoad);
            HDSpeed.MeasureRead(false, ref hdReadSpeed, ref cpuLoad);
            HDSpeed.DeInit();
            labelHDDInfo.ForeColor = Color.Black;
            // The results are saved to settings so later activations show them without a new test.
            Global.SM.SetPropertyAsDouble("System.HDD.ReadSpeed", hdReadSpeed);
            Global.SM.SetPropertyAsDouble("System.HDD.WriteSpeed", hdWriteSpeed);
            // The disk section is redrawn with the new speeds, then the summary is rebuilt because
            // DisplayHDDSection cleared the summary box.
            DisplayHDDSection();
            DisplaySummary();
            this.Refresh();
        }

        private void panelSystem_Paint(object sender, PaintEventArgs e) {

        }
    }
}
