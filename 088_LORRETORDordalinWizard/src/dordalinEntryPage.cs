/*
 * Final wizard page as a user control: InitializeComponent builds a fixed 544x376 layout with an
 * image panel on the left, a button bar along the bottom, three text areas and two pictures that
 * start hidden. Callers fill in the texts and toggle visibility through the setters and Show/Set
 * methods. The button closes the hosting Form with a Cancel result, but only when that Form is the
 * control's direct parent.
 */
namespace LORRETOR.Dordalin.Wizard
{
	using System;
	using System.Resources;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Elreno.Spezi.Controls;
	using BraviVia.Translation;

	public class dordalinEntryPage : System.Windows.Forms.UserControl
	{
		private Elreno.Spezi.Controls.GalrozaPanel galrozaPanel1;
		private Elreno.Spezi.Controls.GalrozaPanel galrozaPanel2;
		private System.Windows.Forms.GroupBox groupBox1;
		private Elreno.Spezi.Controls.GalrozaButton btnFinish;
		private Elreno.Spezi.Controls.GalrozaTextControl textHeader;
		private Elreno.Spezi.Controls.GalrozaTextControl textExplanation;
		private Elreno.Spezi.Controls.GalrozaTextControl textBottom;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.PictureBox pictureSign;
		private System.Windows.Forms.PictureBox pictureInfo;

		/// <summary>
		/// These setters are write-only and write straight to child controls, so they only work
		/// after the constructor has run InitializeComponent.
		/// </summary>
		public string TextForButton { set { btnFinish.Text = value; } }
		public string TextForBottom { set { textBottom.Text = value; } }
		public string TextForHeader { set { textHeader.Text = value; } }

		public void ShowPictureSign(bool value)
		{
			pictureSign.Visible = value;
		}

		public void ShowPictureInfo(bool value)
		{
			pictureInfo.Visible = value;
		}

		public dordalinEntryPage()
		{
			InitializeComponent();
			// The title is looked up by key in the LanguageManager singleton, so it reflects
			// whatever string table was loaded before this page is created.
			this.Text = LanguageManager.GetInstance().GetString("WIZARD_TITLE");
		}

		public void SetExplanationText(string aString)
		{
			textExplanation.Text = aString;
		}

		/// <summary>
		/// textBottom starts hidden in InitializeComponent, so setting TextForBottom alone does not
		/// make it appear.
		/// </summary>
		public void SetVisibleBottomText(bool theValue)
		{
			this.textBottom.Visible = theValue;
		}
		
		/// <summary>
		/// The components container owns btnFinish, which is constructed with it, so disposing the
		/// container releases that button too.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager res = new System.Resources.ResourceManager(typeof(dordalinEntryPage));
			this.galrozaPanel1 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.btnFinish = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.galrozaPanel2 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.textHeader = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textExplanation = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textBottom = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.pictureSign = new System.Windows.Forms.PictureBox();
			this.pictureInfo = new System.Windows.Forms.PictureBox();
			this.galrozaPanel1.SuspendLayout();
			this.galrozaPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// galrozaPanel1
			// 
			this.galrozaPanel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.galrozaPanel1.ControlID = "";
			this.galrozaPanel1.Controls.Add(this.btnFinish);
			this.galrozaPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.galrozaPanel1.GroupBoxCaption = "";
			this.galrozaPanel1.Location = new System.Drawing.Point(0, 312);
			this.galrozaPanel1.Name = "galrozaPanel1";
			this.galrozaPanel1.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.galrozaPanel1.OutlineWidth = 1F;
			this.galrozaPanel1.RescaleMode = false;
			this.galrozaPanel1.Size = new System.Drawing.Size(544, 64);
			this.galrozaPanel1.TabIndex = 0;
			this.galrozaPanel1.Transparency = 1;
			// 
			// btnFinish
			// 
			this.btnFinish.BackColor = System.Drawing.Color.Transparent;
			this.btnFinish.ControlID = null;
			this.btnFinish.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnFinish.ImageDisabled = ((System.Drawing.Image)(res.GetObject("btnFinish.ImageDisabled")));
			this.btnFinish.ImageDown = ((System.Drawing.Image)(res.GetObject("btnFinish.ImageDown")));
			this.btnFinish.ImageMouseOver = ((System.Drawing.Image)(res.GetObject("btnFinish.ImageMouseOver")));
			this.btnFinish.ImageNormal = ((System.Drawing.Image)(res.GetObject("btnFinish.ImageNormal")));
			this.btnFinish.ImageStretch = true;
			this.btnFinish.Location = new System.Drawing.Point(424, 16);
			this.btnFinish.Name = "btnFinish";
			this.btnFinish.Size = new System.Drawing.Size(88, 29);
			this.btnFinish.TabIndex = 1;
			this.btnFinish.Text = "Finish";
			this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
			// 
			// galrozaPanel2
			// 
			this.galrozaPanel2.BackColor = System.Drawing.Color.White;
			this.galrozaPanel2.ControlID = "";
			this.galrozaPanel2.Controls.Add(this.pictureBox2);
			this.galrozaPanel2.Controls.Add(this.pictureBox1);
			this.galrozaPanel2.Dock = System.Windows.Forms.DockStyle.Left;
			this.galrozaPanel2.GroupBoxCaption = "";
			this.galrozaPanel2.Location = new System.Drawing.Point(0, 0);
			this.galrozaPanel2.Name = "galrozaPanel2";
			this.galrozaPanel2.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.galrozaPanel2.OutlineWidth = 1F;
			this.galrozaPanel2.RescaleMode = false;
			this.galrozaPanel2.Size = new System.Drawing.Size(200, 312);
			this.galrozaPanel2.TabIndex = 1;
			this.galrozaPanel2.Transparency = 1;
			// 
			// pictureBox2
			// 
			this.pictureBox2.BackgroundImage = ((System.Drawing.Image)(res.GetObject("pictureBox2.BackgroundImage")));
			this.pictureBox2.Location = new System.Drawing.Point(8, 248);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(184, 40);
			this.pictureBox2.TabIndex = 1;
			this.pictureBox2.TabStop = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(res.GetObject("pictureBox1.BackgroundImage")));
			this.pictureBox1.Location = new System.Drawing.Point(16, 16);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(64, 50);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(200, 304);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(344, 8);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			// 
			// textHeader
			// 
			this.textHeader.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textHeader.BackColor = System.Drawing.Color.Transparent;
			this.textHeader.ControlID = null;
			this.textHeader.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textHeader.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textHeader.Location = new System.Drawing.Point(216, 16);
			this.textHeader.Name = "textHeader";
			this.textHeader.Size = new System.Drawing.Size(312, 56);
			this.textHeader.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textHeader.TabIndex = 3;
			this.textHeader.Text = "Wizard completed";
			this.textHeader.TextTransparency = 1D;
			this.textHeader.VerticalAlign = System.Drawing.StringAlignment.Near;
			// 
			// textExplanation
			// 
			this.textExplanation.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textExplanation.BackColor = System.Drawing.Color.Transparent;
			this.textExplanation.ControlID = null;
			this.textExplanation.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textExplanation.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textExplanation.Location = new System.Drawing.Point(224, 96);
			this.textExplanation.Name = "textExplanation";
			this.textExplanation.Size = new System.Drawing.Size(304, 80);
			this.textExplanation.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textExplanation.TabIndex = 4;
			this.textExplanation.Text = "Your settings are done";
			this.textExplanation.TextTransparency = 1D;
			this.textExplanation.VerticalAlign = System.Drawing.StringAlignment.Near;
			// 
			// textBottom
			// 
			this.textBottom.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textBottom.BackColor = System.Drawing.Color.Transparent;
			this.textBottom.ControlID = null;
			this.textBottom.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBottom.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textBottom.Location = new System.Drawing.Point(224, 272);
			this.textBottom.Name = "textBottom";
			this.textBottom.Size = new System.Drawing.Size(304, 23);
			this.textBottom.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textBottom.TabIndex = 5;
			this.textBottom.Text = "Please move along";
			this.textBottom.TextTransparency = 1D;
			this.textBottom.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.textBottom.Visible = false;
			// 
			// pictureSign
			// 
			this.pictureSign.Image = ((System.Drawing.Image)(res.GetObject("pictureSign.Image")));
			this.pictureSign.Location = new System.Drawing.Point(312, 192);
			this.pictureSign.Name = "pictureSign";
			this.pictureSign.Size = new System.Drawing.Size(96, 64);
			this.pictureSign.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureSign.TabIndex = 6;
			this.pictureSign.TabStop = false;
			this.pictureSign.Visible = false;
			// 
			// pictureInfo
			// 
			this.pictureInfo.Image = ((System.Drawing.Image)(res.GetObject("pictureInfo.Image")));
			this.pictureInfo.Location = new System.Drawing.Point(312, 200);
			this.pictureInfo.Name = "pictureInfo";
			this.pictureInfo.TabIndex = 7;
			this.pictureInfo.TabStop = false;
			this.pictureInfo.Visible = false;
			// 
			// dordalinEntryPage
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.pictureInfo);
			this.Controls.Add(this.pictureSign);
			this.Controls.Add(this.textBottom);
			this.Controls.Add(this.textExplanation);
			this.Controls.Add(this.textHeader);
			this.Controls.Add(this.galrozaPanel2);
			this.Controls.Add(this.galrozaPanel1);
			this.Controls.Add(this.groupBox1);
			this.Name = "dordalinEntryPage";
			this.Size = new System.Drawing.Size(544, 376);
			this.galrozaPanel1.ResumeLayout(false);
			this.galrozaPanel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void btnFinish_Click(object sender, System.EventArgs e)
		{
			// The cast yields null when the page sits inside another container, and then the click
			// does nothing.
			Form form = this.Parent as Form;
			if (form != null)
			{
				// Setting DialogResult before Close is what a ShowDialog caller receives.
				form.DialogResult = DialogResult.Cancel;
				form.Close();
			}
		}
	}
}
