/*
 * A gray header strip shows a bold title line over a one-line description, both filled from
 * translation keys and widened or narrowed with the control. The Translate overloads chain down to
 * the two-argument form, which formats both texts from keys prefixed with the given suffix. On
 * each layout both text widths are rescaled from a 600-pixel reference and a repaint is queued.
 * OnPaint then draws any background image in three slices around the text inset and updates the
 * children over it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Elreno.Spezi.Controls;

namespace BraviVia.PMC.Settings.Base.Controls
{
	public class PageHeaderControl : UserControl {
        private GalrozaTextControl textGeneralLabel;
        private GalrozaTextControl textGeneralDescription;
		/// <summary>
		/// Nothing in InitializeComponent creates this container, so it stays null and Dispose only
		/// reaches the base call.
		/// </summary>
		private Container components = null;
		
		public PageHeaderControl() {
            SetStyle(System.Windows.Forms.ControlStyles.Opaque, true);
			InitializeComponent();

		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		public void Translate() {
			// The name minus "panelGeneral" is the key prefix, so "panelGeneralAudio" looks up
			// "AudiotextGeneralDescription.Text".
			Translate(this.Name.Replace("panelGeneral",""));
		}

		/// <summary>
		/// An empty argument makes any {0} in the translated text vanish.
		/// </summary>
		public void Translate(string suffix) {
            Translate(suffix, "");
		}
        public void Translate(string suffix, string argument)
        {
            // Translations are format strings with {0} replaced by the argument, so a stray brace
            // in a translation throws FormatException.
            textGeneralDescription.Text = string.Format(Global.Translated(suffix + "textGeneralDescription.Text"), argument);
            textGeneralLabel.Text = string.Format(Global.Translated(suffix + "textGeneralLabel.Text"), argument);
        }

		/// <summary>
		/// The control's height is taken from the description's bottom edge, 34 plus 18, so 52
		/// pixels.
		/// </summary>
		private void InitializeComponent() {
            this.textGeneralLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textGeneralDescription = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.SuspendLayout();
            // 
            // textGeneralLabel
            // 
            this.textGeneralLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textGeneralLabel.BackColor = System.Drawing.Color.Transparent;
            this.textGeneralLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.textGeneralLabel.ControlID = null;
            this.textGeneralLabel.DoubleBuffer = true;
            this.textGeneralLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textGeneralLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textGeneralLabel.Location = new System.Drawing.Point(70, 10);
            this.textGeneralLabel.MaxVisibleLines = 1;
            this.textGeneralLabel.Name = "textGeneralLabel";
            this.textGeneralLabel.Offset = new System.Drawing.Point(0, 0);
            this.textGeneralLabel.Selectable = false;
            this.textGeneralLabel.Size = new System.Drawing.Size(496, 24);
            this.textGeneralLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textGeneralLabel.TabIndex = 0;
            this.textGeneralLabel.TabStop = false;
            this.textGeneralLabel.Text = "Hardware settings";
            this.textGeneralLabel.TextTransparency = 1;
            this.textGeneralLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // textGeneralDescription
            // 
            this.textGeneralDescription.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textGeneralDescription.BackColor = System.Drawing.Color.Transparent;
            this.textGeneralDescription.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.textGeneralDescription.ControlID = null;
            this.textGeneralDescription.DoubleBuffer = true;
            this.textGeneralDescription.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textGeneralDescription.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textGeneralDescription.Location = new System.Drawing.Point(70, 34);
            this.textGeneralDescription.MaxVisibleLines = 1;
            this.textGeneralDescription.Name = "textGeneralDescription";
            this.textGeneralDescription.Offset = new System.Drawing.Point(0, 0);
            this.textGeneralDescription.Selectable = false;
            this.textGeneralDescription.Size = new System.Drawing.Size(496, 18);
            this.textGeneralDescription.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textGeneralDescription.TabIndex = 1;
            this.textGeneralDescription.TabStop = false;
            this.textGeneralDescription.Text = "Configure hardware settings for a specific device";
            this.textGeneralDescription.TextTransparency = 1;
            this.textGeneralDescription.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // PageHeaderControl
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(202)))), ((int)(((byte)(204)))));
            this.Controls.Add(this.textGeneralLabel);
            this.Controls.Add(this.textGeneralDescription);
            this.Name = "PageHeaderControl";
            this.Size = new System.Drawing.Size(616, this.textGeneralDescription.Bottom);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.PageHeaderControl_Layout);
            this.ResumeLayout(false);

		}

        private void PageHeaderControl_Layout(object sender, LayoutEventArgs e)
        {
            // This is the width both text controls get in InitializeComponent.
            int textWidth = 496;
            // Width 600 is the reference, so a client width of 900 gives 1.5 and text 744 pixels
            // wide.
            decimal scaleFactor = (decimal)this.ClientSize.Width / 600;
            this.textGeneralDescription.Size = new Size((int)(scaleFactor * textWidth), this.textGeneralDescription.Height);
            this.textGeneralLabel.Size = new Size((int)(scaleFactor * textWidth), this.textGeneralDescription.Height);
            // The stretched background depends on the client width, so the whole control is
            // redrawn after a resize.
            Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            //Do not call base.OnPaintBackground if there is a backgroundImage. 
            //This prevents "erasing" of the background before OnPaint is called
            if (null == this.BackgroundImage)
                base.OnPaintBackground(pevent);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // Three slices: the outer columns as wide as the text inset stay unstretched, and only
            // the middle stretches. With an inset of 70, a 600-pixel image and a 900-pixel client,
            // source 70–530 fills 70–830. The image must be at least twice the inset wide.
            if (BackgroundImage != null)
            {
                // The description's left edge, 70 in InitializeComponent, sets the width of both
                // unstretched edge columns.
                int xp = this.textGeneralDescription.Left;
                int width = BackgroundImage.Width;
                int height = BackgroundImage.Height;
                int clientWidth = ClientSize.Width;
                int clientHeight = ClientSize.Height;
                pevent.Graphics.DrawImage(this.BackgroundImage, new Rectangle(0, 0, xp, clientHeight),
                    new Rectangle(0, 0, xp, height), GraphicsUnit.Pixel);
                pevent.Graphics.DrawImage(this.BackgroundImage, new Rectangle(clientWidth - xp, 0, xp, clientHeight),
                    new Rectangle(width - xp, 0, xp, height), GraphicsUnit.Pixel);
                pevent.Graphics.DrawImage(this.BackgroundImage, new Rectangle(xp, 0, clientWidth - 2 * xp, clientHeight),
                    new Rectangle(xp, 0, width - 2 * xp, height), GraphicsUnit.Pixel);
            }
            // Children have transparent backgrounds, so they are repainted at once over the
            // freshly drawn image.
            foreach (Control control in Controls) control.Update();
        }
	}
}
