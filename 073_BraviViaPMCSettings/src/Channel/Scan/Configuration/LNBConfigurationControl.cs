/*
 * A Windows Forms user control that edits one settings object: an enabled flag, an
 * ignore-scrambled flag, a satellite code chosen from a property's possible values, and an
 * optional import file. The constructor scans the settings' property list for the import property
 * and the satellite property. Restore copies the stored values into the controls, and Apply writes
 * the two flags and the chosen satellite back. The import file is different: the import handlers
 * write it to its property at once. The layout handler positions the child controls and crops a
 * shared background image to fit this control.
 */
using System;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using BraviVia.PMC.Base;


namespace BraviVia.PMC.Settings.Channel.Scan.Configuration
{
	/// <summary>
	/// Summary description for LNBConfigurationControl.
	/// </summary>
	public class LNBConfigurationControl : UserControl
	{
		private Elreno.Spezi.Controls.GalrozaCheckBox pcleCheckBoxEnable;
		private Elreno.Spezi.Controls.GalrozaCheckBox pcleCheckBoxImport;
		private Elreno.Spezi.Controls.GalrozaPanel pclePanel1;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonImport;
		private ComboBox comboBoxSatellite;
		private Elreno.Spezi.Controls.GalrozaCheckBox pcleCheckBoxIgnoreScrambled;
		private TextBox textBoxFilename;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Null when the settings are not a PropertyList or hold no FileImportProperty;
		/// UpdateControls then disables every import control.
		/// </summary>
		private FileImportProperty _fileImport;
		/// <summary>
		/// The last property whose name contains "Satellite" (case-sensitive match); null if there
		/// is none.
		/// </summary>
		private IProperty _satelliteCode;
		private object _lnbSettings = null;
		/// <summary>
		/// Full-size background image; the layout handler copies out only the part under this
		/// control and under its panel.
		/// </summary>
		private Image _image = null;

		public LNBConfigurationControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		/// <summary>
		/// Runs InitializeComponent first, so the child controls exist before UpdateControls
		/// touches them. The flags and the satellite list stay empty until Restore is called.
		/// </summary>
		public LNBConfigurationControl(object lnbSettings, Image bmp): this()
		{
			_lnbSettings = lnbSettings;
			_image = bmp;
			PropertyList pl = lnbSettings as PropertyList;
			if (pl != null)
			{
				foreach (IProperty ip in pl)
				{
					// The type test runs before the name test, so a FileImportProperty whose name
					// contains "Satellite" becomes the import property. If several properties
					// match, the last one wins.
					if (ip as FileImportProperty != null) 
						_fileImport = ip as FileImportProperty;
					else if (ip.Name.IndexOf("Satellite") >= 0) 
						_satelliteCode = ip;
				}
			}
			UpdateControls();
		}
		/// <summary>
		/// Clean up any resources being used.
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


		public void Translate()
		{
			// If reading "Name" fails, the name stays empty and {0} in the enable caption is
			// filled with nothing.
			string name = "";
			try
			{
				name = PropertyHelper.GetValue(_lnbSettings, "Name").ToString();
			}
			catch
			{
			}
			this.pcleCheckBoxEnable.Text = String.Format(Global.Translated("Scan.LNBConfiguration.pcleCheckBoxEnable.Text"), name);
			this.pcleCheckBoxIgnoreScrambled.Text = Global.Translated("IgnoreScrambled");
			this.pcleCheckBoxImport.Text = Global.Translated("Scan.LNBConfiguration.pcleCheckBoxImport.Text");
			this.pcleButtonImport.Text = Global.Translated("Scan.LNBConfiguration.pcleButtonImport.Text");
			this.pcleCheckBoxImport.Text = Global.Translated("Scan.LNBConfiguration.pcleCheckBoxImport.Text");
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LNBConfigurationControl));
			this.pcleCheckBoxEnable = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.pclePanel1 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.pcleCheckBoxImport = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.textBoxFilename = new System.Windows.Forms.TextBox();
			this.comboBoxSatellite = new System.Windows.Forms.ComboBox();
			this.pcleButtonImport = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleCheckBoxIgnoreScrambled = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.pclePanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pcleCheckBoxEnable
			// 
			this.pcleCheckBoxEnable.BackColor = System.Drawing.Color.Transparent;
			this.pcleCheckBoxEnable.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcleCheckBoxEnable.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.pcleCheckBoxEnable.Checked = false;
			this.pcleCheckBoxEnable.ClickSound = "";
			this.pcleCheckBoxEnable.ControlID = "";
			this.pcleCheckBoxEnable.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.pcleCheckBoxEnable.DoubleBuffer = false;
			this.pcleCheckBoxEnable.GotFocusSound = "";
			this.pcleCheckBoxEnable.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxEnable.ImageChecked")));
			this.pcleCheckBoxEnable.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxEnable.ImageCheckedDisabled")));
			this.pcleCheckBoxEnable.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxEnable.ImageCheckedDown")));
			this.pcleCheckBoxEnable.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxEnable.ImageCheckedMouseOver")));
			this.pcleCheckBoxEnable.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxEnable.ImageDisabled")));
			this.pcleCheckBoxEnable.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxEnable.ImageDown")));
			this.pcleCheckBoxEnable.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxEnable.ImageMouseOver")));
			this.pcleCheckBoxEnable.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxEnable.ImageNormal")));
			this.pcleCheckBoxEnable.Location = new System.Drawing.Point(16, 0);
			this.pcleCheckBoxEnable.LostFocusSound = "";
			this.pcleCheckBoxEnable.Name = "pcleCheckBoxEnable";
			this.pcleCheckBoxEnable.Offset = new System.Drawing.Point(25, 5);
			this.pcleCheckBoxEnable.Selectable = true;
			this.pcleCheckBoxEnable.Size = new System.Drawing.Size(152, 25);
			this.pcleCheckBoxEnable.TabIndex = 0;
			this.pcleCheckBoxEnable.Text = "pcleCheckBox1";
			this.pcleCheckBoxEnable.ToolTip = "";
			this.pcleCheckBoxEnable.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.pcleCheckBoxEnable_CheckedChanged);
			// 
			// pclePanel1
			// 
			this.pclePanel1.ControlID = "";
			this.pclePanel1.Controls.Add(this.pcleCheckBoxImport);
			this.pclePanel1.Controls.Add(this.textBoxFilename);
			this.pclePanel1.Controls.Add(this.comboBoxSatellite);
			this.pclePanel1.Controls.Add(this.pcleButtonImport);
			this.pclePanel1.Controls.Add(this.pcleCheckBoxIgnoreScrambled);
			this.pclePanel1.GroupBoxCaption = "";
			this.pclePanel1.HasOutline = true;
			this.pclePanel1.Location = new System.Drawing.Point(0, 10);
			this.pclePanel1.Name = "pclePanel1";
			this.pclePanel1.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.pclePanel1.OutlineWidth = 1F;
			this.pclePanel1.RescaleMode = false;
			this.pclePanel1.Size = new System.Drawing.Size(552, 88);
			this.pclePanel1.TabIndex = 1;
			this.pclePanel1.Transparency = 1;
			// 
			// pcleCheckBoxImport
			// 
			this.pcleCheckBoxImport.BackColor = System.Drawing.Color.Transparent;
			this.pcleCheckBoxImport.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcleCheckBoxImport.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.pcleCheckBoxImport.Checked = false;
			this.pcleCheckBoxImport.ClickSound = "";
			this.pcleCheckBoxImport.ControlID = "";
			this.pcleCheckBoxImport.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.pcleCheckBoxImport.DoubleBuffer = false;
			this.pcleCheckBoxImport.GotFocusSound = "";
			this.pcleCheckBoxImport.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxImport.ImageChecked")));
			this.pcleCheckBoxImport.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxImport.ImageCheckedDisabled")));
			this.pcleCheckBoxImport.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxImport.ImageCheckedDown")));
			this.pcleCheckBoxImport.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxImport.ImageCheckedMouseOver")));
			this.pcleCheckBoxImport.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxImport.ImageDisabled")));
			this.pcleCheckBoxImport.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxImport.ImageDown")));
			this.pcleCheckBoxImport.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxImport.ImageMouseOver")));
			this.pcleCheckBoxImport.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxImport.ImageNormal")));
			this.pcleCheckBoxImport.Location = new System.Drawing.Point(16, 48);
			this.pcleCheckBoxImport.LostFocusSound = "";
			this.pcleCheckBoxImport.Name = "pcleCheckBoxImport";
			this.pcleCheckBoxImport.Offset = new System.Drawing.Point(25, 5);
			this.pcleCheckBoxImport.Selectable = true;
			this.pcleCheckBoxImport.Size = new System.Drawing.Size(256, 25);
			this.pcleCheckBoxImport.TabIndex = 2;
			this.pcleCheckBoxImport.Text = "pcleCheckBox1";
			this.pcleCheckBoxImport.ToolTip = "";
			this.pcleCheckBoxImport.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.pcleCheckBoxImport_CheckedChanged);
			// 
			// textBoxFilename
			// 
			this.textBoxFilename.Location = new System.Drawing.Point(16, 56);
			this.textBoxFilename.Name = "textBoxFilename";
			this.textBoxFilename.ReadOnly = true;
			this.textBoxFilename.Size = new System.Drawing.Size(288, 20);
			this.textBoxFilename.TabIndex = 2;
			this.textBoxFilename.Text = "";
			this.textBoxFilename.Enabled=false;
			// 
			// comboBoxSatellite
			// 
			this.comboBoxSatellite.Location = new System.Drawing.Point(16, 16);
			this.comboBoxSatellite.Name = "comboBoxSatellite";
			this.comboBoxSatellite.Size = new System.Drawing.Size(256, 21);
			this.comboBoxSatellite.TabIndex = 1;
			this.comboBoxSatellite.Text = "comboBox1";
			// 
			// pcleButtonImport
			// 
			this.pcleButtonImport.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonImport.ClickSound = "";
			this.pcleButtonImport.ControlID = "";
			this.pcleButtonImport.DoubleBuffer = false;
			this.pcleButtonImport.GotFocusSound = "";
			this.pcleButtonImport.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonImport.ImageDisabled")));
			this.pcleButtonImport.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonImport.ImageDown")));
			this.pcleButtonImport.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonImport.ImageMouseOver")));
			this.pcleButtonImport.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonImport.ImageNormal")));
			this.pcleButtonImport.ImageStretch = true;
			this.pcleButtonImport.Location = new System.Drawing.Point(408, 16);
			this.pcleButtonImport.LostFocusSound = "";
			this.pcleButtonImport.Name = "pcleButtonImport";
			this.pcleButtonImport.Selectable = true;
			this.pcleButtonImport.Size = new System.Drawing.Size(126, 29);
			this.pcleButtonImport.TabIndex = 0;
			this.pcleButtonImport.Text = "pcleButton1";
			this.pcleButtonImport.ToolTip = "";
			this.pcleButtonImport.Click += new System.EventHandler(this.pcleButtonImport_Click);
			// 
			// pcleCheckBoxIgnoreScrambled
			// 
			this.pcleCheckBoxIgnoreScrambled.BackColor = System.Drawing.Color.Transparent;
			this.pcleCheckBoxIgnoreScrambled.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcleCheckBoxIgnoreScrambled.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.pcleCheckBoxIgnoreScrambled.Checked = false;
			this.pcleCheckBoxIgnoreScrambled.ClickSound = "";
			this.pcleCheckBoxIgnoreScrambled.ControlID = "";
			this.pcleCheckBoxIgnoreScrambled.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.pcleCheckBoxIgnoreScrambled.DoubleBuffer = false;
			this.pcleCheckBoxIgnoreScrambled.GotFocusSound = "";
			this.pcleCheckBoxIgnoreScrambled.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxIgnoreScrambled.ImageChecked")));
			this.pcleCheckBoxIgnoreScrambled.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxIgnoreScrambled.ImageCheckedDisabled")));
			this.pcleCheckBoxIgnoreScrambled.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxIgnoreScrambled.ImageCheckedDown")));
			this.pcleCheckBoxIgnoreScrambled.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxIgnoreScrambled.ImageCheckedMouseOver")));
			this.pcleCheckBoxIgnoreScrambled.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxIgnoreScrambled.ImageDisabled")));
			this.pcleCheckBoxIgnoreScrambled.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxIgnoreScrambled.ImageDown")));
			this.pcleCheckBoxIgnoreScrambled.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxIgnoreScrambled.ImageMouseOver")));
			this.pcleCheckBoxIgnoreScrambled.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxIgnoreScrambled.ImageNormal")));
			this.pcleCheckBoxIgnoreScrambled.Location = new System.Drawing.Point(16, 48);
			this.pcleCheckBoxIgnoreScrambled.LostFocusSound = "";
			this.pcleCheckBoxIgnoreScrambled.Name = "pcleCheckBoxIgnoreScrambled";
			this.pcleCheckBoxIgnoreScrambled.Offset = new System.Drawing.Point(25, 5);
			this.pcleCheckBoxIgnoreScrambled.Selectable = true;
			this.pcleCheckBoxIgnoreScrambled.Size = new System.Drawing.Size(256, 25);
			this.pcleCheckBoxIgnoreScrambled.TabIndex = 2;
			this.pcleCheckBoxIgnoreScrambled.Text = "pcleCheckBox1";
			this.pcleCheckBoxIgnoreScrambled.ToolTip = "";
			// 
			// LNBConfigurationControl
			// 
			this.Controls.Add(this.pcleCheckBoxEnable);
			this.Controls.Add(this.pclePanel1);
			this.Name = "LNBConfigurationControl";
			this.Size = new System.Drawing.Size(552, 104);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.LNBConfigurationControl_Layout);
			this.pclePanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The dialog opens at the current import file. On OK, the file is stored and import is
		/// turned on. On cancel, the property is left unchanged.
		/// </summary>
		private void pcleButtonImport_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
			ofd.Multiselect = false;
			ofd.CheckFileExists = true;
			ofd.RestoreDirectory = true;
			ofd.FileName = _fileImport.FileName;
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				_fileImport.FileName = ofd.FileName;
				_fileImport.Enabled = true;
				UpdateControls();
			}
		}

		private void pcleCheckBoxImport_CheckedChanged(bool newValue)
		{
			_fileImport.Enabled = pcleCheckBoxImport.Checked;
			// Checking the box with no existing file opens the dialog at once. Cancelling it still
			// leaves import enabled.
			if (pcleCheckBoxImport.Checked && (_fileImport.FileName==null || !File.Exists(_fileImport.FileName)))
				pcleButtonImport_Click(null, null);
		}

		private void pcleCheckBoxEnable_CheckedChanged(bool newValue)
		{
			pclePanel1.Enabled = pcleCheckBoxEnable.Checked;
		}

		/// <summary>
		/// Only reflects the import property; the flags and the satellite list are filled by
		/// Restore.
		/// </summary>
		private void UpdateControls()
		{
			// Check properties
			if (_fileImport != null)
			{
				pcleCheckBoxImport.Checked = _fileImport.Enabled;
				// Only the bare file name is shown, so "C:\data\sat.xml" appears as "...\sat.xml".
				if (_fileImport.FileName!=null && _fileImport.FileName!="")
					textBoxFilename.Text = "...\\"+Path.GetFileName(_fileImport.FileName);
				else
					textBoxFilename.Text="";
			}
			else
			{
				pcleCheckBoxImport.Enabled = false;
				pcleCheckBoxImport.Checked = false;
				pcleButtonImport.Enabled = false;
				textBoxFilename.Enabled = false;
				textBoxFilename.Text = "";
			}
		}

		/// <summary>
		/// The combo box shows each item's ToString, so the raw code string is what the user sees
		/// and what Apply writes back.
		/// </summary>
		private class SatelliteListViewItem : ListViewItem
		{
			private string _value;
			public SatelliteListViewItem(string value)
			{
				_value = value;
			}

			public override string ToString()
			{
				return _value;
			}

			public string Value
			{
				get
				{
					return _value;
				}
			}
		}

		/// <summary>
		/// The section is given in source pixels and drawn at 0,0 of a new bitmap of the section's
		/// size. The caller owns the returned bitmap.
		/// </summary>
		public static Bitmap Copy(Bitmap srcBitmap, Rectangle section)
		{
			// Create the new bitmap and associated graphics object
			Bitmap bmp = new Bitmap(section.Width, section.Height);
			Graphics g = Graphics.FromImage(bmp);

			// Draw the specified section of the source bitmap to the new one
			g.DrawImage(srcBitmap, 0, 0, section, GraphicsUnit.Pixel);

			// Clean up
			g.Dispose();

			// Return the bitmap
			return bmp;
		}
		private void LNBConfigurationControl_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			pcleCheckBoxEnable.Location = new System.Drawing.Point(20, 0);
			// Width is estimated at 8 pixels per caption character plus 25 for the check glyph
			// offset; a 20-character caption gives 185.
			pcleCheckBoxEnable.Size = new System.Drawing.Size(pcleCheckBoxEnable.Text.Length*8 + 25, pcleCheckBoxEnable.Height);
			// The panel starts 8 pixels below the check box's top, so the check box overlaps the
			// panel's outline.
			pclePanel1.Location = new System.Drawing.Point(0, pcleCheckBoxEnable.Top + 8);
			comboBoxSatellite.Location = new System.Drawing.Point(10, 20);
			pcleCheckBoxIgnoreScrambled.Location = new System.Drawing.Point(10, comboBoxSatellite.Bottom + 5);
			// Panel height follows the lowest left-column control: its bottom plus 10.
			pclePanel1.Size = new System.Drawing.Size(ClientSize.Width, pcleCheckBoxIgnoreScrambled.Bottom + 10);
			pcleCheckBoxImport.Location = new System.Drawing.Point(pcleCheckBoxIgnoreScrambled.Right + 40, 20);
			pcleCheckBoxImport.Size = new System.Drawing.Size(pclePanel1.Width - 10 - pcleCheckBoxImport.Left, pcleCheckBoxImport.Height);
			pcleButtonImport.Location = new System.Drawing.Point(pclePanel1.Width - 10 - pcleButtonImport.Width, pcleCheckBoxImport.Bottom + 5);
			textBoxFilename.Location = new System.Drawing.Point(pcleCheckBoxImport.Left, pcleButtonImport.Top);
			textBoxFilename.Size = new System.Drawing.Size(pcleButtonImport.Left - 10 - textBoxFilename.Left, textBoxFilename.Height);
			Size = new System.Drawing.Size(ClientSize.Width, pclePanel1.Bottom);
			if (_image != null)
			{
				try 
				{
					Bitmap bmp = new Bitmap(_image);
					// Location is in parent coordinates, so the image is taken to cover the
					// parent. Width is clamped to what remains of the image: an image 600 wide at
					// X=100 with width 552 gives 500.
					Rectangle rect = new Rectangle(Location.X, Location.Y, Math.Min(Size.Width, bmp.Width-Location.X), Math.Min(Size.Height, bmp.Height-Location.Y));
					Bitmap bmp2 = Copy(bmp, rect);
					this.BackgroundImage = bmp2;
					// The panel's rectangle is not clamped. If the copy fails, the catch below
					// leaves the panel's background as it was.
					Rectangle rect2 = new Rectangle(Location.X+pclePanel1.Location.X, Location.Y+pclePanel1.Location.Y, pclePanel1.Size.Width, pclePanel1.Size.Height);
					Bitmap bmp3 = Copy(bmp, rect2);
					pclePanel1.BackgroundImage = bmp3;
				}
				catch {;}
			}
		}

		public void Restore()
		{
			// The casts need "Enabled" and "IgnoreScrambled" to hold boolean values, or Restore
			// throws.
			pcleCheckBoxEnable.Checked = (bool)PropertyHelper.GetValue(_lnbSettings, "Enabled");
			pcleCheckBoxIgnoreScrambled.Checked = (bool)PropertyHelper.GetValue(_lnbSettings, "IgnoreScrambled");
			comboBoxSatellite.Items.Clear();
			string currentCode = _satelliteCode != null ? (string)_satelliteCode.Value : null;
			string[] codes = _satelliteCode != null ? (string[])_satelliteCode.PossibleValues : new string[0];
			foreach (string code in codes)
			{
				SatelliteListViewItem lvi = new SatelliteListViewItem(code);
				comboBoxSatellite.Items.Add(lvi);
				if (code == currentCode)
					comboBoxSatellite.SelectedItem = lvi;
			}
			// Keeps the panel's enabled state in step with the restored check box.
			pclePanel1.Enabled = pcleCheckBoxEnable.Checked;
			UpdateControls();
		}

		public void Apply()
		{
			// The import file is not written here; the import handlers already updated its
			// property directly.
			PropertyHelper.SetValue(_lnbSettings, "Enabled", pcleCheckBoxEnable.Checked);
			PropertyHelper.SetValue(_lnbSettings, "IgnoreScrambled", pcleCheckBoxIgnoreScrambled.Checked);
			// Written only when an item is selected. The list is filled by Restore, and it selects an entry only
			// if its code equals the stored value.
			SatelliteListViewItem selected = comboBoxSatellite.SelectedItem as SatelliteListViewItem;
			if (selected != null)
				_satelliteCode.Value = selected.Value;
		}
	}
}
