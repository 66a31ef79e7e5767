/*
 * Builds a settings page that shows one or more objects as a vertical stack of property editor
 * controls under a header. Construction stores the inputs, builds the fixed controls, then creates
 * editors from each object's IProperty elements and browsable properties, sorts them and adds them
 * to the settings group panel. The Layout handler places the header, the group panel and the scan
 * button, then stacks the editors in their collection order, so the sort sets their display order.
 * Each activation retranslates the texts and hides the scan button when the top-level window has a
 * control named "Next".
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Elreno.Spezi.Controls;
using BraviVia.Misc.Windows.Forms;
using BraviVia.PMC.Settings.PropertyEditors;
using BraviVia.PMC.Settings.Controls;

namespace BraviVia.PMC.Settings.Channel.Scan.Configuration
{
	public class ConfigurationPanel : SettingsPanel
	{		
		#region IComparer implementation
		/// <summary>
		/// Sorts editors by ToString descending, because y is compared to x; on equal text, two
		/// ICompareablePropertyEditor instances go by higher Weight first, then PropertyName
		/// ascending, and any other pair counts as equal.
		/// </summary>
		private class PropertyEditorComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				int compareValue = String.Compare(y.ToString(), x.ToString());

				if (compareValue != 0)
					return compareValue;

				ICompareablePropertyEditor compareableX = x as ICompareablePropertyEditor;
				ICompareablePropertyEditor compareableY = y as ICompareablePropertyEditor;

				if (compareableX != null && compareableY != null)
				{
					if (compareableX.Weight > compareableY.Weight)
						return -1;

					if (compareableX.Weight < compareableY.Weight)
						return 1;

					return String.Compare(compareableX.PropertyName, compareableY.PropertyName);
				}
				return 0;
			}
		}
		#endregion

		private ArrayList _objectsToConfigure;
		private string _suffix;
		private string _name;
		/// <summary>
		/// Only read while InitializeComponent runs; when false, the scan button is never added to
		/// the group panel, though OnActivated and Layout still set its properties.
		/// </summary>
		private bool _addButton;
		private BraviVia.PMC.Settings.Controls.PageHeaderControl panelGeneral;
		private Elreno.Spezi.Controls.GalrozaPanel galrozaPanelSettings;
		private Elreno.Spezi.Controls.GalrozaButton galrozaButtonGotoScan;
		private System.ComponentModel.IContainer components;

		public ConfigurationPanel(string name, ArrayList objectsToConfigure, string suffix) : this(name, objectsToConfigure, suffix, true)
		{
		}

		/// <summary>
		/// Fields are set first because InitializeComponent reads _addButton. Editors are built
		/// last because they are added to galrozaPanelSettings.
		/// </summary>
		public ConfigurationPanel(string name, ArrayList objectsToConfigure, string suffix, bool addButton)
		{
			_objectsToConfigure = objectsToConfigure;
			_name = name;
			_suffix = suffix;
			_addButton = addButton;
			InitializeComponent();
			InitializePropertyEditors();
		}

		public ConfigurationPanel(string name, ArrayList objectsToConfigure, string suffix, bool addButton, Image backgroundImage) : this(name, objectsToConfigure, suffix, addButton)
		{
			// Runs after the chained constructor, so it replaces the header image that
			// InitializeComponent loaded from resources.
			panelGeneral.BackgroundImage = backgroundImage;
		}

		#region Panel members

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		public override void OnActivated()
		{
			base.OnActivated();

			// A "Next" control means the page is hosted with its own forward navigation, so the
			// scan button is hidden.
			if (FormsHelper.FindControl(TopLevelControl, "Next") != null)
				galrozaButtonGotoScan.Visible = false;

			Translate();
		}

		#endregion

		private void Translate()
		{
			panelGeneral.Translate(_suffix + "Configuration.", Global.Translated(_name));
			// The translated caption is a format string that gets the translated name as its
			// argument.
			galrozaPanelSettings.GroupBoxCaption = String.Format(Global.Translated(_suffix + "Configuration.galrozaPanelSettings.Text"), Global.Translated(_name));
			galrozaButtonGotoScan.Text = Global.Translated(_suffix + "Configuration.galrozaButtonGotoScan.Text");
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConfigurationPanel));
			this.panelGeneral = new BraviVia.PMC.Settings.Controls.PageHeaderControl();
			this.galrozaPanelSettings = new Elreno.Spezi.Controls.GalrozaPanel();
			this.galrozaButtonGotoScan = new Elreno.Spezi.Controls.GalrozaButton(components);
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
			this.galrozaPanelSettings.Transparency = 1F;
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

		private void ConfigurationPanel_Load(object sender, EventArgs e)
		{
		}

		private void InitializePropertyEditors()
		{
			// One list is shared by all objects and is not cleared between them, so each object's
			// sort and add pass also covers editors from earlier objects.
			ArrayList propertyEditors = new ArrayList();

			foreach (Object objectToConfigure in _objectsToConfigure)
				InitializePropertyEditors(objectToConfigure, propertyEditors, galrozaPanelSettings);
		}

		private void InitializePropertyEditors(Object objectToConfigure, ArrayList propertyEditors, Control parentControl)
		{
			// An enumerable object gives one editor per IProperty element; other elements are
			// skipped, and the object's own browsable properties are still added below.
			if (objectToConfigure is System.Collections.IEnumerable)
			{
				System.Collections.IEnumerable enumerable = objectToConfigure as System.Collections.IEnumerable;

				foreach(object enumObject in enumerable)
				{
					if (enumObject is BraviVia.PMC.Base.IProperty)
					{
						Control control = PropertyEditorFactory.CreatePropertyEditor(enumObject as BraviVia.PMC.Base.IProperty);
					
						// The factory can return null for a property it has no editor for, and
						// such properties get no control.
						if (control != null)
							propertyEditors.Add(control);
					}
				}
			}
				
			string[] browsableProperties = BraviVia.PMC.Base.PropertyHelper.GetBrowsableProperties(objectToConfigure);

			foreach(string browsableProperty in browsableProperties)
			{
				Control control = PropertyEditorFactory.CreatePropertyEditor(objectToConfigure, browsableProperty);
				
				if (control != null)
					propertyEditors.Add(control);
			}

			// Controls are added in sorted order because Layout stacks them in Controls order.
			propertyEditors.Sort(new PropertyEditorComparer());

			foreach (Control control in propertyEditors)
				parentControl.Controls.Add(control);
		}

		private void ConfigurationPanel_Layout(object sender, LayoutEventArgs e)
		{
			int left = 0;

			panelGeneral.Location = new Point(left, left);
			panelGeneral.Size = new Size(ClientSize.Width - 2 * left, panelGeneral.Height);

			// With a 616x416 client and a 68-high header, the group panel is placed at (10,78)
			// with size 596x338, and the 126x29 button at (460,299).
			galrozaPanelSettings.Location = new Point(10, panelGeneral.Bottom + 10);
			galrozaPanelSettings.Size = new Size(ClientSize.Width - 20, ClientSize.Height - galrozaPanelSettings.Top);

			galrozaButtonGotoScan.Location = new Point(galrozaPanelSettings.Width - galrozaButtonGotoScan.Width - 10, galrozaPanelSettings.Height - 10 - galrozaButtonGotoScan.Height);

			// Editors start 20 px into the group panel with 10 px gaps; three editors 30 px high
			// get tops of 20, 60 and 100, and each keeps its height but is stretched to the panel
			// width minus 20.
			int top = 20;

			foreach(Control control in galrozaPanelSettings.Controls)
			{
				if (control != galrozaButtonGotoScan)
				{
					control.Location = new Point(10, top);
					control.Size = new Size(galrozaPanelSettings.Width - 20, control.Height);
					top = top + control.Height + 10;
				}
			}
		}

		private void galrozaButtonGotoScan_Click(object sender, EventArgs e)
		{
			Global.ShowPage("Channels.Scan");
		}
	}
}
