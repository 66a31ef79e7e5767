/*
 * Displays one PVR channel descriptor as translated labels for frequency, antenna and, for analog
 * video channels, video standard, plus a checkbox that edits the scrambled flag. The public
 * constructor runs the designer setup, stores the descriptor and fills the labels once through
 * UpdateView; nothing here refreshes them afterwards. Each checkbox change is written to the
 * descriptor and committed at once. The Layout handler stacks the controls top to bottom at full
 * width. TranslatedListViewItem pairs an untranslated key with its translated display text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BraviVia.PMC.Settings;

namespace BraviVia.PMC.Plugins.PVR.SettingsUI
{
    public class PvrChannelDescriptorView : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label labelFrequency;
        private System.Windows.Forms.Label labelVideoStandard;
        private System.Windows.Forms.Label labelScrambled;
        private System.Windows.Forms.Label labelAntenna;
        private Elreno.Spezi.Controls.GalrozaCheckBox pcleCheckBox1;
        private PvrChannelDescriptor _channelDescriptor;

        /// <summary>
        /// Chains to the designer constructor first so the controls exist before UpdateView writes
        /// to them; the descriptor must not be null, since UpdateView dereferences it.
        /// </summary>
        public PvrChannelDescriptorView(PvrChannelDescriptor channelDescriptor)
            : this()
        {
            _channelDescriptor = channelDescriptor;

            UpdateView();
        }

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Private, so a view can only be created around a descriptor.
        /// </summary>
        private PvrChannelDescriptorView()
        {
            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();
        }

        /// <summary> 
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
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

        // Code von Windows Form-Designer generiert
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PvrChannelDescriptorView));
            this.labelFrequency = new System.Windows.Forms.Label();
            this.labelVideoStandard = new System.Windows.Forms.Label();
            this.labelScrambled = new System.Windows.Forms.Label();
            this.labelAntenna = new System.Windows.Forms.Label();
            this.pcleCheckBox1 = new Elreno.Spezi.Controls.GalrozaCheckBox();
            this.SuspendLayout();
            // 
            // labelFrequency
            // 
            this.labelFrequency.Location = new System.Drawing.Point(16, 16);
            this.labelFrequency.Name = "labelFrequency";
            this.labelFrequency.TabIndex = 0;
            this.labelFrequency.Text = "label1";
            // 
            // labelVideoStandard
            // 
            this.labelVideoStandard.Location = new System.Drawing.Point(16, 48);
            this.labelVideoStandard.Name = "labelVideoStandard";
            this.labelVideoStandard.TabIndex = 2;
            this.labelVideoStandard.Text = "label3";
            // 
            // labelScrambled
            // 
            this.labelScrambled.Location = new System.Drawing.Point(16, 48);
            this.labelScrambled.Name = "labelScrambled";
            this.labelScrambled.TabIndex = 2;
            this.labelScrambled.Text = "label4";
            // 
            // labelAntenna
            // 
            this.labelAntenna.Location = new System.Drawing.Point(16, 48);
            this.labelAntenna.Name = "labelAntenna";
            this.labelAntenna.TabIndex = 2;
            this.labelAntenna.Text = "label5";
            // 
            // pcleCheckBox1
            // 
            this.pcleCheckBox1.BackColor = System.Drawing.Color.Transparent;
            this.pcleCheckBox1.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.pcleCheckBox1.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
            this.pcleCheckBox1.Checked = false;
            this.pcleCheckBox1.ClickSound = "";
            this.pcleCheckBox1.ControlID = "";
            this.pcleCheckBox1.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
            this.pcleCheckBox1.DoubleBuffer = false;
            this.pcleCheckBox1.GotFocusSound = "";
            this.pcleCheckBox1.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleCheckBox1.ImageChecked")));
            this.pcleCheckBox1.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBox1.ImageCheckedDisabled")));
            this.pcleCheckBox1.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBox1.ImageCheckedDown")));
            this.pcleCheckBox1.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBox1.ImageCheckedMouseOver")));
            this.pcleCheckBox1.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBox1.ImageDisabled")));
            this.pcleCheckBox1.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBox1.ImageDown")));
            this.pcleCheckBox1.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBox1.ImageMouseOver")));
            this.pcleCheckBox1.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleCheckBox1.ImageNormal")));
            this.pcleCheckBox1.Location = new System.Drawing.Point(96, 152);
            this.pcleCheckBox1.LostFocusSound = "";
            this.pcleCheckBox1.Name = "pcleCheckBox1";
            this.pcleCheckBox1.Offset = new System.Drawing.Point(25, 5);
            this.pcleCheckBox1.Selectable = true;
            this.pcleCheckBox1.Size = new System.Drawing.Size(152, 30);
            this.pcleCheckBox1.TabIndex = 3;
            this.pcleCheckBox1.Text = "pcleCheckBox1";
            this.pcleCheckBox1.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.pcleCheckBox1_CheckedChanged);
            // 
            // PvrChannelDescriptorView
            // 
            this.Controls.Add(this.pcleCheckBox1);
            this.Controls.Add(this.labelVideoStandard);
            this.Controls.Add(this.labelFrequency);
            this.Controls.Add(this.labelAntenna);
            this.Name = "PvrChannelDescriptorView";
            this.Size = new System.Drawing.Size(272, 296);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.PvrChannelDescriptorView_Layout);
            this.ResumeLayout(false);

        }

        private void PvrChannelDescriptorView_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            // Designer positions are overridden here; each control starts at the previous one's
            // Bottom, which still counts a hidden video-standard label's height, so hiding it
            // leaves a gap.
            labelFrequency.Location = new Point(0, 0);
            labelFrequency.Size = new Size(Width, labelFrequency.Height);

            labelVideoStandard.Location = new Point(0, labelFrequency.Bottom);
            labelVideoStandard.Size = new Size(Width, labelVideoStandard.Height);

            labelAntenna.Location = new Point(0, labelVideoStandard.Bottom);
            labelAntenna.Size = new Size(Width, labelAntenna.Height);

            pcleCheckBox1.Location = new Point(0, labelAntenna.Bottom);
            pcleCheckBox1.Size = new Size(Width, pcleCheckBox1.Height);
        }

        private void UpdateView()
        {
            labelFrequency.Text = String.Format(Global.Translated("Channel.Editor.PVR.View.labelFrequency.Text"),
                _channelDescriptor.Frequency);

            // The antenna name is itself a translation key built from the index, e.g. index 1
            // gives "Channel.Editor.PVR.View.antennaIndex.1".
            labelAntenna.Text = String.Format(Global.Translated("Channel.Editor.PVR.View.labelAntenna.Text"),
                Global.Translated("Channel.Editor.PVR.View.antennaIndex." + _channelDescriptor.AntennaIndex));

            AnalogTVPvrChannelDescriptor atcd = _channelDescriptor as AnalogTVPvrChannelDescriptor;
            
            // Only analog TV descriptors with video media show a video standard; every other case
            // hides the label.
            if((_channelDescriptor.MediaType == BraviVia.PMC.Base.MediaItems.MediaItemType.Video) && 
                (atcd != null))
            {
                Interop.TaldeVel.tagAnalogVideoStandard videoStandard = atcd.VideoStandard;
                // An unset standard falls back to the country's default; if the result is still
                // None, the label is hidden below.
                if((videoStandard == Interop.TaldeVel.tagAnalogVideoStandard.AnalogVideo_None) &&
                    (atcd.CountryCode != null))
                    videoStandard = atcd.CountryCode.DefaultVideoStandard;

                labelVideoStandard.Text = String.Format(Global.Translated("Channel.Editor.PVR.View.labelVideoStandard.Text"),
                    Global.Translated(videoStandard.ToString()));

                labelVideoStandard.Visible = !(videoStandard == Interop.TaldeVel.tagAnalogVideoStandard.AnalogVideo_None);
            }
            else
                labelVideoStandard.Visible = false;

            pcleCheckBox1.Text = Global.Translated("Channel.Editor.PVR.View.scrambledChannelCheckBox.Text");
            pcleCheckBox1.Checked = _channelDescriptor.Scrambled;
        }

        private void pcleCheckBox1_CheckedChanged(bool newValue)
        {
            // Committed on every toggle, not batched.
            _channelDescriptor.Scrambled = newValue;
            _channelDescriptor.Commit();
        }
    }

    /// <summary>
    /// Keeps the untranslated key in Value for code to use, while Text and ToString give the
    /// translated string for display.
    /// </summary>
    public class TranslatedListViewItem : ListViewItem
    {
        public TranslatedListViewItem(string value)
        {
            _value = value;
            Text = Global.Translated(value);
        }

        public override string ToString()
        {
            return Text;
        }

        public string Value
        {
            get { return _value; }
        }

        private string _value;
    }
}
