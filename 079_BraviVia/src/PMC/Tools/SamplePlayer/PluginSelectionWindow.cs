/*
 * Shows a fixed-size dialog that lists the plugin descriptions found in the Windows ehome folder
 * and lets the user pick one. The constructor builds the controls, then scans that folder for two
 * file patterns through PluginLoader. It adds one list item per plugin and, where a thumbnail
 * loads, an icon in the shared image list. Launch stores the selected item's plugin in Plugin and
 * closes with OK, and Cancel closes with Cancel, so the caller reads DialogResult and then Plugin
 * once the window is closed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using BraviVia.PMC.WMCEConnector;


using BraviVia.PMC.Tools.SamplePlayer.Controls;

namespace BraviVia.PMC.Tools.SamplePlayer
    {
    /// <summary>
    /// This implements a selection windows that lets the user select a plugin from the
    /// list of available plugins.
    /// </summary>
    public class PluginSelectionWindow : CustomizableToolbox
        {
        /// <summary>
        /// Both scans share this list, so image indexes keep counting up across the two file
        /// patterns.
        /// </summary>
        private System.Windows.Forms.ImageList _images = null;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonLaunchPlugin;
        private System.Windows.Forms.ListView listView1;

        /// <summary>
        /// Stays null until Launch runs with a selection or a caller assigns it.
        /// </summary>
        private Plugin _plugin;
        
        private System.ComponentModel.Container components = null;

        public PluginSelectionWindow()
            {
            // Must run before UpdatePluginList, which fills the list view and image list created
            // here.
            InitializeComponent();

            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition   = FormStartPosition.CenterScreen;
            UpdatePluginList();
            }

        public Plugin Plugin
            {
            get { return _plugin; }
            set 
                { 
                if (_plugin != value)
                    _plugin = value;
                }
            }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
            }

        private void InitializeComponent()
        {
            this.buttonCancel = new ActionButton();
            this.buttonLaunchPlugin = new ActionButton();
            this.listView1 = new System.Windows.Forms.ListView();
            this._images = new System.Windows.Forms.ImageList();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(200, 224);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonLaunchPlugin
            // 
            this.buttonLaunchPlugin.Location = new System.Drawing.Point(120, 224);
            this.buttonLaunchPlugin.Name = "buttonLaunchPlugin";
            this.buttonLaunchPlugin.TabIndex = 1;
            this.buttonLaunchPlugin.Text = "Launch";
            this.buttonLaunchPlugin.Click += new System.EventHandler(this.buttonLaunchPlugin_Click);
            // 
            // listView1
            // 
            this.listView1.Location = new System.Drawing.Point(8, 8);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(272, 192);
            this.listView1.TabIndex = 2;
            this.listView1.LargeImageList = this._images;
            this.listView1.DoubleClick += new EventHandler(listView1_DoubleClick);
            // 
            // PluginSelectionWindow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(288, 254);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.buttonLaunchPlugin);
            this.Controls.Add(this.buttonCancel);
            this.Name = "PluginSelectionWindow";
            this.Text = "PluginSelectionWindow";
            this.ResumeLayout(false);

        }
        #region Misc event handlers

        private void buttonLaunchPlugin_Click(object sender, System.EventArgs e)
            {
            // With nothing selected the window still closes with OK and leaves Plugin unchanged.
            if (listView1.SelectedItems.Count > 0)
                Plugin = ((PluginListViewItem)listView1.SelectedItems[0]).Plugin;

            DialogResult = DialogResult.OK;
            Close();
            }

        private void buttonCancel_Click(object sender, System.EventArgs e)
            {
            DialogResult = DialogResult.Cancel;
            Close();
            }

        #endregion
        #region Plugin selection window

        private class PluginListViewItem : ListViewItem
            {
            public PluginListViewItem(Plugin plugin) : base(plugin.Name)
                {
                try {
                    // Any failure while loading the thumbnail is swallowed, so the item is still
                    // listed by name, only without an icon.
                    if (plugin.ThumbnailImage != null)
                        Image = System.Drawing.Image.FromFile(plugin.ThumbnailImage);
                    }
                catch {}
                _plugin = plugin;
                }


            public Plugin Plugin
                {
                get { return _plugin; }
                }

            public System.Drawing.Image Image
                {
                get { return _image; }
                set { _image = value; }
                }

            Plugin _plugin;
            System.Drawing.Image _image;
            }

        /// <summary>
        /// This method lists the plugins found in the ehome folder below the Windows directory,
        /// where all WMCE mce plugins are supposed to reside.
        /// </summary>
        private void UpdatePluginList()
            {
            // Example: a system folder of C:\WINDOWS\system32 gives c:\windows\system32\ehome, and
            // removing \system32 after lowercasing leaves c:\windows\ehome. Lowercasing first lets
            // the removal match whatever case the path had.
            string mcPath = System.Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\ehome";
            mcPath = mcPath.ToLower().Replace("\\system32", "");
            InitializePluginSelection(mcPath, "*.pcl");
            InitializePluginSelection(mcPath, "*.mcl");
            }
         
        private void InitializePluginSelection(string path, string extension)
            {
            // A null or empty result leaves the list untouched.
            ArrayList plugins = PluginLoader.LoadPluginInformation(path, extension);
 
            // get out if the list is empty
            if ((plugins == null) ||	(plugins.Count == 0))
                return;

            foreach (Plugin plugin in plugins)                 
                {
                // add a view item for this plugin
                PluginListViewItem item = new PluginListViewItem(plugin);
                if (item.Image != null)
                    {
                    _images.Images.Add(item.Image);
                    // The image was just appended, so its index is the last one in the image list.
                    item.ImageIndex = _images.Images.Count-1;
                    }
                listView1.Items.Add(item);
                }
            }
            #endregion

        private void listView1_DoubleClick(object sender, EventArgs e)
            {
            // Reuses the Launch handler, so a double-click with no selection does nothing.
            if (listView1.SelectedItems.Count > 0)
                buttonLaunchPlugin.PerformClick();
            }
        }
    }
