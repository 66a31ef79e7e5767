using System;
using Elreno.Spezi.Controls;
using System.Windows.Forms;
using System.Drawing;

namespace BraviVia.PMC.Settings.Audio
{
	public class AudioIntroPanel : SettingsPanel
	{
		#region Construction and Destruction

		public AudioIntroPanel () : base ()
		{
			InitializeComponent ();
		}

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

		#endregion

		public override void OnActivated ()
		{
			base.OnActivated();

			Translate ();
			galrozaCheckBoxSPDIF.Checked = PMCSettingsManager.PmcSettingsManager.GetInstance().GetPropertyAsBool("Audio.Output.SPDIF", false);

			Global.Expand("Audio");
		}

		private void Translate()
		{
			panelGeneral.Translate("Audio.");

			galrozaPanel1.GroupBoxCaption		= Global.Translated("Audio.OutputSettings.Text");
			galrozaCheckBoxSPDIF.Text			= Global.Translated("Audio.OutputSettings.SPDIF.Text");
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AudioIntroPanel));
			this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
			this.galrozaPanel1 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.galrozaCheckBoxSPDIF = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.galrozaPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelGeneral
			// 
			this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(616, 68);
			this.panelGeneral.TabIndex = 0;
			// 
			// galrozaPanel1
			// 
			this.galrozaPanel1.ControlID = "";
			this.galrozaPanel1.Controls.Add(this.galrozaCheckBoxSPDIF);
			this.galrozaPanel1.GroupBoxCaption = "AudioOutputSettings";
			this.galrozaPanel1.HasOutline = true;
			this.galrozaPanel1.Location = new System.Drawing.Point(16, 88);
			this.galrozaPanel1.Name = "galrozaPanel1";
			this.galrozaPanel1.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.galrozaPanel1.OutlineWidth = 1.0F;
			this.galrozaPanel1.RescaleMode = false;
			this.galrozaPanel1.Size = new System.Drawing.Size(592, 100);
			this.galrozaPanel1.TabIndex = 2;
			this.galrozaPanel1.Text = "AudioOutputSettings";
			this.galrozaPanel1.Transparency = 1;
			// 
			// galrozaCheckBoxSPDIF
			// 
			this.galrozaCheckBoxSPDIF.BackColor = System.Drawing.Color.Transparent;
			this.galrozaCheckBoxSPDIF.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaCheckBoxSPDIF.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaCheckBoxSPDIF.Checked = false;
			this.galrozaCheckBoxSPDIF.ClickSound = "";
			this.galrozaCheckBoxSPDIF.ControlID = "";
			this.galrozaCheckBoxSPDIF.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.galrozaCheckBoxSPDIF.DoubleBuffer = false;
			this.galrozaCheckBoxSPDIF.GotFocusSound = "";
			this.galrozaCheckBoxSPDIF.ImageChecked = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBoxSPDIF.ImageChecked")));
			this.galrozaCheckBoxSPDIF.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBoxSPDIF.ImageCheckedDisabled")));
			this.galrozaCheckBoxSPDIF.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBoxSPDIF.ImageCheckedDown")));
			this.galrozaCheckBoxSPDIF.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBoxSPDIF.ImageCheckedMouseOver")));
			this.galrozaCheckBoxSPDIF.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBoxSPDIF.ImageDisabled")));
			this.galrozaCheckBoxSPDIF.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBoxSPDIF.ImageDown")));
			this.galrozaCheckBoxSPDIF.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBoxSPDIF.ImageMouseOver")));
			this.galrozaCheckBoxSPDIF.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBoxSPDIF.ImageNormal")));
			this.galrozaCheckBoxSPDIF.Location = new System.Drawing.Point(16, 32);
			this.galrozaCheckBoxSPDIF.LostFocusSound = "";
			this.galrozaCheckBoxSPDIF.Name = "galrozaCheckBoxSPDIF";
			this.galrozaCheckBoxSPDIF.Offset = new System.Drawing.Point(25, 3);
			this.galrozaCheckBoxSPDIF.Selectable = true;
			this.galrozaCheckBoxSPDIF.Size = new System.Drawing.Size(488, 30);
			this.galrozaCheckBoxSPDIF.TabIndex = 0;
			this.galrozaCheckBoxSPDIF.Text = "galrozaCheckBoxSPDIF";
			this.galrozaCheckBoxSPDIF.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.galrozaCheckBoxSPDIF_CheckedChanged);
			// 
			// AudioIntroPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.galrozaPanel1);
			this.Controls.Add(this.panelGeneral);
			this.Font = new System.Drawing.Font("Arial", 9.75F);
			this.Name = "AudioIntroPanel";
			this.Size = new System.Drawing.Size(616, 512);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.IntroPanel_Layout);
			this.galrozaPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#region sizing
		private void IntroPanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			panelGeneral.Location = new Point(0, 0);
			panelGeneral.Size = new Size(this.ClientSize.Width, panelGeneral.Height);

			int top = this.panelGeneral.Bottom + 20;

			foreach (Control c in this.Controls)
			{
				if (c != this.panelGeneral)
				{
					c.Location = new Point (10, top);
					c.Size = new Size (this.ClientSize.Width - 20, c.Height);
					top += (c.Height + 5);
				}
			}
		}
		#endregion

		#region Controls
		private BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelGeneral;
		private GalrozaPanel galrozaPanel1;
		private GalrozaCheckBox galrozaCheckBoxSPDIF;

		private System.ComponentModel.IContainer components;
		#endregion

		private void galrozaCheckBoxSPDIF_CheckedChanged(System.Boolean newValue)
		{
			PMCSettingsManager.PmcSettingsManager.GetInstance().SetProperty("Audio.Output.SPDIF", newValue.ToString ());
		}
	}
}
