/*
 * Shows the program's build number, version number and product registration key on a settings
 * page. Each time the page is activated it points the registry helper at a product key, reads
 * "Build" and "Version" from the local machine and puts them into translated text templates. It
 * then asks a Pixie object for the serial value and restores the previous registry root. The
 * layout handler keeps the header as wide as the panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Settings.Controls;
using Elreno.Spezi.Controls;

namespace BraviVia.PMC.Settings
{
	/// <summary>
	/// AboutPanel.
	/// </summary>
	public class AboutPanel : SettingsPanel
	{
		#region Private Declarations

		private GalrozaTextControl textUpdateDescription;
		private PageHeaderControl panelGeneral;
		private GalrozaTextControl textUpdateAboutHeaderMessage;
		private GalrozaTextControl textUpdateAboutHeader;
		private GalrozaTextControl textBuildNumber;
		private GalrozaTextControl textVersionNumber;
		private GalrozaTextControl textSerialNumber;
		private System.ComponentModel.IContainer components = null;

		#endregion // Private Declarations

		#region Implementation

		/// <summary>
		/// The default constructor.
		/// </summary>
		public AboutPanel()
		{
			InitializeComponent();
			// Translate the control
			Global.LM.SetControlText(this);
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (AboutPanel));
			this.textUpdateDescription = new GalrozaTextControl();
			this.textBuildNumber = new GalrozaTextControl();
			this.panelGeneral = new PageHeaderControl();
			this.textUpdateAboutHeaderMessage = new GalrozaTextControl();
			this.textUpdateAboutHeader = new GalrozaTextControl();
			this.textVersionNumber = new GalrozaTextControl();
			this.textSerialNumber = new GalrozaTextControl();
			this.SuspendLayout();
			// 
			// textUpdateDescription
			// 
			this.textUpdateDescription.AntiAlias = GalrozaTextAntiAlias.None;
			this.textUpdateDescription.BackColor = System.Drawing.Color.Transparent;
			this.textUpdateDescription.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textUpdateDescription.ControlID = null;
			this.textUpdateDescription.DoubleBuffer = true;
			this.textUpdateDescription.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.textUpdateDescription.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textUpdateDescription.Location = new System.Drawing.Point(64, 24);
			this.textUpdateDescription.MaxVisibleLines = 1;
			this.textUpdateDescription.Name = "textUpdateDescription";
			this.textUpdateDescription.Offset = new System.Drawing.Point(0, 0);
			this.textUpdateDescription.Selectable = false;
			this.textUpdateDescription.Size = new System.Drawing.Size(496, 24);
			this.textUpdateDescription.StretchMode = GalrozaTextStretchModes.ControlToText;
			this.textUpdateDescription.TabIndex = 1;
			this.textUpdateDescription.Text = "Update and Upgrades for PMC";
			this.textUpdateDescription.TextTransparency = 1D;
			this.textUpdateDescription.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textBuildNumber
			// 
			this.textBuildNumber.AntiAlias = GalrozaTextAntiAlias.None;
			this.textBuildNumber.BackColor = System.Drawing.Color.Transparent;
			this.textBuildNumber.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textBuildNumber.ControlID = null;
			this.textBuildNumber.DoubleBuffer = true;
			this.textBuildNumber.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textBuildNumber.Location = new System.Drawing.Point(24, 104);
			this.textBuildNumber.MaxVisibleLines = 1;
			this.textBuildNumber.Name = "textBuildNumber";
			this.textBuildNumber.Offset = new System.Drawing.Point(0, 0);
			this.textBuildNumber.Selectable = false;
			this.textBuildNumber.Size = new System.Drawing.Size(560, 24);
			this.textBuildNumber.StretchMode = GalrozaTextStretchModes.ControlToText;
			this.textBuildNumber.TabIndex = 15;
			this.textBuildNumber.Text = "Build number";
			this.textBuildNumber.TextTransparency = 1D;
			this.textBuildNumber.Transparency = 0D;
			this.textBuildNumber.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// panelGeneral
			// 
			this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(616, 68);
			this.panelGeneral.TabIndex = 7;
			// 
			// textUpdateAboutHeaderMessage
			// 
			this.textUpdateAboutHeaderMessage.AntiAlias = GalrozaTextAntiAlias.None;
			this.textUpdateAboutHeaderMessage.BackColor = System.Drawing.Color.Transparent;
			this.textUpdateAboutHeaderMessage.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textUpdateAboutHeaderMessage.ControlID = null;
			this.textUpdateAboutHeaderMessage.DoubleBuffer = true;
			this.textUpdateAboutHeaderMessage.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.textUpdateAboutHeaderMessage.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textUpdateAboutHeaderMessage.Location = new System.Drawing.Point(72, 32);
			this.textUpdateAboutHeaderMessage.MaxVisibleLines = 1;
			this.textUpdateAboutHeaderMessage.Name = "textUpdateAboutHeaderMessage";
			this.textUpdateAboutHeaderMessage.Offset = new System.Drawing.Point(0, 0);
			this.textUpdateAboutHeaderMessage.Selectable = false;
			this.textUpdateAboutHeaderMessage.Size = new System.Drawing.Size(496, 24);
			this.textUpdateAboutHeaderMessage.StretchMode = GalrozaTextStretchModes.ControlToText;
			this.textUpdateAboutHeaderMessage.TabIndex = 2;
			this.textUpdateAboutHeaderMessage.TabStop = false;
			this.textUpdateAboutHeaderMessage.Text = "Displays information about Elreno MediaCenter";
			this.textUpdateAboutHeaderMessage.TextTransparency = 1D;
			this.textUpdateAboutHeaderMessage.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textUpdateAboutHeader
			// 
			this.textUpdateAboutHeader.AntiAlias = GalrozaTextAntiAlias.None;
			this.textUpdateAboutHeader.BackColor = System.Drawing.Color.Transparent;
			this.textUpdateAboutHeader.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textUpdateAboutHeader.ControlID = null;
			this.textUpdateAboutHeader.DoubleBuffer = true;
			this.textUpdateAboutHeader.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.textUpdateAboutHeader.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textUpdateAboutHeader.Location = new System.Drawing.Point(72, 8);
			this.textUpdateAboutHeader.MaxVisibleLines = 1;
			this.textUpdateAboutHeader.Name = "textUpdateAboutHeader";
			this.textUpdateAboutHeader.Offset = new System.Drawing.Point(0, 0);
			this.textUpdateAboutHeader.Selectable = false;
			this.textUpdateAboutHeader.Size = new System.Drawing.Size(496, 24);
			this.textUpdateAboutHeader.StretchMode = GalrozaTextStretchModes.ControlToText;
			this.textUpdateAboutHeader.TabIndex = 1;
			this.textUpdateAboutHeader.TabStop = false;
			this.textUpdateAboutHeader.Text = "About Elreno MediaCenter";
			this.textUpdateAboutHeader.TextTransparency = 1D;
			this.textUpdateAboutHeader.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textVersionNumber
			// 
			this.textVersionNumber.AntiAlias = GalrozaTextAntiAlias.None;
			this.textVersionNumber.BackColor = System.Drawing.Color.Transparent;
			this.textVersionNumber.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textVersionNumber.ControlID = null;
			this.textVersionNumber.DoubleBuffer = true;
			this.textVersionNumber.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textVersionNumber.Location = new System.Drawing.Point(24, 136);
			this.textVersionNumber.MaxVisibleLines = 1;
			this.textVersionNumber.Name = "textVersionNumber";
			this.textVersionNumber.Offset = new System.Drawing.Point(0, 0);
			this.textVersionNumber.Selectable = false;
			this.textVersionNumber.Size = new System.Drawing.Size(560, 24);
			this.textVersionNumber.StretchMode = GalrozaTextStretchModes.ControlToText;
			this.textVersionNumber.TabIndex = 17;
			this.textVersionNumber.Text = "Version number";
			this.textVersionNumber.TextTransparency = 1D;
			this.textVersionNumber.Transparency = 0D;
			this.textVersionNumber.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textSerialNumber
			// 
			this.textSerialNumber.AntiAlias = GalrozaTextAntiAlias.None;
			this.textSerialNumber.BackColor = System.Drawing.Color.Transparent;
			this.textSerialNumber.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textSerialNumber.ControlID = null;
			this.textSerialNumber.DoubleBuffer = true;
			this.textSerialNumber.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textSerialNumber.Location = new System.Drawing.Point(24, 168);
			this.textSerialNumber.MaxVisibleLines = 1;
			this.textSerialNumber.Name = "textSerialNumber";
			this.textSerialNumber.Offset = new System.Drawing.Point(0, 0);
			this.textSerialNumber.Selectable = false;
			this.textSerialNumber.Size = new System.Drawing.Size(560, 24);
			this.textSerialNumber.StretchMode = GalrozaTextStretchModes.ControlToText;
			this.textSerialNumber.TabIndex = 20;
			this.textSerialNumber.Text = "Product registration key";
			this.textSerialNumber.TextTransparency = 1D;
			this.textSerialNumber.Transparency = 0D;
			this.textSerialNumber.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// AboutPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.textSerialNumber);
			this.Controls.Add(this.textVersionNumber);
			this.Controls.Add(this.panelGeneral);
			this.Controls.Add(this.textBuildNumber);
			this.Font = new System.Drawing.Font("Arial", 9.75F);
			this.Name = "AboutPanel";
			this.Size = new System.Drawing.Size(595, 480);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.AboutPanel_Layout);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Called when the "AboutPanel" SettingsPanel is activated (the user selected its node in the tree)
		/// </summary>
		public override void OnActivated()
		{
			Cursor.Current = Cursors.WaitCursor;

			// The registry root is a shared setting, so it is saved here and put back after the
			// reads, leaving other readers on their own root.
			string regRootKey = RegistryAccess.PcleRootKeyName;
			RegistryAccess.PcleRootKeyName = @"Software\Elreno Systems\MediaCenter";

			string buildNum = RegistryAccess.GetLocalMachineKey("Build");
			textBuildNumber.Text = string.Format(Global.Translated("BuildNumber"), buildNum);

			string versionNum = RegistryAccess.GetLocalMachineKey("Version");
			textVersionNumber.Text = string.Format(Global.Translated("VersionNumber"), versionNum);

			StringBuilder sb = new StringBuilder(255);
			int productId = 22008;
			// Produces the "name=value,name=value" argument text that the Pixie command reads.
			string argString = string.Format("{0}={1},{2}={3}", Pixie.PRM_VALUENAME, Pixie.GV_PROD_SERIAL,
				Pixie.PRM_PRODUCTID, productId);

			// Cleared first so that, if the Pixie call throws, the registration line stays blank
			// instead of showing old text.
			textSerialNumber.Text = "";
			try
			{
				Pixie pix = new Pixie();
				pix.PixieCommand(Pixie.CMD_GETVALUE.ToString(), argString, sb);
				textSerialNumber.Text = string.Format(Global.Translated("SerialNumber"), sb.ToString());
			}
			catch (System.Exception ex)
			{
				// A failure is only written to the console; the page still finishes and translates
				// its header.
				System.Console.WriteLine(ex.Message);
			}

			RegistryAccess.PcleRootKeyName = regRootKey;

			panelGeneral.Translate("AboutPanel.");
		}

		#endregion // Implementation

		#region Event Handlers

		private void AboutPanel_Load(object sender, System.EventArgs e)
		{
		}

        private void AboutPanel_Layout(object sender, LayoutEventArgs e)
        {
            panelGeneral.Location = new Point(0, 0);
            // Only the width follows the panel; the header keeps its own height.
            panelGeneral.Size = new Size(ClientSize.Width, panelGeneral.Height);
        }

		#endregion
	}
}
