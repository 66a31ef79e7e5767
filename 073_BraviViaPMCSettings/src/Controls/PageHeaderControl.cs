/*
 * Shows a header strip with a bold title line and a regular description line, whose texts come
 * from translation keys built from a prefix. On each layout both lines are widened in proportion
 * to the client width. When a background image is set, it is drawn in three slices: the left and
 * right edges keep their source width and the middle stretches.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Elreno.Spezi.Controls;

namespace BraviVia.PMC.Settings.Controls
{
	/// <summary>
	/// Summary description for PageHeaderControl.
	/// </summary>
	public class PageHeaderControl : System.Windows.Forms.UserControl
	{
		private Elreno.Spezi.Controls.GalrozaTextControl textGeneralLabel;
		private Elreno.Spezi.Controls.GalrozaTextControl textGeneralDescription;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PageHeaderControl()
		{
			// Double buffering is turned on before the child controls are created and added.
			SetStyle(ControlStyles.DoubleBuffer,true);
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Translation
		/// <summary>
		/// translate header, using the control name as prefix for texts
		/// </summary>
		public void Translate()
		{
			// Example: Name "panelGeneralAudio" gives prefix "Audio", so the keys looked up are
			// "AudiotextGeneralDescription.Text" and "AudiotextGeneralLabel.Text".
			Translate(Name.Replace("panelGeneral", ""));
		}

		/// <summary>
		/// translate header
		/// </summary>
		/// <param name="suffix">name/zu prefix for texts</param>
		public void Translate(string suffix)
		{
			Translate(suffix, "");
		}

		/// <summary>
		/// translate header
		/// </summary>
		/// <param name="suffix">name/zu prefix for texts</param>
		/// <param name="argument">argument for string.Format</param>
		public void Translate(string suffix, string argument)
		{
			// Each translated text is used as a format string, with argument filling {0}; the
			// overloads without an argument pass an empty string.
			textGeneralDescription.Text = string.Format(Global.Translated(suffix+"textGeneralDescription.Text"), argument);
			textGeneralLabel.Text = string.Format(Global.Translated(suffix+"textGeneralLabel.Text"), argument);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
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
			this.textGeneralLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			this.textGeneralLabel.TextTransparency = 1D;
			this.textGeneralLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textGeneralDescription
			// 
			this.textGeneralDescription.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textGeneralDescription.BackColor = System.Drawing.Color.Transparent;
			this.textGeneralDescription.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textGeneralDescription.ControlID = null;
			this.textGeneralDescription.DoubleBuffer = true;
			this.textGeneralDescription.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			this.textGeneralDescription.TextTransparency = 1D;
			this.textGeneralDescription.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// PageHeaderControl
			//
			this.BackColor = System.Drawing.Color.FromArgb(202, 202, 204);
			this.Controls.Add(this.textGeneralLabel);
			this.Controls.Add(this.textGeneralDescription);
			this.Name = "PageHeaderControl";
			this.Size = new System.Drawing.Size(616, this.textGeneralDescription.Bottom);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.PageHeaderControl_Layout);
			this.ResumeLayout(false);

		}
		#endregion

		private void PageHeaderControl_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			// The designed width of 496 belongs to a reference width of 600. For example, a client
			// width of 900 gives a factor of 1.5 and a new width of 744.
			int headerWidth = 496;
			decimal widthScaleFactor = Convert.ToDecimal(this.ClientSize.Width) / 600;
			textGeneralDescription.Size = new Size((int)(widthScaleFactor * headerWidth), textGeneralDescription.Height);
			textGeneralLabel.Size = new Size((int)(widthScaleFactor * headerWidth), textGeneralDescription.Height);
			Invalidate();
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// With an image set, the default background is skipped because OnPaint covers the
			// whole client area with the image.
			if (BackgroundImage==null)
			{
				base.OnPaintBackground (pevent);
			}
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			if (BackgroundImage!=null)
			{
				// The edge width is the description's left offset (70 from the designer). With a
				// 600-wide image and a 900-wide client, source 0–70 goes to 0–70, source 530–600
				// goes to 830–900, and source 70–530 is stretched over 70–830. Every slice is
				// stretched to the full client height.
				int width2intr = textGeneralDescription.Left;
				int widthImage = BackgroundImage.Width;
				int heightImage = BackgroundImage.Height;
				int clientWidth = this.ClientSize.Width;
				int clientHeight = this.ClientSize.Height;
			
				// left part
				pevent.Graphics.DrawImage(BackgroundImage, new Rectangle(0, 0, width2intr, clientHeight), 
					new Rectangle(0, 0, width2intr, heightImage), GraphicsUnit.Pixel);
			
				// right part
				pevent.Graphics.DrawImage(BackgroundImage, new Rectangle(clientWidth-width2intr, 0, width2intr, clientHeight), 
					new Rectangle(widthImage-width2intr, 0, width2intr, heightImage), GraphicsUnit.Pixel);
			
				// middle part
				pevent.Graphics.DrawImage(BackgroundImage, new Rectangle(width2intr, 0, clientWidth-2*width2intr, clientHeight), 
					new Rectangle(width2intr, 0, widthImage-2*width2intr, heightImage), GraphicsUnit.Pixel);
			}
			
			// Each child is updated so it repaints at once over the freshly drawn background.
			foreach (Control sub in Controls)
			{
				sub.Update();
			}
		}
	} // class PageHeaderControl
} // namespace BraviVia.PMC.Settings.Controls
