/*
 * Settings page where the user picks how often an external updater runs, chooses a folder for
 * downloaded patches, and can start an update check by hand. Each time the page is activated, it
 * fills the frequency combo from a translated comma-separated string and selects the stored index.
 * It then shows the stored patch folder and writes a machine-wide startup entry for the updater.
 * Frequency and folder are strings under one per-user registry key, and their getters store a
 * default when no value exists yet. Helpers that read the shared install folder briefly swap the
 * static root key of RegistryAccess and restore it afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

using Microsoft.Win32;

using Elreno.Spezi.Controls;

using BraviVia.PMC.Settings.Base;
using BraviVia.PMC.PMCSettingsManager;

namespace BraviVia.PMC.Settings
{
	public class WebUpdatePanel : SettingsPanel
	{
		System.ComponentModel.IContainer components = null;
		
		const string rKey = @"Software\Elreno Systems\WebUpdater";
		const string rVal = "Path";

		/// <summary>
		/// Same path as rKey, so the frequency and the patch path sit side by side under one key.
		/// </summary>
		const string rKeyFrequence = @"Software\Elreno Systems\WebUpdater";
		const string rValFrequence = "Frequence";
		
		private GalrozaTextControl textUpdateDescription;
		private GalrozaButton buttonWebUpdate;
		private BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelGeneral;
		private GalrozaTextControl textGeneralLabel;
		private GalrozaTextControl textGeneralDescription;
		private GalrozaTextControl textUpdateHeader;
		private GalrozaTextControl textUpdateHeaderMessage;
		private ComboBox comboWebUpdate;
		private System.Windows.Forms.PictureBox pictureBox1;
		private GalrozaPanel panelWebFilePath;
		private GalrozaButton buttonWebFileBrowse;
		private TextBox textboxWebFilePath;
		private GalrozaPanel pclepanelWebUpdate;

		public WebUpdatePanel()
		{
			InitializeComponent();
			
            //Translate Text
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WebUpdatePanel));
			this.textUpdateDescription = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.buttonWebUpdate = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
			this.textGeneralLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textGeneralDescription = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textUpdateHeader = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textUpdateHeaderMessage = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.comboWebUpdate = new System.Windows.Forms.ComboBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panelWebFilePath = new Elreno.Spezi.Controls.GalrozaPanel();
			this.textboxWebFilePath = new System.Windows.Forms.TextBox();
			this.buttonWebFileBrowse = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pclepanelWebUpdate = new Elreno.Spezi.Controls.GalrozaPanel();
			this.panelWebFilePath.SuspendLayout();
			this.pclepanelWebUpdate.SuspendLayout();
			this.SuspendLayout();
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
			this.textUpdateDescription.Text = "Update and Upgrades for PMC";
			this.textUpdateDescription.TextTransparency = 1;
			this.textUpdateDescription.ToolTip = "";
			this.textUpdateDescription.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// buttonWebUpdate
			// 
			this.buttonWebUpdate.BackColor = System.Drawing.Color.Transparent;
			this.buttonWebUpdate.ClickSound = "";
			this.buttonWebUpdate.ControlID = null;
			this.buttonWebUpdate.DoubleBuffer = false;
			this.buttonWebUpdate.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonWebUpdate.GotFocusSound = "";
			this.buttonWebUpdate.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonWebUpdate.ImageDisabled")));
			this.buttonWebUpdate.ImageDown = ((System.Drawing.Image)(resources.GetObject("buttonWebUpdate.ImageDown")));
			this.buttonWebUpdate.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("buttonWebUpdate.ImageMouseOver")));
			this.buttonWebUpdate.ImageNormal = ((System.Drawing.Image)(resources.GetObject("buttonWebUpdate.ImageNormal")));
			this.buttonWebUpdate.ImageStretch = true;
			this.buttonWebUpdate.Location = new System.Drawing.Point(16, 64);
			this.buttonWebUpdate.LostFocusSound = "";
			this.buttonWebUpdate.Name = "buttonWebUpdate";
			this.buttonWebUpdate.Selectable = true;
			this.buttonWebUpdate.Size = new System.Drawing.Size(152, 32);
			this.buttonWebUpdate.TabIndex = 14;
			this.buttonWebUpdate.Text = "check now";
			this.buttonWebUpdate.ToolTip = "";
			this.buttonWebUpdate.Click += new System.EventHandler(this.buttonWebUpdate_Click);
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
			// textGeneralLabel
			// 
			this.textGeneralLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textGeneralLabel.BackColor = System.Drawing.Color.Transparent;
			this.textGeneralLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textGeneralLabel.ControlID = "";
			this.textGeneralLabel.DoubleBuffer = true;
			this.textGeneralLabel.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.textGeneralLabel.Location = new System.Drawing.Point(0, 0);
			this.textGeneralLabel.MaxVisibleLines = 1;
			this.textGeneralLabel.Name = "textGeneralLabel";
			this.textGeneralLabel.Offset = new System.Drawing.Point(0, 0);
			this.textGeneralLabel.Selectable = false;
			this.textGeneralLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textGeneralLabel.TabIndex = 0;
			this.textGeneralLabel.TextTransparency = 1;
			this.textGeneralLabel.ToolTip = "";
			this.textGeneralLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textGeneralDescription
			// 
			this.textGeneralDescription.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textGeneralDescription.BackColor = System.Drawing.Color.Transparent;
			this.textGeneralDescription.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textGeneralDescription.ControlID = "";
			this.textGeneralDescription.DoubleBuffer = true;
			this.textGeneralDescription.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.textGeneralDescription.Location = new System.Drawing.Point(0, 0);
			this.textGeneralDescription.MaxVisibleLines = 1;
			this.textGeneralDescription.Name = "textGeneralDescription";
			this.textGeneralDescription.Offset = new System.Drawing.Point(0, 0);
			this.textGeneralDescription.Selectable = false;
			this.textGeneralDescription.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textGeneralDescription.TabIndex = 0;
			this.textGeneralDescription.TextTransparency = 1;
			this.textGeneralDescription.ToolTip = "";
			this.textGeneralDescription.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textUpdateHeader
			// 
			this.textUpdateHeader.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textUpdateHeader.BackColor = System.Drawing.Color.Transparent;
			this.textUpdateHeader.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textUpdateHeader.ControlID = null;
			this.textUpdateHeader.DoubleBuffer = true;
			this.textUpdateHeader.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textUpdateHeader.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textUpdateHeader.Location = new System.Drawing.Point(72, 8);
			this.textUpdateHeader.MaxVisibleLines = 1;
			this.textUpdateHeader.Name = "textUpdateHeader";
			this.textUpdateHeader.Offset = new System.Drawing.Point(0, 0);
			this.textUpdateHeader.Selectable = false;
			this.textUpdateHeader.Size = new System.Drawing.Size(496, 24);
			this.textUpdateHeader.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textUpdateHeader.TabIndex = 1;
			this.textUpdateHeader.TabStop = false;
			this.textUpdateHeader.Text = "Update";
			this.textUpdateHeader.TextTransparency = 1;
			this.textUpdateHeader.ToolTip = "";
			this.textUpdateHeader.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textUpdateHeaderMessage
			// 
			this.textUpdateHeaderMessage.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textUpdateHeaderMessage.BackColor = System.Drawing.Color.Transparent;
			this.textUpdateHeaderMessage.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textUpdateHeaderMessage.ControlID = null;
			this.textUpdateHeaderMessage.DoubleBuffer = true;
			this.textUpdateHeaderMessage.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textUpdateHeaderMessage.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textUpdateHeaderMessage.Location = new System.Drawing.Point(72, 32);
			this.textUpdateHeaderMessage.MaxVisibleLines = 1;
			this.textUpdateHeaderMessage.Name = "textUpdateHeaderMessage";
			this.textUpdateHeaderMessage.Offset = new System.Drawing.Point(0, 0);
			this.textUpdateHeaderMessage.Selectable = false;
			this.textUpdateHeaderMessage.Size = new System.Drawing.Size(496, 24);
			this.textUpdateHeaderMessage.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textUpdateHeaderMessage.TabIndex = 2;
			this.textUpdateHeaderMessage.TabStop = false;
			this.textUpdateHeaderMessage.Text = "Check for updates or upgrades for Nimbus MediaCenter";
			this.textUpdateHeaderMessage.TextTransparency = 1;
			this.textUpdateHeaderMessage.ToolTip = "";
			this.textUpdateHeaderMessage.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// comboWebUpdate
			// 
			this.comboWebUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboWebUpdate.Location = new System.Drawing.Point(16, 24);
			this.comboWebUpdate.Name = "comboWebUpdate";
			this.comboWebUpdate.Size = new System.Drawing.Size(176, 24);
			this.comboWebUpdate.TabIndex = 17;
			this.comboWebUpdate.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboWebUpdate.SelectedIndexChanged += new System.EventHandler(this.comboWebUpdate_SelectedIndexChanged);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
			this.pictureBox1.Location = new System.Drawing.Point(16, 88);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(232, 264);
			this.pictureBox1.TabIndex = 18;
			this.pictureBox1.TabStop = false;
			// 
			// panelWebFilePath
			// 
			this.panelWebFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelWebFilePath.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.panelWebFilePath.ControlID = "";
			this.panelWebFilePath.Controls.Add(this.textboxWebFilePath);
			this.panelWebFilePath.Controls.Add(this.buttonWebFileBrowse);
			this.panelWebFilePath.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelWebFilePath.GroupBoxCaption = "Patch destination";
			this.panelWebFilePath.HasOutline = true;
			this.panelWebFilePath.Location = new System.Drawing.Point(248, 224);
			this.panelWebFilePath.Name = "panelWebFilePath";
			this.panelWebFilePath.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelWebFilePath.OutlineWidth = 1F;
			this.panelWebFilePath.RescaleMode = false;
			this.panelWebFilePath.Size = new System.Drawing.Size(376, 120);
			this.panelWebFilePath.TabIndex = 19;
			this.panelWebFilePath.Text = "Patch destination";
			this.panelWebFilePath.Transparency = 1;
			// 
			// textboxWebFilePath
			// 
			this.textboxWebFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textboxWebFilePath.Font = new System.Drawing.Font("Arial", 9.75F);
			this.textboxWebFilePath.Location = new System.Drawing.Point(16, 24);
			this.textboxWebFilePath.Name = "textboxWebFilePath";
			this.textboxWebFilePath.ReadOnly = true;
			this.textboxWebFilePath.Size = new System.Drawing.Size(336, 22);
			this.textboxWebFilePath.TabIndex = 11;
			this.textboxWebFilePath.Text = "textBox2";
			// 
			// buttonWebFileBrowse
			// 
			this.buttonWebFileBrowse.BackColor = System.Drawing.Color.Transparent;
			this.buttonWebFileBrowse.ClickSound = "";
			this.buttonWebFileBrowse.ControlID = "";
			this.buttonWebFileBrowse.DoubleBuffer = false;
			this.buttonWebFileBrowse.GotFocusSound = "";
			this.buttonWebFileBrowse.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonWebFileBrowse.ImageDisabled")));
			this.buttonWebFileBrowse.ImageDown = ((System.Drawing.Image)(resources.GetObject("buttonWebFileBrowse.ImageDown")));
			this.buttonWebFileBrowse.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("buttonWebFileBrowse.ImageMouseOver")));
			this.buttonWebFileBrowse.ImageNormal = ((System.Drawing.Image)(resources.GetObject("buttonWebFileBrowse.ImageNormal")));
			this.buttonWebFileBrowse.ImageStretch = true;
			this.buttonWebFileBrowse.Location = new System.Drawing.Point(16, 64);
			this.buttonWebFileBrowse.LostFocusSound = "";
			this.buttonWebFileBrowse.Name = "buttonWebFileBrowse";
			this.buttonWebFileBrowse.Selectable = true;
			this.buttonWebFileBrowse.Size = new System.Drawing.Size(152, 32);
			this.buttonWebFileBrowse.TabIndex = 6;
			this.buttonWebFileBrowse.Text = "&Browse";
			this.buttonWebFileBrowse.ToolTip = "";
			this.buttonWebFileBrowse.Click += new System.EventHandler(this.buttonWebFileBrowse_Click);
			// 
			// pclepanelWebUpdate
			// 
			this.pclepanelWebUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pclepanelWebUpdate.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.pclepanelWebUpdate.ControlID = "";
			this.pclepanelWebUpdate.Controls.Add(this.comboWebUpdate);
			this.pclepanelWebUpdate.Controls.Add(this.buttonWebUpdate);
			this.pclepanelWebUpdate.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.pclepanelWebUpdate.GroupBoxCaption = "Update Check";
			this.pclepanelWebUpdate.HasOutline = true;
			this.pclepanelWebUpdate.Location = new System.Drawing.Point(248, 88);
			this.pclepanelWebUpdate.Name = "pclepanelWebUpdate";
			this.pclepanelWebUpdate.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.pclepanelWebUpdate.OutlineWidth = 1F;
			this.pclepanelWebUpdate.RescaleMode = false;
			this.pclepanelWebUpdate.Size = new System.Drawing.Size(376, 120);
			this.pclepanelWebUpdate.TabIndex = 20;
			this.pclepanelWebUpdate.Text = "Update Check";
			this.pclepanelWebUpdate.Transparency = 1;
			// 
			// WebUpdatePanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.pclepanelWebUpdate);
			this.Controls.Add(this.panelWebFilePath);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.panelGeneral);
			this.Font = new System.Drawing.Font("Arial", 9.75F);
			this.Name = "WebUpdatePanel";
			this.Size = new System.Drawing.Size(640, 480);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.UpdateForm_Layout);
			this.panelWebFilePath.ResumeLayout(false);
			this.pclepanelWebUpdate.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Keeps the header at the top-left and stretched to the full client width whenever the
		/// panel lays out; its height is left as it is.
		/// </summary>
		private void UpdateForm_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			panelGeneral.Location = new Point(0, 0);
			panelGeneral.Size = new Size(ClientSize.Width, panelGeneral.Height);
		}

		public override void OnActivated()
		{	
			base.OnActivated ();

			Global.SetWindowCaption(this);
			Translate();
			Cursor.Current = Cursors.WaitCursor;
			Global.Initialize(); 

			// The combo must be filled before SetComboWebUpdate sets SelectedIndex, because an
			// index into an empty list is out of range.
			SetComboItems(comboWebUpdate, "Update.Frequency");
			SetComboWebUpdate();
			textboxWebFilePath.Text = PatchPath;

			// The startup entry is rewritten on every activation; a failure to write it is only
			// printed to the console.
			AddWebUpdateToRegistry();
		}

		void SetComboWebUpdate()
		{
			// A stored value that is not a number falls back to the first entry; the default
			// stored value "4" selects the fifth entry.
			int index = 0;
			try{
				index = Convert.ToInt32 ( UpdateFrequency );
				}
			catch{}
			comboWebUpdate.SelectedIndex = index;
		}

		private void Translate()
		{
            panelGeneral.Translate("Update.");			
		}

		private void WebUpdatePanel_Load(object sender, System.EventArgs e)
		{
		}

		private void buttonWebUpdate_Click(object sender, System.EventArgs e)
		{
			// Starts the updater executable in check mode; only when that returns false is the
			// update URL from ResourceManager opened in a browser process instead.
			if (!StartupWebUpdate())
				System.Diagnostics.Process.Start("IExplore.exe", PMC.PMCSettingsManager.ResourceManager.GetUpdateURL());
		}

		private void SetComboItems(ComboBox combo, string resourceID)
		{
			string strRaw = Translation.LanguageManager.GetInstance().GetString(resourceID);
			char [] delimiters = {','};
			combo.Items.Clear();

			// Split keeps empty pieces, so "a,b,,c" gives four items, one of them empty.
			combo.Items.AddRange( strRaw.Split(delimiters)) ;
		}

		private void comboWebUpdate_SelectedIndexChanged(object sender, System.EventArgs args)
		{
			try{
				// Stores the position rather than the text, so a saved value keeps meaning the
				// same choice in any language as long as the item order matches.
				string index = comboWebUpdate.SelectedIndex.ToString();
				UpdateFrequency = index;
				}
			catch{}	
		}

		private void AddWebUpdateToRegistry()
		{
			//add Run entry for WebUpdater
			string sharedfilesPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Elreno Systems\\Shared Files";
			// The Program Files default is replaced by the machine-wide SharedPath value only when
			// that value names an existing directory.
			RegistryKey rKeyPinn = Registry.LocalMachine.OpenSubKey(@"Software\Elreno Systems");
			//get the path to shared files
			if (rKeyPinn != null)
			{
				object val = rKeyPinn.GetValue("SharedPath");
				if(val != null)
				{
					if(System.IO.Directory.Exists(val.ToString()))
						sharedfilesPath = val.ToString();
				}
				rKeyPinn.Close();
			}
	
			try
			{
				//add new Run-entry
				RegistryKey rKey = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run");
				if (rKey != null)
				{
					// Registers the updater under the machine-wide Run key with the -s switch, so
					// it is launched at logon.
					rKey.SetValue("Elreno WebUpdater", "\"" + sharedfilesPath + "\\Programs\\WebUpdater\\WebUpdater.exe\" -s  -f=UpdateVersion.xml" + " -url=http://cdn.updates.example/SupportFiles");
					rKey.Close();
				}
			}
			catch (System.Exception ex)
			{
				Console.WriteLine("Error : " + ex.Message);
			}
		}
		string PatchPath
		{
			get
			{
				// CreateSubKey opens the key or creates it; on first read the default folder is
				// written back. A stored empty string also yields the default but is left in the
				// registry.
				RegistryKey key = Registry.CurrentUser.CreateSubKey(rKey);
				string defaultVal = GetDefaultWebPath();
				if (key != null)
				{
					string val = defaultVal;
					object obj = key.GetValue(rVal);
					if (obj != null)
						val = obj.ToString();
					else
						key.SetValue(rVal, defaultVal);
					key.Close();
					return val.Equals("") ? defaultVal : val;
				}
				return defaultVal;
			}
			set
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey(rKey);

				if (key != null)
				{
					key.SetValue(rVal, value);
					key.Close();
				}
			}
		}
		string UpdateFrequency
		{
			get
			{
				// Same pattern as PatchPath, with "4" as the default written on first read.
				RegistryKey key = Registry.CurrentUser.CreateSubKey(rKeyFrequence);
				string defaultVal = "4";
				if (key != null)
				{
					string val = defaultVal;
					object obj = key.GetValue(rValFrequence);
					if (obj != null)
						val = obj.ToString();
					else
						key.SetValue(rValFrequence, defaultVal);
					key.Close();
					return val.Equals("") ? defaultVal : val;
				}
				return defaultVal;
			}
			set
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey(rKeyFrequence);

				if (key != null)
				{
					key.SetValue(rValFrequence, value);
					key.Close();
				}
			}
		}

		public static bool StartupWebUpdate()
		{
            // The original root key is saved so it can be restored both after the read and in the
            // catch block, since RegistryAccess keeps it in shared static state.
            string keyName = BraviVia.PMC.PMCSettingsManager.RegistryAccess.PcleRootKeyName;
			try
			{
                // get the key
                BraviVia.PMC.PMCSettingsManager.RegistryAccess.PcleRootKeyName = @"Software\Elreno Systems";
                string fieldPath = BraviVia.PMC.PMCSettingsManager.RegistryAccess.GetLocalMachineKey("SharedPath");
                BraviVia.PMC.PMCSettingsManager.RegistryAccess.PcleRootKeyName = keyName;

				fieldPath += @"\Programs\WebUpdater\";
				ProcessStartInfo Info = new ProcessStartInfo(System.IO.Path.Combine(fieldPath, "WebUpdater.exe"));
				Info.WindowStyle = ProcessWindowStyle.Normal;
                //put 4 the URL
				Info.Arguments ="-c -f=UpdateVersion.xml -url=http://cdn.updates.example/SupportFiles";
				Info.WorkingDirectory = fieldPath;
	
				//start Update
				Process proc = Process.Start(Info);
				// True only when Process.Start returns a process; any exception, such as a missing
				// executable, ends in false.
				if (proc != null) return true;
				else return false;
			}
			catch
			{
				BraviVia.PMC.PMCSettingsManager.RegistryAccess.PcleRootKeyName = keyName;
				Console.WriteLine("failed to start WebUpdater.exe");
			}
			return false;
		}

		private string GetDefaultWebPath()
		{
            // get the key
            string keyName = BraviVia.PMC.PMCSettingsManager.RegistryAccess.PcleRootKeyName;
            BraviVia.PMC.PMCSettingsManager.RegistryAccess.PcleRootKeyName = @"Software\Elreno Systems";
            string fieldPath;
            // The finally block restores the shared root key even if the read throws; such an
            // exception then propagates to the PatchPath getter.
            try
            {
                fieldPath = BraviVia.PMC.PMCSettingsManager.RegistryAccess.GetLocalMachineKey("SharedPath");
            }
            finally
            {
                BraviVia.PMC.PMCSettingsManager.RegistryAccess.PcleRootKeyName = keyName;
            }
			
			// The result is SharedPath plus the Downloads subfolder; a null read yields only the
			// relative suffix.
			fieldPath += @"\Programs\WebUpdater\Downloads";
			return fieldPath;
		}
		private void buttonWebFileBrowse_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog dir = new FolderBrowserDialog();
			dir.RootFolder = Environment.SpecialFolder.Desktop;

            string current = PatchPath;
            try
            {
                // Creates the folder first so the dialog can preselect it; any failure here is
                // ignored.
                System.IO.Directory.CreateDirectory(current);
            }
            catch
            {
            }
			if (current.Length > 1)
				dir.SelectedPath = System.IO.Path.GetDirectoryName(current + @"\");
			dir.Description = Global.LM.GetString("DOWNLOAD_FILE_DIALOG_TITLE");
			DialogResult result = dir.ShowDialog(this);
			// Only OK updates both the textbox and the stored registry value.
			if (DialogResult.OK == result)
			{
				textboxWebFilePath.Text = dir.SelectedPath;
				PatchPath = textboxWebFilePath.Text;
			}	
		}
	}
}
