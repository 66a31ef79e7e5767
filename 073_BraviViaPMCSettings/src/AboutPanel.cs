/*
 * Builds the About settings page: product name, version and build read from the registry,
 * installed hardware taken from channel-finder plugins, and a feature summary with status icons
 * drawn from the licence. The designer code lays out a header, a system group and a summary group.
 * Each time the page is activated, OnActivated opens a log writer, creates fonts and fills the
 * sections; deactivation or disposal flushes and closes that writer. AboutSetupImpl passes the
 * page type to the settings framework under the name "About", and GetSystemProperties can collect
 * WMI properties of one class into a shared table.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Text;
using BraviVia.PMC.Base;
using Elreno.Spezi.Controls;
using System.Management;
using BraviVia.OOF; 
using CPUCounter; 
using Microsoft.Win32;

using BraviVia.PMC.Licensing;
using License = BraviVia.PMC.Licensing.License;
using MessageBox = BraviVia.PMC.Settings.Base.Controls.MessageBox;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Settings;
using BraviVia.PMC.Settings.Sysinfo;
using BraviVia.PMC.Settings.Base.Controls;
using BraviVia.PMC.Base.Player;
using System.Text.RegularExpressions;


namespace BraviVia.PMC.Settings
{
	public class AboutPanel: SettingsPanel
	{
		/// <summary>
		/// Encodes with UTF-16 little-endian, two bytes per character and no byte-order mark, so
		/// "ab" gives four bytes.
		/// </summary>
		public static byte[] ConvertStringToByteArray(string stringToConvert)
		{
			return (new UnicodeEncoding()).GetBytes(stringToConvert);
		}

		private BraviVia.PMC.Settings.Sysinfo.SummaryTextBox sumTextBox;
		private GalrozaTextControl textUpdateDescription;
		private Label pcleTextRAM;
		private PageHeaderControl panelGeneral;		
		private Label pcleTextOS;
		private GalrozaPanel pclePanelSummary;
		private Label labelPMC;
		private GalrozaPanel panelSystem;
		private Label labelSWDesc;
		private Label labelHWDesc;
		private Label labelHW;
		/// <summary>
		/// Log writer opened in OnActivated; it stays null if opening failed, and it is closed and
		/// reset by both OnDeactivated and Dispose.
		/// </summary>
		private TextWriter tw=null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// Regular font used for every line of the licence summary, recreated on each activation.
		/// </summary>
		private System.Drawing.Font fnt = null;
		private System.Drawing.Font fntBig = null;

		public AboutPanel()
		{
			InitializeComponent();

			// Called once by hand with null arguments, which the handler ignores, so the header
			// spans the width before the first Layout event.
			this.AboutPanel_Layout(null,null);

			Global.LM.SetControlText(this);

			// Both group captions are translated format strings filled with the product name after
			// the control texts are set.
			this.pclePanelSummary.GroupBoxCaption = String.Format(Global.Translated("AboutPanel.pclePanelSummary.GroupBoxCaption"),Global.GetProductName());
			this.panelSystem.GroupBoxCaption = String.Format(Global.Translated("AboutPanel.panelSystem.GroupBoxCaption"),Global.GetProductName());
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The writer is closed here as well as in OnDeactivated, so disposal without a prior
			// deactivation still flushes it; nulling it stops a second close.
			if(this.tw != null)
			{
				tw.Flush();
				tw.Close();
				tw = null;
			}


			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutPanel));
			this.sumTextBox = new BraviVia.PMC.Settings.Sysinfo.SummaryTextBox();
			this.textUpdateDescription = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.panelSystem = new Elreno.Spezi.Controls.GalrozaPanel();
			this.labelHW = new System.Windows.Forms.Label();
			this.labelHWDesc = new System.Windows.Forms.Label();
			this.labelSWDesc = new System.Windows.Forms.Label();
			this.labelPMC = new System.Windows.Forms.Label();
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
			// sumTextBox
			// 
			this.sumTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.sumTextBox.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.sumTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.sumTextBox.HiglightColor = BraviVia.PMC.Settings.Sysinfo.RtfColor.White;
			this.sumTextBox.Location = new System.Drawing.Point(8, 16);
			this.sumTextBox.Name = "sumTextBox";
			this.sumTextBox.Size = new System.Drawing.Size(744, 216);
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
			this.textUpdateDescription.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			// panelSystem
			// 
			this.panelSystem.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelSystem.ControlID = "";
			this.panelSystem.Controls.Add(this.labelHW);
			this.panelSystem.Controls.Add(this.labelHWDesc);
			this.panelSystem.Controls.Add(this.labelSWDesc);
			this.panelSystem.Controls.Add(this.labelPMC);
			this.panelSystem.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelSystem.GroupBoxCaption = "";
			this.panelSystem.HasOutline = true;
			this.panelSystem.Location = new System.Drawing.Point(8, 72);
			this.panelSystem.Name = "panelSystem";
			this.panelSystem.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelSystem.OutlineWidth = 1F;
			this.panelSystem.RescaleMode = false;
			this.panelSystem.Size = new System.Drawing.Size(784, 248);
			this.panelSystem.TabIndex = 21;
			this.panelSystem.Transparency = 1;
			this.panelSystem.Paint += new System.Windows.Forms.PaintEventHandler(this.panelSystem_Paint);
			// 
			// labelHW
			// 
			this.labelHW.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.labelHW.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelHW.Location = new System.Drawing.Point(24, 136);
			this.labelHW.Name = "labelHW";
			this.labelHW.Size = new System.Drawing.Size(744, 104);
			this.labelHW.TabIndex = 37;
			// 
			// labelHWDesc
			// 
			this.labelHWDesc.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.labelHWDesc.Location = new System.Drawing.Point(16, 112);
			this.labelHWDesc.Name = "labelHWDesc";
			this.labelHWDesc.Size = new System.Drawing.Size(528, 16);
			this.labelHWDesc.TabIndex = 36;
			// 
			// labelSWDesc
			// 
			this.labelSWDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelSWDesc.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelSWDesc.Location = new System.Drawing.Point(16, 24);
			this.labelSWDesc.Name = "labelSWDesc";
			this.labelSWDesc.Size = new System.Drawing.Size(496, 24);
			this.labelSWDesc.TabIndex = 34;
			this.labelSWDesc.Click += new System.EventHandler(this.labelSWDesc_Click);
			// 
			// labelPMC
			// 
			this.labelPMC.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelPMC.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelPMC.Location = new System.Drawing.Point(24, 48);
			this.labelPMC.Name = "labelPMC";
			this.labelPMC.Size = new System.Drawing.Size(744, 56);
			this.labelPMC.TabIndex = 0;
			this.labelPMC.Click += new System.EventHandler(this.labelPMC_Click);
			// 
			// pcleTextRAM
			// 
			this.pcleTextRAM.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pcleTextRAM.BackColor = System.Drawing.Color.Transparent;
			this.pcleTextRAM.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.pcleTextRAM.Location = new System.Drawing.Point(16, 24);
			this.pcleTextRAM.Name = "pcleTextRAM";
			this.pcleTextRAM.Size = new System.Drawing.Size(760, 40);
			this.pcleTextRAM.TabIndex = 15;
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
			// pcleTextOS
			// 
			this.pcleTextOS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pcleTextOS.BackColor = System.Drawing.Color.Transparent;
			this.pcleTextOS.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			this.pclePanelSummary.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.pclePanelSummary.GroupBoxCaption = "";
			this.pclePanelSummary.HasOutline = true;
			this.pclePanelSummary.Location = new System.Drawing.Point(8, 328);
			this.pclePanelSummary.Name = "pclePanelSummary";
			this.pclePanelSummary.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.pclePanelSummary.OutlineWidth = 1F;
			this.pclePanelSummary.RescaleMode = false;
			this.pclePanelSummary.Size = new System.Drawing.Size(784, 256);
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
			this.panel1.Size = new System.Drawing.Size(760, 232);
			this.panel1.TabIndex = 0;
			// 
			// AboutPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.pclePanelSummary);
			this.Controls.Add(this.panelGeneral);
			this.Controls.Add(this.panelSystem);
			this.Font = new System.Drawing.Font("Arial", 9.75F);
			this.Name = "AboutPanel";
			this.Size = new System.Drawing.Size(800, 600);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.AboutPanel_Layout);
			this.panelSystem.ResumeLayout(false);
			this.pclePanelSummary.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		public override void OnDeactivated()
		{
			base.OnDeactivated ();

			// Flushing and nulling the writer lets the next activation open a fresh one.
			if(this.tw != null)
			{
				tw.Flush();
				tw.Close();
				tw = null;
			}
		}

		public override void OnActivated() 
		{
			base.OnActivated ();
			panelGeneral.Translate("AboutPanel.");
			// Lets the translated header repaint before the slower registry, plugin and licence
			// queries below block the UI thread.
			Application.DoEvents();

			Cursor.Current = Cursors.WaitCursor;

			// Any failure to open the log file is swallowed, leaving tw null, so the page still
			// displays.
			try
			{
				string sAboutLogFileName = "SysInfo.txt";
				if(!File.Exists(sAboutLogFileName))
					File.Delete(sAboutLogFileName);
                tw = new StreamWriter(sAboutLogFileName);				
			}
			catch {}


			fnt = new Font("Arial",9.75f, System.Drawing.FontStyle.Regular,GraphicsUnit.Point, ((System.Byte)(0)));			
			fntBig = new Font("Arial",9.75f, System.Drawing.FontStyle.Bold,GraphicsUnit.Point, ((System.Byte)(0)));	
			// Sections are filled in this order; the fonts must be set first because
			// DisplaySummary passes fnt to every inserted text run.
			this.DisplayMemorySection();
			this.DisplayHWSection();
			this.DisplaySummary();
		}

		private string GetPMCInfo()
		{
			string infoString = "";
			string rootKey = RegistryAccess.PcleRootKeyName;
			try
			{
				//temporarily change root key name so GetLocalMachinKey gives us PMC registry entries
				RegistryAccess.PcleRootKeyName = @"Software\Example Vendor\MediaCenter";
				string buildString = RegistryAccess.GetLocalMachineKey("Build");
				string versionString = RegistryAccess.GetLocalMachineKey("Version");
				// Restored straight after the two reads, before any translation call that could
				// throw.
				RegistryAccess.PcleRootKeyName = rootKey;

				labelSWDesc.Text = Global.Translated("SW.Desc");

				// append software title, version number and build number
				infoString = String.Format(Global.Translated("About.Info"), 
					                       Global.GetProductName()+"\n", 
					                       versionString+"\n", 
					                       buildString+"\n");

			}
			catch(Exception ex)
			{
				RegistryAccess.PcleRootKeyName = rootKey;
				MessageBox.Show(ex.Message);
			}
			return infoString;
		}

		private string GetInstalledHardware()
		{
			// Only plugins implementing IChannelFinder are considered; a null or empty list yields
			// an empty string.
			ArrayList channelFinders = PluginManager.Instance.FindComponents(typeof(PMC.Base.MediaItems.IChannelFinder));
			// i.a. prevent recurring hardware names
			string hw = "";
			if((channelFinders != null) && (channelFinders.Count>0))
			{
				foreach(PMC.Base.MediaItems.IChannelFinder cf in channelFinders)
				{
					// Case-insensitive filter: a plugin named "PCTV Tuner" matches, one named
					// "Tuner" does not.
					if(cf.Name.ToLower().IndexOf("pctv")>=0)
					{
						string deviceName = Global.TranslateDeviceName(cf.Name,true);
						// Empty translations are dropped, and a name already present in the text
						// is not added again, so two finders that translate to the same device
						// name produce one line.
						if((!deviceName.Equals("")) && (hw.IndexOf(deviceName)==-1))
							hw += deviceName+"\n";
					}
				}
			}

			return hw;
		}

		private void DisplayHWSection()
		{
			labelHWDesc.Text = Global.Translated("HW.Desc");
			labelHW.Text = this.GetInstalledHardware();
		}


		/// <summary>
		/// Icon cache shared by calls to PrepBitmaps; slot 0 is the enabled icon and slot 2 the
		/// disabled one.
		/// </summary>
		private Bitmap[] _bmp;

		private Bitmap[] PrepBitmaps()
		{
			// A cached array is reused only if its first image loaded; otherwise loading is tried
			// again on the next call.
			if ( _bmp != null && _bmp[0] != null)
				return _bmp;

			_bmp = new Bitmap[3];
			 
			string strImageDir = Application.StartupPath; 
			// Images are loaded in order, so a failure leaves the remaining slots null; callers
			// check slots 0 and 2 before inserting any icon.
			try
			{
				_bmp[0] = new Bitmap(Path.Combine(strImageDir, "ok.png"));
				_bmp[1] = new Bitmap(Path.Combine(strImageDir, "warning.png"));
				_bmp[2] = new Bitmap(Path.Combine(strImageDir, "error.png"));
			}
			// In case images cant be loaded directly display text without images.
			catch (Exception exc)
			{
				Console.WriteLine(exc.Message); 
			}
			return _bmp;
		}

		private void DisplaySummary()
		{
			
			bool Mpeg2Available = License.GetLicense().IsMPEG2Available();
			bool Mpeg4Available = License.GetLicense().IsMPEG4Available();
			bool DivxAvailable  = License.GetLicense().IsDivXAvailable();
			// The portable-device feature counts as available only when both the mobility licence
			// and MPEG-4 are present.
			bool PSPAvailable   = (License.GetLicense().IsMobililtyAvailable() && Mpeg4Available);
			bool DolbyAvailable = License.GetLicense().IsDolby51Available(); 
			bool dvdcaptureavailable = License.GetLicense().IsD2DAvailable(); 
		    bool dolby2available = License.GetLicense().IsDolby2DecoderAvailable(); 
			// When the Dolby 2 decoder is not licensed, activation is attempted once and the
			// licence is queried again, so the row reflects the outcome.
			if(!dolby2available)
			{
				Global.ActivateDolby2();	
				dolby2available = License.GetLicense().IsDolby2DecoderAvailable(); 
			}
			_bmp = PrepBitmaps();
			// Clears earlier content so repeated activations do not append a second summary.
			sumTextBox.Rtf = "";

			// Every feature row follows this pattern: an icon only if both the enabled and
			// disabled images loaded, the feature name, then either an enabled line or a disabled
			// note followed by a blue purchase hint.
			if (_bmp[2] != null && _bmp[0] != null)
			{ 
				sumTextBox.InsertImage(Mpeg2Available ? (Image)_bmp[0] : (Image)_bmp[2]);  
				sumTextBox.InsertTextAsRtf(" ", fnt,RtfColor.Black,RtfColor.SetupGrey);
			}
			sumTextBox.InsertTextAsRtf(Global.Translated("MPEG2Feature") + " ", fnt,RtfColor.Black,RtfColor.SetupGrey);

			if (Mpeg2Available)
			{
				sumTextBox.InsertTextAsRtf(Global.Translated("FeatureEnabled") + "\n", fnt,RtfColor.Black,RtfColor.SetupGrey);
			}
			else
			{ 
				sumTextBox.InsertTextAsRtf(Global.Translated("FeatureDisabled") + " ",fnt, RtfColor.Black,RtfColor.SetupGrey); 
				sumTextBox.InsertTextAsRtf(Global.Translated("BuyFeature") + "\n",fnt, RtfColor.Blue,RtfColor.SetupGrey); 
			}

			if (_bmp[2] != null && _bmp[0] != null)
			{ 
				sumTextBox.InsertImage(Mpeg4Available ? (Image)_bmp[0] : (Image)_bmp[2]);  
				sumTextBox.InsertTextAsRtf(" ", fnt,RtfColor.Black,RtfColor.SetupGrey);
			}
			sumTextBox.InsertTextAsRtf(Global.Translated("MPEG4Feature") + " ",fnt,RtfColor.Black,RtfColor.SetupGrey);

			if (Mpeg4Available)
				sumTextBox.InsertTextAsRtf(Global.Translated("FeatureEnabled") + "\n",fnt,RtfColor.Black,RtfColor.SetupGrey);
			else
			{ 
				sumTextBox.InsertTextAsRtf(Global.Translated("FeatureDisabled") + " ",fnt, RtfColor.Black,RtfColor.SetupGrey); 
				sumTextBox.InsertTextAsRtf(Global.Translated("BuyFeature") + "\n",fnt, RtfColor.Blue,RtfColor.SetupGrey); 
			}

			if (_bmp[2] != null && _bmp[0] != null)
			{ 
				sumTextBox.InsertImage(DivxAvailable ? (Image)_bmp[0] : (Image)_bmp[2]);  
				sumTextBox.InsertTextAsRtf(" ", fnt,RtfColor.Black,RtfColor.SetupGrey);
			}
			sumTextBox.InsertTextAsRtf(Global.Translated("DivXFeature") + " ", fnt,RtfColor.Black,RtfColor.SetupGrey);

			if (DivxAvailable)
				sumTextBox.InsertTextAsRtf(Global.Translated("FeatureEnabled") + "\n", fnt,RtfColor.Black,RtfColor.SetupGrey);

			else
			{
				sumTextBox.InsertTextAsRtf(Global.Translated("FeatureDisabled") + " ", fnt, RtfColor.Black,RtfColor.SetupGrey); 
				sumTextBox.InsertTextAsRtf(Global.Translated("BuyFeature") + "\n", fnt, RtfColor.Blue,RtfColor.SetupGrey); 
			}

			if (_bmp[2] != null && _bmp[0] != null)
			{ 
				sumTextBox.InsertImage(PSPAvailable ? (Image)_bmp[0] : (Image)_bmp[2]);  
				sumTextBox.InsertTextAsRtf(" ",fnt, RtfColor.Black,RtfColor.SetupGrey);
			}

			sumTextBox.InsertTextAsRtf(Global.Translated("PSPFeature") + " ",fnt, RtfColor.Black,RtfColor.SetupGrey);
			
			if (PSPAvailable)
				sumTextBox.InsertTextAsRtf(Global.Translated("FeatureEnabled") + "\n",fnt, RtfColor.Black,RtfColor.SetupGrey);

			else
			{ 
				sumTextBox.InsertTextAsRtf(Global.Translated("FeatureDisabled") + " ",fnt, RtfColor.Black,RtfColor.SetupGrey); 
				sumTextBox.InsertTextAsRtf(Global.Translated("BuyFeature") + "\n",fnt, RtfColor.Blue,RtfColor.SetupGrey); 
			}

			if (_bmp[2] != null && _bmp[0] != null)
			{ 
				sumTextBox.InsertImage(dolby2available ? (Image)_bmp[0] : (Image)_bmp[2]);  
				sumTextBox.InsertTextAsRtf(" ",fnt, RtfColor.Black,RtfColor.SetupGrey);
			}

			sumTextBox.InsertTextAsRtf(Global.Translated("Dolby2Feature") + " ",fnt, RtfColor.Black,RtfColor.SetupGrey);
			
			if (dolby2available)
				sumTextBox.InsertTextAsRtf(Global.Translated("FeatureEnabled") + "\n",fnt, RtfColor.Black,RtfColor.SetupGrey);

			else
			{
				// The Dolby 2 row chooses its hint from the activation type: 2 shows the
				// registration text, 3 the purchase text.
				int nDolby2ActType  = Global.GetActivationType("PS2D");                            
				sumTextBox.InsertTextAsRtf(Global.Translated("FeatureDisabled") + " ",fnt, RtfColor.Black,RtfColor.SetupGrey); 
				if (nDolby2ActType == 2)
					sumTextBox.InsertTextAsRtf(Global.Translated("RegFeature") + "\n",fnt, RtfColor.Blue,RtfColor.SetupGrey);
				if (nDolby2ActType == 3)
					sumTextBox.InsertTextAsRtf(Global.Translated("BuyFeature") + "\n",fnt, RtfColor.Blue,RtfColor.SetupGrey); 
			}


			if (_bmp[2] != null && _bmp[0] != null)
			{ 
				sumTextBox.InsertImage(dvdcaptureavailable ? (Image)_bmp[0] : (Image)_bmp[2]);  
				sumTextBox.InsertTextAsRtf(" ",fnt, RtfColor.Black,RtfColor.SetupGrey);
			}

			sumTextBox.InsertTextAsRtf(Global.Translated("panelDVDCaptureFormat.Text") + " ",fnt, RtfColor.Black,RtfColor.SetupGrey);
			
			if (dvdcaptureavailable)
				sumTextBox.InsertTextAsRtf(Global.Translated("FeatureEnabled") + "\n",fnt, RtfColor.Black,RtfColor.SetupGrey);

			else
			{ 
				sumTextBox.InsertTextAsRtf(Global.Translated("FeatureDisabled") + " ",fnt, RtfColor.Black,RtfColor.SetupGrey); 
				sumTextBox.InsertTextAsRtf(Global.Translated("BuyFeature") + "\n",fnt, RtfColor.Blue,RtfColor.SetupGrey); 
			}
			

		}

		private void DisplayMemorySection()
		{
			this.labelPMC.Text = GetPMCInfo();
		}

		//Obtain the properties of interest and place them 
		//into a Hashtable.
		static Hashtable propValues = new Hashtable();
		/// <summary>
		/// The class name must consist only of letters, digits and underscores before it is
		/// concatenated into the WQL query; "Win32_OperatingSystem" passes, while null or "Win32
		/// OS" returns without querying.
		/// </summary>
		public void GetSystemProperties(string queryObject)
		{
			ManagementObjectSearcher searcher;
			int count=0;
			if (queryObject == null || !Regex.IsMatch(queryObject, @"^[A-Za-z0-9_]+$"))
				return;
			try
			{
				//build query
				searcher = new ManagementObjectSearcher(
					"SELECT * FROM " + queryObject );         

				//execute query
				foreach (ManagementObject queryObj in searcher.Get())
				{
					count++;
					PropertyDataCollection props = queryObj.Properties;

					// Results accumulate in the static table shared by all instances and calls; a
					// null value or a name already in the table throws inside Hashtable.Add and is
					// skipped, so the first value stored for a name is kept.
					foreach (PropertyData prop in props)
					{
						try
						{
							string propvalue = prop.Value.ToString();
							propValues.Add(prop.Name,  propvalue);
						}
						catch{} //ignore invalid value, proceed with next
					}
				}
			}
			catch (Exception e)
			{
				// Errors from building or running the query are shown to the user in a message box
				// instead of being thrown.
				MessageBox.Show(e.ToString());
			}
        
		}
		

		private void AboutPanel_Load(object sender, EventArgs e)
		{
		}

		private void AboutPanel_Layout(object sender, LayoutEventArgs e)
		{
			// Keeps the header at the top left and stretches it to the client width while keeping
			// its own height.
			this.panelGeneral.Location = new Point(0, 0);
			this.panelGeneral.Size = new Size(this.ClientSize.Width, this.panelGeneral.Height);
		}

		private void panelSystem_Paint(object sender, PaintEventArgs e)
		{
		}

		private void labelPMC_Click(object sender, EventArgs e)
		{
		}

		private void labelSWDesc_Click(object sender, EventArgs e)
		{
		}
	}


	public class AboutSetupImpl: SettingsImpl
	{
		/// <summary>
		/// Registers this page with the base settings implementation under the name "About",
		/// passing AboutPanel as the panel type to create.
		/// </summary>
		public AboutSetupImpl():base("About", typeof(AboutPanel))
		{
			
		}
	}
}
