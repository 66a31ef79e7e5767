/*
 * Adds a source text line to the channel player display. The constructor registers the line as
 * both a plain and a hidden control in the channel info group. UpdateRadioSource sets its text and
 * shows it.
 */
using System.Drawing;

using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Forms
{
    public class RadioOsdContainer : ChannelPlayerOsdContainer
    {
        private GalrozaTextControl sourceTextControl;
        private System.ComponentModel.Container components = null;

        public RadioOsdContainer()
        {
            InitializeComponent();
            InitializeControls();

            this.AddControl(this.sourceTextControl);
            this.AddHiddenControl(this.sourceTextControl);
            // The group is assigned after registration, so the source line is grouped with the
            // other channel info controls.
            this.sourceTextControl.OsdGroup = CHANNEL_INFO_GROUP;
        }

        public void UpdateRadioSource(string aSource)
        {
            sourceTextControl.Text = aSource;
            ShowControl(sourceTextControl);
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

        /// <summary>
        /// Builds the bold single-line source control, moves it to child index 0 at the front of
        /// the z-order, and sizes the container to 400 by 184.
        /// </summary>
        private void InitializeComponent()
        {
            this.sourceTextControl = new GalrozaTextControl();
            this.SuspendLayout();
            // sourceTextControl
            this.sourceTextControl.AntiAlias = GalrozaTextAntiAlias.Video;
            this.sourceTextControl.BackColor = System.Drawing.Color.Transparent;
            this.sourceTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.sourceTextControl.ControlID = "214";
            this.sourceTextControl.HorizontalAlign = StringAlignment.Center;
            this.sourceTextControl.Location = new System.Drawing.Point(434, 17);
            this.sourceTextControl.MaxVisibleLines = 1;
            this.sourceTextControl.Name = "sourceTextControl";
            this.sourceTextControl.Offset = new System.Drawing.Point(0, 0);
            this.sourceTextControl.StretchMode = GalrozaTextStretchModes.FitHeightToRect;
            this.sourceTextControl.TabIndex = 8;
            this.sourceTextControl.TextTransparency = 1D;
            this.sourceTextControl.Trimming = StringTrimming.EllipsisCharacter;
            this.sourceTextControl.VerticalAlign = StringAlignment.Center;
            this.sourceTextControl.Font = new Font("Verdana", 12F, FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // RadioChannelPlayerOsdContainer
            this.Controls.Add(this.sourceTextControl);
            this.Controls.SetChildIndex(this.sourceTextControl, 0);
            this.Name = "RadioChannelPlayerOsdContainer";
            this.Size = new System.Drawing.Size(400, 184);
            this.ResumeLayout(false);
        }
    }
}
