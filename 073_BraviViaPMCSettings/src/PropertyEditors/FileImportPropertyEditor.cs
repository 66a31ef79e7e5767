/*
 * Edits a FileImportProperty: a checkbox mirrors its Enabled flag, and a read-only text box shows
 * its FileName, which only the browse dialog changes. The constructor that takes a property
 * subscribes to the property's ValueChanged event and then calls UpdateFromProperty, so changes
 * made elsewhere flow back into the controls. The Layout handler replaces the designer positions
 * at run time.
 */
using System;
using System.Windows.Forms;
using Elreno.Spezi.Controls;
using BraviVia.PMC.Base;
using Elreno.Spezi;
using System.IO;

namespace BraviVia.PMC.Settings.PropertyEditors
{
	public class FileImportPropertyEditor : System.Windows.Forms.UserControl, ICompareablePropertyEditor
	{
		private Elreno.Spezi.Controls.GalrozaPanel pclePanel1;
		private System.Windows.Forms.TextBox textBoxFilename;
		private Elreno.Spezi.Controls.GalrozaButton pcleBrowseButton;
		private System.ComponentModel.IContainer components;
		private Elreno.Spezi.Controls.GalrozaCheckBox pcleCheckBoxEnable;

		private FileImportProperty _property;


		public FileImportPropertyEditor()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = System.Drawing.Color.Transparent;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		public FileImportPropertyEditor(IProperty property) : this()
		{
			this.Name = property.Name;
			// The property must be a FileImportProperty, because the as-cast gives null for any
			// other type.
			this._property = property as FileImportProperty;
			this._property.ValueChanged += new EventHandler(property_ValueChanged);
			// Translation keys are the property name, a dot and the control key, for example
			// "Import.pcleBrowseButton.Text".
			Translate(property.Name + ".");
			UpdateFromProperty();
		}

		private void Translate(string basename)
		{
			this.pcleCheckBoxEnable.Text = Global.Translated(basename+"pcleCheckBoxEnable.Text");
			this.pcleBrowseButton.Text = Global.Translated(basename+"pcleBrowseButton.Text");
			// Clears the designer's placeholder caption "panelConfig".
			this.pclePanel1.GroupBoxCaption = "";
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FileImportPropertyEditor));
			this.pclePanel1 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.textBoxFilename = new System.Windows.Forms.TextBox();
			this.pcleBrowseButton = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleCheckBoxEnable = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.pclePanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pclePanel1
			// 
			this.pclePanel1.ControlID = "";
			this.pclePanel1.Controls.Add(this.textBoxFilename);
			this.pclePanel1.Controls.Add(this.pcleBrowseButton);
			this.pclePanel1.GroupBoxCaption = "panelConfig";
			this.pclePanel1.HasOutline = true;
			this.pclePanel1.Location = new System.Drawing.Point(0, 16);
			this.pclePanel1.Name = "pclePanel1";
			this.pclePanel1.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.pclePanel1.OutlineWidth = 1F;
			this.pclePanel1.RescaleMode = false;
			this.pclePanel1.Size = new System.Drawing.Size(416, 88);
			this.pclePanel1.TabIndex = 9;
			this.pclePanel1.Text = "panelConfig";
			this.pclePanel1.Transparency = 1;
			// 
			// textBoxFilename
			// 
			this.textBoxFilename.Location = new System.Drawing.Point(16, 56);
			this.textBoxFilename.Name = "textBoxFilename";
			this.textBoxFilename.ReadOnly = true;
			this.textBoxFilename.Size = new System.Drawing.Size(288, 21);
			this.textBoxFilename.TabIndex = 2;
			// 
			// pcleBrowseButton
			// 
			this.pcleBrowseButton.BackColor = System.Drawing.Color.Transparent;
			this.pcleBrowseButton.ClickSound = "";
			this.pcleBrowseButton.ControlID = "";
			this.pcleBrowseButton.DoubleBuffer = false;
			this.pcleBrowseButton.Font = new System.Drawing.Font("Arial", 9.75F);
			this.pcleBrowseButton.GotFocusSound = "";
			this.pcleBrowseButton.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleBrowseButton.ImageDisabled")));
			this.pcleBrowseButton.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleBrowseButton.ImageDown")));
			this.pcleBrowseButton.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleBrowseButton.ImageMouseOver")));
			this.pcleBrowseButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleBrowseButton.ImageNormal")));
			this.pcleBrowseButton.ImageStretch = true;
			this.pcleBrowseButton.Location = new System.Drawing.Point(328, 56);
			this.pcleBrowseButton.LostFocusSound = "";
			this.pcleBrowseButton.Name = "pcleBrowseButton";
			this.pcleBrowseButton.Selectable = true;
			this.pcleBrowseButton.Size = new System.Drawing.Size(80, 24);
			this.pcleBrowseButton.TabIndex = 3;
			this.pcleBrowseButton.Text = "Browse";
			this.pcleBrowseButton.ToolTip = "";
			this.pcleBrowseButton.Click += new System.EventHandler(this.pcleBrowseButton_Click);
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
			this.pcleCheckBoxEnable.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleCheckBox1.ImageChecked")));
			this.pcleCheckBoxEnable.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBox1.ImageCheckedDisabled")));
			this.pcleCheckBoxEnable.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBox1.ImageCheckedDown")));
			this.pcleCheckBoxEnable.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBox1.ImageCheckedMouseOver")));
			this.pcleCheckBoxEnable.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBox1.ImageDisabled")));
			this.pcleCheckBoxEnable.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBox1.ImageDown")));
			this.pcleCheckBoxEnable.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBox1.ImageMouseOver")));
			this.pcleCheckBoxEnable.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleCheckBox1.ImageNormal")));
			this.pcleCheckBoxEnable.Location = new System.Drawing.Point(16, 0);
			this.pcleCheckBoxEnable.LostFocusSound = "";
			this.pcleCheckBoxEnable.Name = "pcleCheckBoxEnable";
			this.pcleCheckBoxEnable.Offset = new System.Drawing.Point(25, 5);
			this.pcleCheckBoxEnable.Selectable = true;
			this.pcleCheckBoxEnable.Size = new System.Drawing.Size(128, 25);
			this.pcleCheckBoxEnable.TabIndex = 10;
			this.pcleCheckBoxEnable.Text = "pcleCheckBoxEnable";
			this.pcleCheckBoxEnable.ToolTip = "";
			this.pcleCheckBoxEnable.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.pcleCheckBoxEnable_CheckedChanged);
			// 
			// FileImportPropertyEditor
			// 
			this.Controls.Add(this.pcleCheckBoxEnable);
			this.Controls.Add(this.pclePanel1);
			this.Name = "FileImportPropertyEditor";
			this.Size = new System.Drawing.Size(416, 104);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.FileImportPropertyEditor_Layout);
			this.pclePanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void FileImportPropertyEditor_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			this.pcleCheckBoxEnable.Location = new System.Drawing.Point(20,0);
			// Estimates the caption width at 7 pixels per character plus 25 for the box image, so
			// a 10-character caption gets 95 pixels.
			this.pcleCheckBoxEnable.Size = new System.Drawing.Size((this.pcleCheckBoxEnable.Text.Length * 7) + 25, this.pcleCheckBoxEnable.Height);
			
			// The steps depend on each other's results: the panel height uses the button's bottom
			// edge, and the text box width reads the button's Left before the next step moves it.
			this.pclePanel1.Location = new System.Drawing.Point(0, this.pcleCheckBoxEnable.Top + 8);
			this.textBoxFilename.Location = new System.Drawing.Point(10, 20);
			this.pclePanel1.Size = new System.Drawing.Size(this.ClientSize.Width, this.pcleBrowseButton.Bottom + 10);
			this.textBoxFilename.Size = new System.Drawing.Size(this.pcleBrowseButton.Left - 10 - this.textBoxFilename.Left, this.textBoxFilename.Height);
			this.pcleBrowseButton.Location = new System.Drawing.Point(this.pclePanel1.Width - 10 - this.pcleBrowseButton.Width, this.textBoxFilename.Top);
			// Shrinks the editor's height to end at the panel's bottom edge.
			this.Size = new System.Drawing.Size(this.ClientSize.Width, this.pclePanel1.Bottom);
		}


		private void pcleBrowseButton_Click(object sender, System.EventArgs args)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
			dlg.Multiselect = false;
			dlg.CheckFileExists = true;
			dlg.RestoreDirectory = true;
			// Preselects the current file so the dialog opens on it.
			dlg.FileName = this._property.FileName;

			if(dlg.ShowDialog() == DialogResult.OK)
			{
				this._property.FileName = dlg.FileName;
				// Picking a file also turns the import on.
				this._property.Enabled = true;
				UpdateFromProperty();
			}
		}

		private void pcleCheckBoxEnable_CheckedChanged(bool newValue)
		{
			this._property.Enabled = this.pcleCheckBoxEnable.Checked;
			// Checking the box with no file, or with a missing file, opens the dialog; cancelling
			// it leaves Enabled true.
			if(this.pcleCheckBoxEnable.Checked)
				if(this._property.FileName == null || !File.Exists(this._property.FileName))
					this.pcleBrowseButton_Click(null, null);
		}

		private void property_ValueChanged(object sender, EventArgs e)
		{
			this.UpdateFromProperty();
		}

		private void UpdateFromProperty()
		{
			this.pcleCheckBoxEnable.Checked = this._property.Enabled;
			this.textBoxFilename.Text = this._property.FileName;
		}

		#region ICompareablePropertyEditor Member

		public int Weight
		{
			get
			{
				// Reports the text box width, which the Layout handler derives from the editor
				// width.
				return this.textBoxFilename.Width;
			}
		}

		public string PropertyName
		{
			get
			{
				if(this._property != null)
					return this._property.Name;
				// Reached when the parameterless constructor was used.
				return "";
			}
		} 

		#endregion
	}
}
