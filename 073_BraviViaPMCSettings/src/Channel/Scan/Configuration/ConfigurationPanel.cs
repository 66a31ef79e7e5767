/*
 * Builds a settings page that creates editor controls for one or more objects and stacks them
 * vertically. On the first activation it gathers editors from each object's IProperty items and
 * browsable properties, sorts them, and adds them to the settings panel. With several objects,
 * each object gets its own outlined sub-panel instead. Layout handlers place the header, the
 * settings panel and the optional scan button, then stack the children 5 pixels apart. A
 * background bitmap derived from the device name is loaded once per file name and cached in a
 * static table shared by every instance.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BraviVia.PMC.Settings.Base;
using BraviVia.PMC.Settings.Base.Controls;
using BraviVia.PMC.Base;
using System.IO;

namespace BraviVia.PMC.Settings.Channel.Scan.Configuration
{
	public class ConfigurationPanel : SettingsPanel
	{
		private ArrayList _objectsToConfigure = null;
		private string _name = null;
		private string _suffix = null;
		private BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelGeneral;
		private Elreno.Spezi.Controls.GalrozaPanel galrozaPanelSettings;
		private bool _addButton;
		private Elreno.Spezi.Controls.GalrozaButton galrozaButtonGotoScan;

		/// <summary>
		/// Set on the first activation so that editors and the background image are built only
		/// once; Dispose clears it again.
		/// </summary>
		private bool bActivated = false;

		public ConfigurationPanel(string name, ArrayList objectsToConfigure, string suffix)
				: this(name, objectsToConfigure, suffix, true)
		{
		}

		public ConfigurationPanel(string name, ArrayList objectsToConfigure, string suffix, bool addButton)
		{
			_objectsToConfigure = objectsToConfigure;
			_name = name;
			_suffix = suffix;
			_addButton = addButton;

			// The fields are assigned before this call because InitializeComponent reads
			// _addButton to decide whether the scan button is added to the settings panel.
			InitializeComponent();
		}

		public ConfigurationPanel(string name, ArrayList objectsToConfigure, string suffix, bool addButton, Image backgroundImage)
			: this(name, objectsToConfigure, suffix, addButton)
		{
			// This runs after the chained constructor, so it replaces the header image that
			// InitializeComponent loaded from resources.
			this.panelGeneral.BackgroundImage = backgroundImage;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			bActivated = false;
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		public override void OnActivated()
		{
			base.OnActivated();

		 	if (Global.IsWizardMode())
				galrozaButtonGotoScan.Visible=false;

			// Translation and the wizard-mode check run on every activation, so texts and button
			// visibility are refreshed even when the one-time setup below is skipped.
			Translate();
			Application.DoEvents();

			if (bActivated)
				return;

			bActivated = true;

			InitializePropertyEditors();
			LoadBackgroundImage(_name);
			this.PerformLayout();
		}

		private void Translate()
		{
			this.panelGeneral.Translate(_suffix + "Configuration.", Global.Translated(_name));
			galrozaButtonGotoScan.Text = Global.Translated(_suffix + "Configuration.galrozaButtonGotoScan.Text");

			// The caption is set only when there is a single object; with several objects,
			// InitializePropertyEditors clears it and each object is shown in its own sub-panel.
			if(_objectsToConfigure.Count < 2)
				galrozaPanelSettings.GroupBoxCaption = string.Format(Global.Translated(_suffix + "Configuration.galrozaPanelSettings.Text"),Global.Translated(_name));
		}

		#region Designer-Code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConfigurationPanel));
			this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
			this.galrozaPanelSettings = new Elreno.Spezi.Controls.GalrozaPanel();
			this.galrozaButtonGotoScan = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.panelGeneral.SuspendLayout();
			this.galrozaPanelSettings.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelGeneral
			// 
			this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "PMCS.panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(616, 68);
			this.panelGeneral.TabIndex = 7;
			// 
			// galrozaPanelSettings
			// 
			this.galrozaPanelSettings.ControlID = "";
			if (_addButton)
				this.galrozaPanelSettings.Controls.Add(this.galrozaButtonGotoScan);
			this.galrozaPanelSettings.GroupBoxCaption = "";
			this.galrozaPanelSettings.HasOutline = true;
			this.galrozaPanelSettings.Location = new System.Drawing.Point(296, 280);
			this.galrozaPanelSettings.Name = "galrozaPanelSettings";
			this.galrozaPanelSettings.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.galrozaPanelSettings.OutlineWidth = 1F;
			this.galrozaPanelSettings.RescaleMode = false;
			this.galrozaPanelSettings.TabIndex = 7;
			this.galrozaPanelSettings.DrawParentBackground = false;
			// 
			// galrozaButtonGotoScan
			// 
			this.galrozaButtonGotoScan.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButtonGotoScan.ClickSound = "";
			this.galrozaButtonGotoScan.ControlID = "";
			this.galrozaButtonGotoScan.DoubleBuffer = false;
			this.galrozaButtonGotoScan.GotFocusSound = "";
			this.galrozaButtonGotoScan.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonGotoScan.ImageDisabled")));
			this.galrozaButtonGotoScan.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonGotoScan.ImageDown")));
			this.galrozaButtonGotoScan.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonGotoScan.ImageMouseOver")));
			this.galrozaButtonGotoScan.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonGotoScan.ImageNormal")));
			this.galrozaButtonGotoScan.ImageStretch = true;
			this.galrozaButtonGotoScan.Location = new System.Drawing.Point(32, 40);
			this.galrozaButtonGotoScan.LostFocusSound = "";
			this.galrozaButtonGotoScan.Name = "galrozaButtonGotoScan";
			this.galrozaButtonGotoScan.Selectable = true;
			this.galrozaButtonGotoScan.Size = new System.Drawing.Size(126, 29);
			this.galrozaButtonGotoScan.TabIndex = 0;
			this.galrozaButtonGotoScan.Text = "galrozaButton1";
			this.galrozaButtonGotoScan.Click += new System.EventHandler(this.galrozaButtonGotoScan_Click);
			// 
			// ConfigurationPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.galrozaPanelSettings);
			this.Controls.Add(this.panelGeneral);
			this.Name = "ConfigurationPanel";
			this.Font = new System.Drawing.Font("Arial", 9.75F);
			this.Size = new System.Drawing.Size(616, 416);
			this.Load += new System.EventHandler(this.ConfigurationPanel_Load);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ConfigurationPanel_Layout);
			this.panelGeneral.ResumeLayout(false);
			this.galrozaPanelSettings.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void ConfigurationPanel_Load(object sender, System.EventArgs e)
		{
		}

		#region LoadBackgroundImage
		/// <summary>
		/// Static cache keyed by file name, shared across all panels; once added, bitmaps stay in
		/// it.
		/// </summary>
		static Hashtable imageTable = new Hashtable();

		private void LoadBackgroundImage(string name)
		{
			// The file name comes from _name, not from the parameter; only the first asterisk is
			// removed, so a result such as "Tuner*.png" becomes "Tuner.png".
			string propFileName = Global.GetDeviceNameIndependent(_name) + ".png";
			int iPos = propFileName.IndexOf("*");
			if (iPos > -1)
				propFileName = propFileName.Remove(iPos, 1);
			Bitmap bmp = null;
			try
			{
				bmp = (Bitmap)imageTable[propFileName];
				if (bmp == null)
				{
					string imagePath = propFileName;
					// Relative names are resolved under the "Products" folder beneath the
					// application startup path.
					if (!Path.IsPathRooted(propFileName))
						imagePath = Path.Combine(Application.StartupPath + "\\Products", propFileName);
					bmp = new Bitmap(imagePath);
					imageTable.Add(propFileName, bmp);
				}
			}
			catch (Exception ex)
			{
				// Load failures are only written to the console; the panel then keeps its current
				// background.
				System.Console.WriteLine(ex.Message);
			}

			if (bmp != null)
				this.galrozaPanelSettings.BackgroundImage = bmp;
		}
		#endregion


		#region InitializePropertyEditors
		/// <summary>
		/// Wraps editor creation in Suspend/ResumeLayout so the panel lays out once. With more than
		/// one object, the outer outline and caption are removed and each object gets a new
		/// sub-panel whose Layout handler sizes it to its content.
		/// </summary>
		private void InitializePropertyEditors()
		{
			ArrayList propertyEditors = null;
			this.galrozaPanelSettings.SuspendLayout();
			if (_objectsToConfigure.Count > 1)
			{
				this.galrozaPanelSettings.HasOutline = false;
				this.galrozaPanelSettings.GroupBoxCaption = "";
			}
			foreach (object objectToConfigure in _objectsToConfigure)
			{
				Control parentControl = galrozaPanelSettings;
				if (_objectsToConfigure.Count > 1)
				{
					// show subparts with a group box
					Elreno.Spezi.Controls.GalrozaPanel galrozaPanelSettings2 = new Elreno.Spezi.Controls.GalrozaPanel();
					galrozaPanelSettings2.GroupBoxCaption = "";
					galrozaPanelSettings2.HasOutline = true;
					galrozaPanelSettings2.Size = new System.Drawing.Size(296, 100);
					galrozaPanelSettings2.Name = "galrozaPanelSettings.GroupBox";
					galrozaPanelSettings2.OutlineColor = System.Drawing.Color.FromArgb(144, 145, 153);
					galrozaPanelSettings2.OutlineWidth = 1F;
					galrozaPanelSettings2.RescaleMode = false;
					galrozaPanelSettings2.TabIndex = 7;
					galrozaPanelSettings2.Transparency = 1;
					galrozaPanelSettings2.Layout+=new LayoutEventHandler(GroupBox_Layout);

					parentControl=galrozaPanelSettings2;
					// Clearing the list gives each sub-panel its own editors, so controls from one
					// object are not added to another sub-panel as well.
					propertyEditors=null;
					galrozaPanelSettings.Controls.Add(galrozaPanelSettings2);
				}
				if (propertyEditors == null)
					propertyEditors = new ArrayList();
				InitializePropertyEditors(objectToConfigure, propertyEditors, parentControl);
			}
			galrozaPanelSettings.ResumeLayout(true);
		}

		/// <summary>
		/// Collects editors from two sources: first the IProperty items, if the object is
		/// enumerable, then its browsable properties. It sorts the combined list and adds the
		/// editors to parentControl in that order; the factory may return null, and those entries
		/// are skipped.
		/// </summary>
		private void InitializePropertyEditors(object objectToConfigure, ArrayList propertyEditors, Control parentControl)
		{

			// Static IProperty list
			if (objectToConfigure is System.Collections.IEnumerable)
			{
				System.Collections.IEnumerable properties = objectToConfigure as System.Collections.IEnumerable;
				foreach (object property in properties)
					if (property is IProperty)
					{
						// In wizard mode, file-import properties are skipped unless the page name
						// contains "dvbstuner" in any letter case.
						if(property is BraviVia.PMC.Base.FileImportProperty && Global.IsWizardMode() && _name.ToLower().IndexOf("dvbstuner") < 0)
						{
							// do NOT import during wizard mode - but only for non dvbstuners (since we need those for configuration!)
							continue;
						}

						Control propertyEditor = PropertyEditors.PropertyEditorFactory.CreatePropertyEditor(property as IProperty);
						if (propertyEditor != null)
							propertyEditors.Add(propertyEditor);
					}
			}

			// Reflected Property List
			string[] browsableProperties = PropertyHelper.GetBrowsableProperties(objectToConfigure);
			foreach (string browsableProperty in browsableProperties)
			{
				Control propertyEditor = PropertyEditors.PropertyEditorFactory.CreatePropertyEditor(objectToConfigure, browsableProperty);
				if (propertyEditor != null)
					propertyEditors.Add(propertyEditor);
			}

			// order property editors descending by name
			propertyEditors.Sort(new PropertyEditorComparer());

			// Add them to the layout
			foreach (Control e in propertyEditors)
				parentControl.Controls.Add(e);
		}

		/// <summary>
		/// File-import editors sort first. The rest sort descending by ToString, so "B" comes
		/// before "A" because string.Compare("A","B") is negative. Ties are broken by higher Weight
		/// first and then by PropertyName ascending, but only when both editors implement
		/// ICompareablePropertyEditor.
		/// </summary>
		class PropertyEditorComparer : IComparer
		{
			#region IComparer Member

			public int Compare(object x, object y)
			{
				bool xIsFileImportEditor = x is Settings.PropertyEditors.FileImportPropertyEditor;
				bool yIsFileImportEditor = y is Settings.PropertyEditors.FileImportPropertyEditor;
				if(xIsFileImportEditor && !yIsFileImportEditor)
					return -1;
				else if(yIsFileImportEditor && !xIsFileImportEditor)
					return 1;

				// sort descending by string value (reverse order!)
				int result = string.Compare(y.ToString(),x.ToString());
				if(result != 0)
					return result;
				Settings.PropertyEditors.ICompareablePropertyEditor x2 = x as Settings.PropertyEditors.ICompareablePropertyEditor;
				Settings.PropertyEditors.ICompareablePropertyEditor y2 = y as Settings.PropertyEditors.ICompareablePropertyEditor;
				if (x2 != null && y2 != null)
				{
					if (x2.Weight > y2.Weight)
						return -1;
					if (x2.Weight < y2.Weight)
						return 1;
					return String.Compare(x2.PropertyName, y2.PropertyName);
				}
				return 0;
			}
			#endregion
		}


		/// <summary>
		/// The header spans the full width at the top. The settings panel is inset 10 pixels below
		/// and beside it and fills the remaining height. The scan button sits 10 pixels in from the
		/// settings panel's bottom-right corner.
		/// </summary>
		private void  ConfigurationPanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			int margin = 0;
			
			panelGeneral.Location = new System.Drawing.Point(margin,margin);
			panelGeneral.Size = new System.Drawing.Size(ClientSize.Width-2*margin, panelGeneral.Height);

			galrozaPanelSettings.Location = new System.Drawing.Point(10, panelGeneral.Bottom + 10);
			// A single object's editors are indented 10 pixels across and 20 down; sub-panels use
			// no offset so they fill the panel's width.
			galrozaPanelSettings.Size = new System.Drawing.Size(this.ClientSize.Width - 20, this.ClientSize.Height - galrozaPanelSettings.Top);

			// scan button position
			galrozaButtonGotoScan.Location=new Point(galrozaPanelSettings.Width-galrozaButtonGotoScan.Width-10,galrozaPanelSettings.Height-10-galrozaButtonGotoScan.Height);
			
			// Layout elements and fixed button
			LayoutControls(galrozaPanelSettings, _objectsToConfigure.Count>1 ? 0 : 10, _objectsToConfigure.Count > 1 ? 0 : 20);
		}

		/// <summary>
		/// Resizes a sub-panel to the height of its stacked editors; exceptions raised during
		/// layout are swallowed.
		/// </summary>
		private void GroupBox_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			if(e.AffectedControl is Elreno.Spezi.Controls.GalrozaPanel)
				try
				{
					int height = LayoutControls(e.AffectedControl, 10,10);
					e.AffectedControl.Size=new Size(e.AffectedControl.Width,height);
				}
				catch{} // do not show exception (this is happening each time properties are changed) - this is by design of the layout code!
		}

		/// <summary>
		/// Stacks every child except the scan button. For example, with offsetY 10 and children 20
		/// and 30 pixels high, they are placed at 10 and 35, and 70 is returned as the total
		/// height.
		/// </summary>
		private int LayoutControls(Control parentControl, int offsetX, int offsetY)
		{
			int pos=offsetY;
			// Layout elements and fixed button
			foreach(Control c in parentControl.Controls)
				if(c != galrozaButtonGotoScan)
				{
					c.Location=new Point(offsetX,pos);
					c.Size = new System.Drawing.Size(parentControl.Width-2*offsetX, c.Height);
					pos+=c.Height+5;
				};
			return pos;
		}
		#endregion

		private void galrozaButtonGotoScan_Click(object sender, System.EventArgs e)
		{
			// Switches the settings UI to the channel scan page.
			Global.ShowPage("Channels.Scan");
		}
	}
}
