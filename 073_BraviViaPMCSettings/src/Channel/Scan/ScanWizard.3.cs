/*
 * A settings page that shows a header, an instruction line and four step texts for the channel
 * scan. Each time the page is activated, it initializes Global, fills the header and texts with
 * translated strings looked up by control name, and then calls Global.Expand with "Scan". The
 * layout handler keeps the header and the step texts stretched to the current client width.
 */
namespace BraviVia.PMC.Settings.Channel.Scan
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Elreno.Spezi.Controls;

	using BraviVia.QUASL;

	using BraviVia.PMC.Global;
	using BraviVia.PMC.Base;
	using BraviVia.PMC.Base.Player;
	using BraviVia.PMC.Base.MediaItems;

	using BraviVia.PMC.Settings.Controls;


	/// <summary>
	/// Settings page with the channel scan instructions.
	/// </summary>
	public class ScanWizard : SettingsPanel
	{
		private GalrozaTextControl textGeneralLabel;
		private GalrozaTextControl textGeneralDescription;
		private GalrozaTextControl galrozaTextInstruction;
		private GalrozaTextControl galrozaTextStep1;
		private GalrozaTextControl galrozaTextStep2;
		private GalrozaTextControl galrozaTextStep3;
		private GalrozaTextControl galrozaTextStep4;
		private PageHeaderControl panelScanWizard;
		private System.ComponentModel.IContainer components;

		public ScanWizard()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
		}

		public override void OnActivated()
		{
			base.OnActivated();

			// Global.Initialize runs before Translate, so the Global.Translated lookups come after
			// it, and Expand runs last.
			PTrace.D2("Activate and Connect");

			Global.Initialize();
			this.Translate();

			Global.Expand("Scan");
		}

		private void Translate()
		{
			// The header takes a key prefix, while each text is looked up under its own control
			// name plus ".Text".
			panelScanWizard.Translate("Scan.");
			this.galrozaTextInstruction.Text = Global.Translated("galrozaTextInstruction.Text");
			this.galrozaTextStep1.Text = Global.Translated("galrozaTextStep1.Text");
			this.galrozaTextStep2.Text = Global.Translated("galrozaTextStep2.Text");
			this.galrozaTextStep3.Text = Global.Translated("galrozaTextStep3.Text");
			this.galrozaTextStep4.Text = Global.Translated("galrozaTextStep4.Text");
		}

		public override void OnDeactivated()
		{
			// The base call comes last here, the reverse of OnActivated, where it comes first.
			PTrace.D2("Deactivate and Disconnect");

			base.OnDeactivated();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Managed components are disposed only on an explicit Dispose, not from a
				// finalizer.
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScanWizard));
			this.panelScanWizard = new BraviVia.PMC.Settings.Controls.PageHeaderControl();
			this.galrozaTextInstruction = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.galrozaTextStep1 = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.galrozaTextStep2 = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.galrozaTextStep3 = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.galrozaTextStep4 = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.SuspendLayout();
			// 
			// panelScanWizard
			// 
			this.panelScanWizard.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.panelScanWizard.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelScanWizard.BackgroundImage")));
			this.panelScanWizard.Location = new System.Drawing.Point(0, 0);
			this.panelScanWizard.Name = "panelScanWizard";
			this.panelScanWizard.Size = new System.Drawing.Size(616, 68);
			this.panelScanWizard.TabIndex = 8;
			// 
			// galrozaTextInstruction
			// 
			this.galrozaTextInstruction.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.galrozaTextInstruction.BackColor = System.Drawing.Color.Transparent;
			this.galrozaTextInstruction.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.galrozaTextInstruction.ControlID = null;
			this.galrozaTextInstruction.DoubleBuffer = true;
			this.galrozaTextInstruction.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaTextInstruction.Location = new System.Drawing.Point(24, 96);
			this.galrozaTextInstruction.MaxVisibleLines = 1;
			this.galrozaTextInstruction.Name = "galrozaTextInstruction";
			this.galrozaTextInstruction.Offset = new System.Drawing.Point(0, 0);
			this.galrozaTextInstruction.Selectable = false;
			this.galrozaTextInstruction.Size = new System.Drawing.Size(568, 32);
			this.galrozaTextInstruction.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.None;
			this.galrozaTextInstruction.TabIndex = 9;
			this.galrozaTextInstruction.Text = "";
			this.galrozaTextInstruction.TextTransparency = 1;
			this.galrozaTextInstruction.ToolTip = "";
			this.galrozaTextInstruction.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// galrozaTextStep1
			// 
			this.galrozaTextStep1.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.galrozaTextStep1.BackColor = System.Drawing.Color.Transparent;
			this.galrozaTextStep1.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.galrozaTextStep1.ControlID = null;
			this.galrozaTextStep1.DoubleBuffer = true;
			this.galrozaTextStep1.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaTextStep1.Location = new System.Drawing.Point(24, 144);
			this.galrozaTextStep1.MaxVisibleLines = 1;
			this.galrozaTextStep1.Name = "galrozaTextStep1";
			this.galrozaTextStep1.Offset = new System.Drawing.Point(0, 0);
			this.galrozaTextStep1.Selectable = false;
			this.galrozaTextStep1.Size = new System.Drawing.Size(576, 40);
			this.galrozaTextStep1.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.None;
			this.galrozaTextStep1.TabIndex = 10;
			this.galrozaTextStep1.Text = "";
			this.galrozaTextStep1.TextTransparency = 1;
			this.galrozaTextStep1.ToolTip = "";
			this.galrozaTextStep1.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.galrozaTextStep1.Click += new System.EventHandler(this.galrozaTextStep1_Click);
			// 
			// galrozaTextStep2
			// 
			this.galrozaTextStep2.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.galrozaTextStep2.BackColor = System.Drawing.Color.Transparent;
			this.galrozaTextStep2.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.galrozaTextStep2.ControlID = null;
			this.galrozaTextStep2.DoubleBuffer = true;
			this.galrozaTextStep2.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaTextStep2.Location = new System.Drawing.Point(24, 192);
			this.galrozaTextStep2.MaxVisibleLines = 1;
			this.galrozaTextStep2.Name = "galrozaTextStep2";
			this.galrozaTextStep2.Offset = new System.Drawing.Point(0, 0);
			this.galrozaTextStep2.Selectable = false;
			this.galrozaTextStep2.Size = new System.Drawing.Size(576, 48);
			this.galrozaTextStep2.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.None;
			this.galrozaTextStep2.TabIndex = 11;
			this.galrozaTextStep2.TextTransparency = 1;
			this.galrozaTextStep2.ToolTip = "";
			this.galrozaTextStep2.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// galrozaTextStep3
			// 
			this.galrozaTextStep3.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.galrozaTextStep3.BackColor = System.Drawing.Color.Transparent;
			this.galrozaTextStep3.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.galrozaTextStep3.ControlID = "";
			this.galrozaTextStep3.DoubleBuffer = true;
			this.galrozaTextStep3.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaTextStep3.Location = new System.Drawing.Point(24, 248);
			this.galrozaTextStep3.MaxVisibleLines = 1;
			this.galrozaTextStep3.Name = "galrozaTextStep3";
			this.galrozaTextStep3.Offset = new System.Drawing.Point(0, 0);
			this.galrozaTextStep3.Selectable = false;
			this.galrozaTextStep3.Size = new System.Drawing.Size(576, 48);
			this.galrozaTextStep3.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.None;
			this.galrozaTextStep3.TabIndex = 0;
			this.galrozaTextStep3.TextTransparency = 1;
			this.galrozaTextStep3.ToolTip = "";
			this.galrozaTextStep3.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// galrozaTextStep4
			// 
			this.galrozaTextStep4.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.galrozaTextStep4.BackColor = System.Drawing.Color.Transparent;
			this.galrozaTextStep4.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.galrozaTextStep4.ControlID = "";
			this.galrozaTextStep4.DoubleBuffer = true;
			this.galrozaTextStep4.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaTextStep4.Location = new System.Drawing.Point(24, 304);
			this.galrozaTextStep4.MaxVisibleLines = 1;
			this.galrozaTextStep4.Name = "galrozaTextStep4";
			this.galrozaTextStep4.Offset = new System.Drawing.Point(0, 0);
			this.galrozaTextStep4.Selectable = false;
			this.galrozaTextStep4.Size = new System.Drawing.Size(576, 48);
			this.galrozaTextStep4.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.None;
			this.galrozaTextStep4.TabIndex = 12;
			this.galrozaTextStep4.Text = "";
			this.galrozaTextStep4.TextTransparency = 1;
			this.galrozaTextStep4.ToolTip = "";
			this.galrozaTextStep4.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// ScanWizard
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.galrozaTextStep4);
			this.Controls.Add(this.galrozaTextStep3);
			this.Controls.Add(this.galrozaTextStep2);
			this.Controls.Add(this.galrozaTextStep1);
			this.Controls.Add(this.galrozaTextInstruction);
			this.Controls.Add(this.panelScanWizard);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "ScanWizard";
			this.Size = new System.Drawing.Size(616, 480);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ScanWizard_Layout);
			this.ResumeLayout(false);
		}
		#endregion

		private void ScanWizard_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			// Each step text's width becomes the client width minus its left edge, so its right
			// edge meets the client edge. For example, a width of 616 and a Left of 24 give 592.
			// The instruction text is not resized and keeps its designer width of 568.
			this.panelScanWizard.Location = new Point(0, 0);
			this.panelScanWizard.Size = new Size(ClientSize.Width, this.panelScanWizard.Height);
			this.galrozaTextStep1.Size = new Size(ClientSize.Width - this.galrozaTextStep1.Left, this.galrozaTextStep1.Height);
			this.galrozaTextStep2.Size = new Size(ClientSize.Width - this.galrozaTextStep2.Left, this.galrozaTextStep2.Height);
			this.galrozaTextStep3.Size = new Size(ClientSize.Width - this.galrozaTextStep3.Left, this.galrozaTextStep3.Height);
			this.galrozaTextStep4.Size = new Size(ClientSize.Width - this.galrozaTextStep4.Left, this.galrozaTextStep4.Height);
		}

		private void galrozaTextStep1_Click(object sender, System.EventArgs e)
		{
		}

	}
}
