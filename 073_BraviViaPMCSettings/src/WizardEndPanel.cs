/*
 * Final wizard page that counts the TV-capable channels, shows a localized success or failure
 * message with an image, and on Finish writes capture and service settings, optionally opens a
 * localized readme, optionally launches the main program and then exits. OnActivated runs the
 * channel query and fills channelCount, and Translate builds the text and layout from that count.
 * OnActivated also borrows the host wizard's "Next" button as a Finish button, and OnDeactivated
 * gives it back. StartPMC_Click runs only through that borrowed button, so the page must have been
 * activated first. Errors from the channel query, the image load, the registry read and the
 * process launch are swallowed, so the page still shows.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Reflection;
using Elreno.Spezi.Controls;
using BraviVia.OOF;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Settings.Base.Controls;
using BraviVia.PMC.Licensing;
using Elreno.Spezi;

namespace BraviVia.PMC.Settings
{
    /// <summary>
    /// Zusammenfassung für WizardEndPanel.
    /// </summary>
    public class WizardEndPanel : SettingsPanel
    {
        private BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelGeneral;

        private GalrozaTextControl textWizardComplete;
        private GalrozaTextControl pcleTextChannels;
        private System.Windows.Forms.PictureBox pictureBox1;
        private Elreno.Spezi.Controls.GalrozaCheckBox checkStartup;
        private System.Windows.Forms.PictureBox pictureInfo;
        private Elreno.Spezi.Controls.GalrozaCheckBox checkReadme;
        private Elreno.Spezi.Controls.GalrozaTextControl labelGist;
        private System.Windows.Forms.PictureBox GistPicture;
        /// <summary>
        /// Result of the last channel query; it is kept after OnActivated has counted it.
        /// </summary>
        private IQueryResult channelsQuery;
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Number of channels that IsTvChannel accepted in the last OnActivated; Translate chooses
        /// success or failure from it.
        /// </summary>
        private int channelCount = 0;

        public WizardEndPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A channel counts as TV only if it is non-null, has media type Video and has no
        /// descriptor whose lower-cased name contains "svideo" or "composite". For example, a video
        /// channel with a descriptor named "Composite In" becomes "composite in" and is rejected.
        /// </summary>
        public static bool IsTvChannel(BraviVia.PMC.Base.MediaItems.Channel aChannel)
        {
            if (aChannel == null)
                return false;

            if (aChannel.MediaType != MediaItemType.Video)
                return false;

            string s;

            foreach (IChannelDescriptor desc in aChannel.ChannelDescriptors)
            {
                s = desc.Name.ToLower();

                if ((s.IndexOf("svideo") >= 0) ||
                     (s.IndexOf("composite") >= 0))
                    return false;
            }

            return true;
        }

        public override void OnActivated()
        {
            base.OnActivated();

            // Processes pending window messages before the channel query, which may take some
            // time.
            Application.DoEvents();

            // Reset on each activation, so counts from earlier visits do not add up.
            channelCount = 0;
            try
            {
                IQuery query = new ChannelQuery_All();
                channelsQuery = query.Execute();

                // If the query or the enumeration throws, the catch keeps whatever count was
                // reached, and zero leads Translate to the failure view.
                foreach (BraviVia.PMC.Base.MediaItems.Channel channel in channelsQuery)
                    if (IsTvChannel(channel))
                        channelCount++;
            }
            catch
            {	// ignore all errors
            }
            Translate();

            // Must be balanced by OnDeactivated; each activation adds one more MouseDown handler
            // to the Next button.
            GrabFinishButton(true);
            // The label and its picture show only for the culture names that IsGistSupported
            // lists.
            GistPicture.Visible = labelGist.Visible = IsGistSupported();
        }

        private void Translate()
        {
            // With at least one channel, the info picture is hidden and the headline takes its
            // place, widened by its width (440 + 100 = 540 from the designer sizes).
            if (channelCount > 0)
            {
                this.pictureInfo.Visible = false;
                this.textWizardComplete.Location = this.pictureInfo.Location;
                this.textWizardComplete.Size = new Size(this.textWizardComplete.Size.Width + this.pictureInfo.Size.Width, this.textWizardComplete.Size.Height);
                this.textWizardComplete.Text = Global.Translated("WizardComplete.OK");
                // The "WizardComplete.Channels" text is a format string, and {0} receives the
                // channel count.
                this.pcleTextChannels.Text = string.Format(Global.Translated("WizardComplete.Channels"), this.channelCount);
            }
            else
            {
                this.pictureInfo.Visible = true;
                this.textWizardComplete.Text = Global.Translated("WizardComplete.ERROR");
                this.pcleTextChannels.Text = Global.Translated("WizardComplete.NoChannels");
            }
            string imageName = (channelCount > 0) ? "Success.png" : "Failed.png";
            Bitmap bmap;
            try
            {
                // The image comes from the Products folder under the main path; if the file is
                // missing, the catch leaves the picture box's background unchanged.
                bmap = new Bitmap(Path.Combine(Global.GetMainPathKey() + "\\Products", imageName));
                this.pictureBox1.BackgroundImage = bmap;
            }
            catch
            {
            }
            this.checkStartup.Text = Global.Translated("WizardComplete.AskForStart");
            this.checkReadme.Text = Global.Translated("WizardComplete.Readme");
            this.panelGeneral.Translate("WizardComplete.");
            this.labelGist.Text = Global.Translated("WizardComplete.GIST");
        }

        public override void OnDeactivated()
        {
            GrabFinishButton(false);
        }

        /// <summary>
        /// Reads "Setup Type" from an install key by temporarily pointing the shared static
        /// RegistryAccess.PcleRootKeyName at it. The finally block restores the previous root even
        /// when the read throws, so other registry users are unaffected. The result is true only
        /// for the exact value "Minimal"; "Complete" stays the default when the read fails.
        /// </summary>
        bool IsMinimalVersion()
        {
            string strType = "Complete";
            string keyname = BraviVia.PMC.PMCSettingsManager.RegistryAccess.PcleRootKeyName;
            try
            {
                BraviVia.PMC.PMCSettingsManager.RegistryAccess.PcleRootKeyName = @"Software\Elreno Systems\MediaCenter\Install";
                strType = BraviVia.PMC.PMCSettingsManager.RegistryAccess.GetLocalMachineKey("Setup Type");
            }
            catch
            { }
            finally
            {
                BraviVia.PMC.PMCSettingsManager.RegistryAccess.PcleRootKeyName = keyname;
            }
            if (strType.Equals("Minimal"))
                return true;
            else
                return false;
        }
        /// <summary>
        /// Compares the exact CultureInfo.CurrentCulture name against a fixed list. Any unlisted
        /// name returns false, so "de-LU" gives false while "de-AT" gives true, and "en-US" is
        /// listed as false.
        /// </summary>
        bool IsGistSupported()
        {
            try
            {
                string language = System.Globalization.CultureInfo.CurrentCulture.Name;

                if (language.Equals("de-AT"))
                    return true;
                if (language.Equals("de-DE") || language.Equals("de"))
                    return true;
                if (language.Equals("de-CH") || language.Equals("fr-CH"))
                    return true;

                if (language.Equals("en-US"))
                    return false;
                if (language.Equals("en-GB"))
                    return true;

                if (language.Equals("fr-FR") || language.Equals("fr"))
                    return true;
                if (language.Equals("da-DK") || language.Equals("da"))
                    return true;
                if (language.Equals("it-IT") || language.Equals("it"))
                    return true;
                if (language.Equals("es-ES") || language.Equals("es") || language.Equals("eu-ES") || language.Equals("eu") || language.Equals("ca-ES") || language.Equals("ca"))
                    return true;
                if (language.Equals("nl-NL") || language.Equals("nl-BE") || language.Equals("nl"))
                    return true;

            }
            catch
            { }
            return false;
        }


        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WizardEndPanel));
            this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
            this.textWizardComplete = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.pcleTextChannels = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.checkStartup = new Elreno.Spezi.Controls.GalrozaCheckBox();
            this.pictureInfo = new System.Windows.Forms.PictureBox();
            this.checkReadme = new Elreno.Spezi.Controls.GalrozaCheckBox();
            this.labelGist = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.GistPicture = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // panelGeneral
            // 
            this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
            this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
            this.panelGeneral.Location = new System.Drawing.Point(12, 8);
            this.panelGeneral.Name = "panelGeneral";
            this.panelGeneral.Size = new System.Drawing.Size(616, 68);
            this.panelGeneral.TabIndex = 8;
            // 
            // textWizardComplete
            // 
            this.textWizardComplete.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.textWizardComplete.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textWizardComplete.BackColor = System.Drawing.Color.Transparent;
            this.textWizardComplete.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.textWizardComplete.ControlID = null;
            this.textWizardComplete.DoubleBuffer = true;
            this.textWizardComplete.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.textWizardComplete.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textWizardComplete.Location = new System.Drawing.Point(344, 88);
            this.textWizardComplete.MaxVisibleLines = 1;
            this.textWizardComplete.Name = "textWizardComplete";
            this.textWizardComplete.Offset = new System.Drawing.Point(0, 0);
            this.textWizardComplete.Selectable = false;
            this.textWizardComplete.Size = new System.Drawing.Size(440, 96);
            this.textWizardComplete.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textWizardComplete.TabIndex = 9;
            this.textWizardComplete.TabStop = false;
            this.textWizardComplete.Text = "Success";
            this.textWizardComplete.TextTransparency = 1;
            this.textWizardComplete.ToolTip = "";
            this.textWizardComplete.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // pcleTextChannels
            // 
            this.pcleTextChannels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				 | System.Windows.Forms.AnchorStyles.Right)));
            this.pcleTextChannels.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.pcleTextChannels.BackColor = System.Drawing.Color.Transparent;
            this.pcleTextChannels.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.pcleTextChannels.ControlID = null;
            this.pcleTextChannels.DoubleBuffer = true;
            this.pcleTextChannels.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.pcleTextChannels.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.pcleTextChannels.Location = new System.Drawing.Point(224, 240);
            this.pcleTextChannels.MaxVisibleLines = 1;
            this.pcleTextChannels.Name = "pcleTextChannels";
            this.pcleTextChannels.Offset = new System.Drawing.Point(0, 0);
            this.pcleTextChannels.Selectable = false;
            this.pcleTextChannels.Size = new System.Drawing.Size(552, 80);
            this.pcleTextChannels.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.pcleTextChannels.TabIndex = 10;
            this.pcleTextChannels.TabStop = false;
            this.pcleTextChannels.Text = "Found channels?";
            this.pcleTextChannels.TextTransparency = 1;
            this.pcleTextChannels.ToolTip = "";
            this.pcleTextChannels.VerticalAlign = System.Drawing.StringAlignment.Near;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(10, 88);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(215, 215);
            this.pictureBox1.TabIndex = 19;
            this.pictureBox1.TabStop = false;
            // 
            // checkStartup
            // 
            this.checkStartup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				 | System.Windows.Forms.AnchorStyles.Right));
            this.checkStartup.BackColor = System.Drawing.Color.Transparent;
            this.checkStartup.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.checkStartup.Checked = true;
            this.checkStartup.ClickSound = "";
            this.checkStartup.ControlID = null;
            this.checkStartup.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
            this.checkStartup.DoubleBuffer = false;
            this.checkStartup.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.checkStartup.GotFocusSound = "";
            this.checkStartup.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkStartup.ImageChecked")));
            this.checkStartup.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkStartup.ImageCheckedDisabled")));
            this.checkStartup.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkStartup.ImageCheckedDown")));
            this.checkStartup.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkStartup.ImageCheckedMouseOver")));
            this.checkStartup.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkStartup.ImageDisabled")));
            this.checkStartup.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkStartup.ImageDown")));
            this.checkStartup.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkStartup.ImageMouseOver")));
            this.checkStartup.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkStartup.ImageNormal")));
            this.checkStartup.Location = new System.Drawing.Point(224, 328);
            this.checkStartup.LostFocusSound = "";
            this.checkStartup.Name = "checkStartup";
            this.checkStartup.Offset = new System.Drawing.Point(24, 0);
            this.checkStartup.Selectable = true;
            this.checkStartup.Size = new System.Drawing.Size(560, 24);
            this.checkStartup.TabIndex = 21;
            this.checkStartup.Text = "Start";
            this.checkStartup.ToolTip = "";
            this.checkStartup.Click += new System.EventHandler(this.checkStartup_Click);
            // 
            // pictureInfo
            // 
            this.pictureInfo.Image = ((System.Drawing.Image)(resources.GetObject("pictureInfo.Image")));
            this.pictureInfo.Location = new System.Drawing.Point(232, 88);
            this.pictureInfo.Name = "pictureInfo";
            this.pictureInfo.Size = new System.Drawing.Size(100, 168);
            this.pictureInfo.TabIndex = 22;
            this.pictureInfo.TabStop = false;
            this.pictureInfo.Visible = false;
            // 
            // checkReadme
            // 
            this.checkReadme.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				 | System.Windows.Forms.AnchorStyles.Right));
            this.checkReadme.BackColor = System.Drawing.Color.Transparent;
            this.checkReadme.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.checkReadme.Checked = true;
            this.checkReadme.ClickSound = "";
            this.checkReadme.ControlID = null;
            this.checkReadme.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
            this.checkReadme.DoubleBuffer = false;
            this.checkReadme.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.checkReadme.GotFocusSound = "";
            this.checkReadme.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkReadme.ImageChecked")));
            this.checkReadme.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkReadme.ImageCheckedDisabled")));
            this.checkReadme.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkReadme.ImageCheckedDown")));
            this.checkReadme.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkReadme.ImageCheckedMouseOver")));
            this.checkReadme.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkReadme.ImageDisabled")));
            this.checkReadme.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkReadme.ImageDown")));
            this.checkReadme.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkReadme.ImageMouseOver")));
            this.checkReadme.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkReadme.ImageNormal")));
            this.checkReadme.Location = new System.Drawing.Point(224, 360);
            this.checkReadme.LostFocusSound = "";
            this.checkReadme.Name = "checkReadme";
            this.checkReadme.Offset = new System.Drawing.Point(24, 0);
            this.checkReadme.Selectable = true;
            this.checkReadme.Size = new System.Drawing.Size(560, 24);
            this.checkReadme.TabIndex = 23;
            this.checkReadme.Text = "Start";
            this.checkReadme.ToolTip = "";
            // 
            // labelGist
            // 
            this.labelGist.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				 | System.Windows.Forms.AnchorStyles.Right));
            this.labelGist.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.labelGist.BackColor = System.Drawing.Color.Transparent;
            this.labelGist.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.labelGist.ControlID = null;
            this.labelGist.DoubleBuffer = true;
            this.labelGist.Font = new System.Drawing.Font("Arial", 9F);
            this.labelGist.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.labelGist.Location = new System.Drawing.Point(224, 424);
            this.labelGist.MaxVisibleLines = 1;
            this.labelGist.Name = "labelGist";
            this.labelGist.Offset = new System.Drawing.Point(0, 0);
            this.labelGist.Selectable = false;
            this.labelGist.Size = new System.Drawing.Size(560, 168);
            this.labelGist.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.labelGist.TabIndex = 24;
            this.labelGist.TabStop = false;
            this.labelGist.Text = "epgData.com activation";
            this.labelGist.TextTransparency = 1;
            this.labelGist.ToolTip = "";
            this.labelGist.VerticalAlign = System.Drawing.StringAlignment.Near;
            // 
            // GistPicture
            // 
            this.GistPicture.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("GistPicture.BackgroundImage")));
            this.GistPicture.Location = new System.Drawing.Point(136, 424);
            this.GistPicture.Name = "GistPicture";
            this.GistPicture.Size = new System.Drawing.Size(80, 80);
            this.GistPicture.TabIndex = 0;
            this.GistPicture.TabStop = false;
            // 
            // WizardEndPanel
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
            this.Controls.Add(this.GistPicture);
            this.Controls.Add(this.labelGist);
            this.Controls.Add(this.checkReadme);
            this.Controls.Add(this.pcleTextChannels);
            this.Controls.Add(this.textWizardComplete);
            this.Controls.Add(this.pictureInfo);
            this.Controls.Add(this.checkStartup);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.panelGeneral);
            this.Font = new System.Drawing.Font("Arial", 9.75F);
            this.Name = "WizardEndPanel";
            this.Size = new System.Drawing.Size(800, 600);
            this.Load += new System.EventHandler(this.WizardEndPanel_Load);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.WizardEndPanel_Layout);
            this.ResumeLayout(false);

        }
        #endregion

        private void WizardEndPanel_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Pins the header to the top-left corner and stretches it to the full client width on each
        /// layout pass, whatever the designer location.
        /// </summary>
        private void WizardEndPanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            this.panelGeneral.Location = new Point(0, 0);
            this.panelGeneral.Size = new Size(ClientSize.Width, this.panelGeneral.Height);

        }

        /// <summary>
        /// Scheduled recording is turned off when the product is TVC4 without a digital player, and
        /// also on a minimal setup; otherwise it is turned on. This value is set on a newly created
        /// ServicesConfig.
        /// </summary>
        private void CheckForPMCSToStartup()
        {
            BraviVia.PMC.Services.Config.ServicesConfig config = new BraviVia.PMC.Services.Config.ServicesConfig();
            string prodName = Global.GetProductName();

            if (prodName.Equals(Global.TVC4) && !Global.HasDigitalPlayer())
                config.ScheduledRecordingEnabled = false;
            else if (IsMinimalVersion())
                config.ScheduledRecordingEnabled = false;
            else
                config.ScheduledRecordingEnabled = true;


        }

        /// <summary>
        /// Runs on MouseDown of the borrowed Next button. Settings are written first: services,
        /// Dolby, remote control and capture format and quality. SetPMCSettings is called after the
        /// SetProperty calls. The readme and the program launch follow, and Application.Exit always
        /// ends the settings application at the end, even if those steps failed.
        /// </summary>
        private void StartPMC_Click(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.CheckForPMCSToStartup();

            /* set Dolby settings */
            Global.ActivateDolby2();

            /* set the remote control application */
            RemoteSetupImpl.Instance.Apply();

            // A digital player gets RAW capture; otherwise the capture format is MPEG.
            if (Global.HasDigitalPlayer())
                Global.SM.SetProperty("Capture.Format", "RAW");
            else
                Global.SM.SetProperty("Capture.Format", "MPEG");

            // The license decides quality: DVD_LONG when MPEG2 is available, otherwise VCD.
            if (BraviVia.PMC.Licensing.License.GetLicense().IsMPEG2Available())
                Global.SM.SetProperty("Capture.Quality", RecordingQuality.DVD_LONG.ToString());
            else
                Global.SM.SetProperty("Capture.Quality", RecordingQuality.VCD.ToString());
            Global.SM.SetPMCSettings();

            if (checkReadme.Checked)
            {
                string readmeFileName = "";
                try
                {
                    readmeFileName = Path.Combine(Application.StartupPath, GetReadme());

                    // Opens the file through the shell, so its default handler is used.
                    System.Diagnostics.Process.Start(readmeFileName);
                }
                catch
                {
                    // If the path could not be built, readmeFileName is still empty and the
                    // message shows an empty name.
                    String message = String.Format(Global.Translated("WizardComplete.ReadmeNotFound"), readmeFileName);
                    BraviVia.PMC.Settings.Base.Controls.MessageBox.Show(message,
                        Global.Translated("Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            if (checkStartup.Checked)
            {
                try
                {
                    string fileName = Path.Combine(Global.GetMainPathKey(), "PMC.EXE");

                    // Starts the main executable through Launcher.exe, passing its full path in -f
                    // and 4000 in -d, as a minimized window; any failure is ignored and the exit
                    // still happens.
                    ProcessStartInfo procStartInfo = new ProcessStartInfo("Launcher.exe");
                    procStartInfo.Arguments = "-f=\"" + fileName + "\" -d=4000";
                    procStartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                    procStartInfo.UseShellExecute = true;
                    System.Diagnostics.Process.Start(procStartInfo);
                }
                catch
                { }
            }
            Application.Exit();
        }

        /// <summary>
        /// Upper-cases the General.Language setting and matches it exactly against the list. For
        /// example, "de" becomes "DE" and gives "Liesmich.rtf". A value such as "de-DE" matches
        /// nothing and falls back to "readme.rtf".
        /// </summary>
        private string GetReadme()
        {
            String language = Global.SM.GetProperty("General.Language").ToUpper();

            if (language.Equals("CS")) return "ReadMe_CS.rtf";
            if (language.Equals("DA")) return "ReadMe_DA.rtf";
            if (language.Equals("DE")) return "Liesmich.rtf";
            if (language.Equals("EL-GR")) return "ReadMe_EL.rtf";
            if (language.Equals("ES")) return "Leame.rtf";
            if (language.Equals("FI")) return "ReadMe_FI.rtf";
            if (language.Equals("FR")) return "Lisezmoi.rtf";
            if (language.Equals("HU")) return "ReadMe_HU.rtf";
            if (language.Equals("IT")) return "Leggimi.rtf";
            if (language.Equals("KO")) return "ReadMe_KO.rtf";
            if (language.Equals("NL")) return "Leesmij.rtf";
            if (language.Equals("NO")) return "ReadMe_NO.rtf";
            if (language.Equals("PL")) return "ReadMe_PL.rtf";
            if (language.Equals("PT-BR")) return "Leiame.rtf";
            if (language.Equals("RO")) return "ReadMe_RO.rtf";
            if (language.Equals("RU")) return "ReadMe_RU.rtf";
            if (language.Equals("SV")) return "Laes mig.rtf";
            if (language.Equals("TR-TR")) return "ReadMe_TR.rtf";
            if (language.Equals("ZH-CHS")) return "ReadMe_ZG-CN.rtf";

            return "readme.rtf";

        }

        /// <summary>
        /// Looks up the control named "Next" under the top-level control; if none exists, nothing
        /// happens. Passing true attaches StartPMC_Click to its MouseDown and labels it with the
        /// Finish text, and passing false undoes both.
        /// </summary>
        protected void GrabFinishButton(bool b)
        {
            if (b) // grab Finish button
            {
                Control ctrl = Global.FindControl(this.TopLevelControl, "Next");
                if (ctrl != null)
                {
                    ctrl.MouseDown += new MouseEventHandler(this.StartPMC_Click);
                    ctrl.Text = Global.Translated("Finish.Text");
                }
            }
            else // free Finish button
            {
                Control ctrl = Global.FindControl(this.TopLevelControl, "Next");

                if (ctrl != null)
                {
                    // Removing a new delegate instance works because delegates with the same
                    // target and method compare equal, so this detaches the handler added earlier.
                    ctrl.MouseDown -= new MouseEventHandler(this.StartPMC_Click);
                    ctrl.Text = Global.Translated("Next.Text");
                }
            }
        }

        private void checkStartup_Click(object sender, System.EventArgs e)
        {


        }


    }
}
