using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Tools.SamplePlayer
{
	/// <summary>
	/// Summary description for CustomizableForm.
	/// </summary>
	public class CustomizableForm : System.Windows.Forms.Form
	{
        #region Private Members

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		private bool _dockToInside = false;
		private bool _enableSettings = true;

        #endregion

        #region Init Methods
		public CustomizableForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
			
			Closing+=new CancelEventHandler(CustomizableForm_Closing);
			Closed+=new EventHandler(CustomizableForm_Closed);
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
        #endregion

        #region Customizable
		/// <summary>
		/// Quick settings
		/// </summary>
		public bool DockToInside {
			get {
				return _dockToInside;
			}
			set {
				_dockToInside = value;
			}
		}
		public bool EnableSettings {
			get {
				return _enableSettings;
			}
			set {
				_enableSettings = value;
			}
		}
		#endregion


		#region Methods
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Size = new System.Drawing.Size(300,300);
			this.Text = "CustomizableForm";
		}
#endregion

		/// <summary>
		/// Move the form to the given edge of the desktop
		/// </summary>
		public void AlignToDesktop(DockPosition position) {
			// Without a border, Size equals the client area, so the extent of the children fits
			// exactly.
			FormBorderStyle = FormBorderStyle.None;
			Size = GetPreferredSize();

			// With settings off, the next show will not restore a saved position over the docked
			// one, and the docked bounds are never written back.
			EnableSettings = false;

			switch (position) {
				case DockPosition.Top:
					// Centred on the full primary-screen bounds. For example, width 1920 and form
					// width 300 give x = 810.
					Location = new Point((Screen.PrimaryScreen.Bounds.Width-Width)/2,0);
					break;
				case DockPosition.Bottom:
					Location = new Point((Screen.PrimaryScreen.Bounds.Width-Width)/2,Screen.PrimaryScreen.Bounds.Height-Height);
					break;
				case DockPosition.Left:
					Location = new Point(0,(Screen.PrimaryScreen.Bounds.Height-Height)/2);
					break;
				case DockPosition.Right:
					Location = new Point(Screen.PrimaryScreen.Bounds.Width-Width,(Screen.PrimaryScreen.Bounds.Height-Height)/2);
					break;
			}
		}

		/// <summary>
		/// Have control compute preferred size
		/// </summary>
		/// <returns>size</returns>
		public Size GetPreferredSize() {
			// Only right and bottom edges are measured, so any offset of the children from the
			// origin counts toward the size. With no children the result is 0 x 0.
			int maxSizeY = 0;
			int maxSizeX = 0;

			foreach (Control ctrl in Controls) {
				if (ctrl.Right>maxSizeX)
					maxSizeX = ctrl.Right;
				if (ctrl.Bottom>maxSizeY)
					maxSizeY = ctrl.Bottom;
			}
			return new Size(maxSizeX,maxSizeY);
		}

		/// <summary>
		/// Called when form visibility changes
		/// </summary>		
		protected override void SetVisibleCore(bool value) {
			// Settings are restored before the form appears and saved before it hides, so every
			// Show and Hide goes through the registry.
			if (value) {
				RestoreSettings();
			} else {
				SaveSettings();
			}
			base.SetVisibleCore (value);
		}

		/// <summary>
		/// Default restore mechanism
		/// </summary>
		protected virtual void RestoreSettings() {
			if (!EnableSettings)
				return;

			// The key is absent on first run, and then the designer size and location stay.
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(KeyName);
			if (key!=null) {
				int width = GetInt(key,"Width");
				int height = GetInt(key,"Height");
				int x = GetInt(key,"X");
				int y = GetInt(key,"Y");
				// GetInt gives -1 for missing or unparsable values. Size is only applied when both
				// values are positive. A negative coordinate is treated like a missing one, so the
				// location is left unchanged.
				if (width>0 && height>0)
					Size = new Size(width,height);
				if (x>=0 && y>=0)
					Location = new Point(x,y);
				key.Close();
			}
		}

		/// <summary>
		/// Default save mechanism
		/// </summary>
		protected virtual void SaveSettings() {
			if (!EnableSettings)
				return;

			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(KeyName);
			if (key!=null) {
				// Values are stored as strings and read back through ToString and int.Parse.
				key.SetValue("Width",Size.Width.ToString());
				key.SetValue("Height",Size.Height.ToString());
				key.SetValue("X",Location.X.ToString());
				key.SetValue("Y",Location.Y.ToString());
				key.Close();
			}
		}

		/// <summary>
		/// Retrive integer value from registry
		/// </summary>
		/// <param name="key">parent key</param>
		/// <param name="name">name of key value</param>
		/// <returns>integer retrived</returns>
		private int GetInt(Microsoft.Win32.RegistryKey key, string name) {
			object value = key.GetValue(name);
			if (value!=null) {
				// Any parse failure falls through to -1, the "not set" marker.
				try {
					return int.Parse(value.ToString());
				} catch {
				}
			}
			return -1;
		}

		/// <summary>
		/// Get name of key that we should save settings
		/// </summary>
		private string KeyName {
			get {
				// One subkey per form Name under the current user, so forms with the same Name
				// share bounds.
				return "Software\\Contoso Media\\PMC2\\Windows\\"+Name;
			}
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Save any settings before shut down
		/// </summary>
		private void CustomizableForm_Closing(object sender, CancelEventArgs e) {
			// A failed save is swallowed here so closing is never blocked by the registry.
			try {
				SaveSettings();
			} catch {
			}
		}
		private void CustomizableForm_Move(object sender, EventArgs e) {
            // Save location automatically
			SaveSettings();
		}
		private void CustomizableForm_SizeChanged(object sender, EventArgs e) {
            // Save size automatically
			SaveSettings();
		}
        /// <summary>
        /// This runs after Closing has already saved, and writes the final bounds again.
        /// </summary>
        private void CustomizableForm_Closed(object sender, EventArgs e) {
            // Save but don't limit it to closing
            SaveSettings();
        }
		#endregion
	}
}
