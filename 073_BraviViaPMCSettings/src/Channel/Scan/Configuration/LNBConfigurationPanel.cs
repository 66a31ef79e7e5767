/*
 * Builds a settings page that shows one LNBConfigurationControl for each entry in the
 * "LNBSettings" list of the first configured object, stacked below a header control. On
 * construction it loads a cached background image, creates the child controls and lays them out.
 * Activating the page restores each child from its setting and translates the texts. Deactivating
 * it, or calling Apply, pushes every child's values back through Apply, while Cancel and Reset
 * both restore the children.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Settings.Base;

namespace BraviVia.PMC.Settings.Channel.Scan.Configuration
{
	/// <summary>
	/// Zusammenfassung für LNBConfigurationPanel.
	/// </summary>
	public class LNBConfigurationPanel : SettingsPanel
	{
		private System.Collections.ArrayList _objectsToConfigure = null;
		private object _objectToConfigure = null;
		private string _name = null;
		private string _suffix = "";
		private bool _addButton = true;
		private BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelGeneral;
		/// <summary>
		/// Shared by all instances and keyed by image file name, so a given file is read from disk
		/// only on its first successful load.
		/// </summary>
		private static Hashtable imageTable = new Hashtable();

		public LNBConfigurationPanel(string name, System.Collections.ArrayList objectsToConfigure, string suffix)
            : this(name, objectsToConfigure, suffix, true)
		{
		}

		private System.ComponentModel.Container components = null;


		public LNBConfigurationPanel(string name, System.Collections.ArrayList objectsToConfigure, string suffix, bool addButton)
		{
			_objectsToConfigure = objectsToConfigure;
			// Only the first element is read as the source of the LNB settings; an empty list
			// throws here.
			_objectToConfigure = _objectsToConfigure[0];
			_name = name;
			_suffix = suffix;
			_addButton = addButton;
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
			// This must run before InitializeLNBSettings, because each child control receives
			// this.BackgroundImage when it is created.
			LoadBackgroundImage(_name);
			InitializeLNBSettings();
			PerformLayout();
		}
		private System.Collections.ArrayList _lnbSettings = null;
		public LNBConfigurationPanel(string name, System.Collections.ArrayList objectsToConfigure, string suffix, bool addButton, Image backgroundImage) : this (name, objectsToConfigure, suffix, addButton)
		{
			// The explicit image replaces only the header's background; the panel and its children
			// keep the image from LoadBackgroundImage, which already ran in the chained
			// constructor.
			panelGeneral.BackgroundImage = backgroundImage;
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

		public override void OnActivated()
		{
			base.OnActivated ();
			InitializeFromSettings();
			Translate();
		}
		private void LoadBackgroundImage(string name)
		{
			string fileName = Global.GetDeviceNameIndependent(_name) + ".png";
			// Only the first '*' is removed, e.g. "A*B*.png" becomes "AB*.png".
			int pos = fileName.IndexOf("*");
			if (pos > -1) fileName = fileName.Remove(pos, 1);
			
			Bitmap bmp = null;
			try
			{
				bmp = imageTable[fileName] as Bitmap;
				if (bmp == null)
				{
					string path = fileName;
					if (!System.IO.Path.IsPathRooted(fileName))
						path = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath + @"\Products", fileName);
					bmp = new Bitmap(path);
					imageTable.Add(fileName, bmp);
				}
			}
			catch (Exception ex)
			{
				// A missing or unreadable file is only logged, and the panel keeps its existing
				// background.
				Console.WriteLine(ex.Message);
			}

			if (bmp != null) BackgroundImage = bmp;
		}

		public override void OnDeactivated()
		{
			SaveSettings();
			base.OnDeactivated ();
		}

		private void Translate()
		{			
			// The text keys take the suffix as a prefix, e.g. suffix "Sat." gives
			// "Sat.LNBConfiguration.".
			panelGeneral.Translate(_suffix + "LNBConfiguration.", Global.Translated(_name));
			foreach (Control ctrl in this.Controls)
			{
				if (ctrl is LNBConfigurationControl) (ctrl as LNBConfigurationControl).Translate();
			}
		}

		private void InitializeFromSettings()
		{
			foreach (Control ctrl in this.Controls)
				if (ctrl is LNBConfigurationControl) (ctrl as LNBConfigurationControl).Restore();
		}

		private void SaveSettings()
		{
			foreach (Control ctrl in Controls)
				if (ctrl is LNBConfigurationControl) (ctrl as LNBConfigurationControl).Apply();
		}

		private void InitializeLNBSettings()
		{
			try
			{
				// The list is read by property name; if the value is absent or not an ArrayList,
				// no child controls are added, and any exception is swallowed by the catch below.
				_lnbSettings = PropertyHelper.GetValue(_objectToConfigure, "LNBSettings") as ArrayList;
				if (_lnbSettings == null) return;

				Control ctrl;
				foreach (object lnbSetting in _lnbSettings)
				{
					ctrl = new LNBConfigurationControl(lnbSetting, this.BackgroundImage);
					ctrl.Visible = true;
					this.Controls.Add(ctrl);
				}
			}
			catch {}
		}
		#region Initialisierung
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BraviVia.PMC.Settings.Channel.Scan.Configuration.LNBConfigurationPanel));
			this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
			this.SuspendLayout();
			// 
			// panelGeneral
			// 
			this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.panelGeneral.BackgroundImage = ((System.Drawing.Bitmap)(resources.GetObject("panelGeneral.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(616, 68);
			this.panelGeneral.TabIndex = 8;
			// 
			// LNBConfigurationPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.panelGeneral);
			this.Name = "LNBConfigurationPanel";
			this.Font = new System.Drawing.Font("Arial", 9.75F);
			this.Size = new System.Drawing.Size(616, 512);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.LNBConfigurationPanel_Layout);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Stacks all controls top to bottom with a 10-pixel gap. The header comes first because
		/// InitializeComponent added it first, so it sits at full width; later controls are
		/// indented 10 pixels on each side. For example, with a width of 616 and a header height of
		/// 68, the first LNB control lands at (10,78) with width 596.
		/// </summary>
		private void LNBConfigurationPanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			int top = 0;
			int left = 0;
			foreach (Control ctrl in this.Controls)
			{
				ctrl.Location = new Point(left, top);
				ctrl.Size = new Size(this.ClientSize.Width - 2 * left, ctrl.Height);
				top += ctrl.Height + 10;
				left = 10;
			}
		}

		#region SettingsPanel Member
		public override void Apply()
		{
			SaveSettings();
			base.Apply ();
		}

		public override void Cancel()
		{
			InitializeFromSettings();
			base.Reset ();
		}

		public override void Reset()
		{
			InitializeFromSettings();
			base.Reset ();
		}
		#endregion
	}
}
