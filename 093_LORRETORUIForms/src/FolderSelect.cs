/*
 * Shows a folder picker: a tree of the logical drives whose folders are listed lazily, one level
 * ahead of what is expanded, plus a recursive check box and an optional filter combo built from a
 * pipe-separated string. Setting SelectedPath walks the tree from the drive down, refilling each
 * matching node's children, and selects the last one while a flag keeps BeforeExpand from
 * rebuilding an ancestor. Ok stores the selected node in pickedNode before closing. Node paths
 * come from TreeNode.FullPath with doubled separators collapsed.
 */
using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using LORRETOR.Logging;

namespace LORRETOR.UI.Forms
{
	public class FolderSelect : System.Windows.Forms.Form
	{
        #region Variables
		private System.Windows.Forms.TreeView foldersTreeView;
		private System.Windows.Forms.ImageList lstFolderImages;
		private System.Windows.Forms.Button okBtn;
		private System.Windows.Forms.Button cancelBtn;
		private System.Windows.Forms.CheckBox cbxRecursive;
		private System.Windows.Forms.Label lblBrowse;
		private System.Windows.Forms.ComboBox cmbxFilter;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Set by SetCurrentPath around a selection and cleared after it or by AfterSelect; while
		/// set, expanding a node leaves its children as they are.
		/// </summary>
		private bool surpressBeforeExpandEvent = false;
		/// <summary>
		/// Alternating caption and pattern entries separated by '|'; empty hides the combo and its
		/// label.
		/// </summary>
		private string currentFilter = String.Empty;
		/// <summary>
		/// Node that was selected when Ok was clicked; only okBtn_Click assigns it.
		/// </summary>
		private TreeNode pickedNode;
        #endregion Variables

        #region Construction
        public FolderSelect()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Needs foldersTreeView, which InitializeComponent creates, so it must come second.
            InitializeTree();
        }
        #endregion Construction

        #region Properties
		public string SelectedPath
		{
			get
			{
				// Once the closed dialog's handle is gone, Mono's tree answers SelectedNode with the node selected
				// before the handle was made, so the node picked with Ok is kept.
				TreeNode selectedNode = foldersTreeView.IsHandleCreated ? foldersTreeView.SelectedNode : pickedNode;
				if (selectedNode != null)
				{
                    return PathOf(selectedNode);
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
                // A path that does not exist, or whose parts are not found in the tree, is logged
                // and leaves the selection unchanged.
                SetCurrentPath(value);
            }
		}

		public string Title
		{
			get
			{
				return this.Text;
			}
			set
			{
				this.Text = value;
			}
		}

		public string RecursiveCaption
		{
			get
			{
				return cbxRecursive.Text;
			}
			set
			{
				cbxRecursive.Text = value;
			}
		}

		public string BrowseCaption 
		{
			get
			{				
				return lblBrowse.Text;
			}
			set
			{
				lblBrowse.Text = value;
			}
		}

		public bool RecursiveSelection
		{
			get
			{
				return cbxRecursive.Checked;
			}
			set
			{
				cbxRecursive.Checked = value;
			}
		}
		
		public string Filter
		{
			get
			{
				return currentFilter;
			}
			set
			{
				currentFilter = value;
				// The combo is rebuilt at once and its first entry selected, so an attached
				// FilterIndexChanged handler may run during this assignment.
				UpdateFilterData();
			}
		}

		public int FilterIndex
		{
			get
			{
				// One-based: the second combo entry gives 2, and with no entry selected (index -1)
				// the result is 0.
				return cmbxFilter.SelectedIndex + 1;
			}
			set
			{
				cmbxFilter.SelectedIndex = value - 1;
			}
		}
        #endregion Properties

        #region Public events
        /// <summary>
        /// Raised with the combo as sender whenever its selected index changes.
        /// </summary>
        public EventHandler FilterIndexChanged;
        #endregion Public events

        #region Destruction
        protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
        #endregion Destruction

        #region Private methods
		#region WinForms highlights
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FolderSelect));
            this.foldersTreeView = new System.Windows.Forms.TreeView();
            this.lstFolderImages = new System.Windows.Forms.ImageList(this.components);
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.cbxRecursive = new System.Windows.Forms.CheckBox();
            this.lblBrowse = new System.Windows.Forms.Label();
            this.cmbxFilter = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // foldersTreeView
            // 
            this.foldersTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.foldersTreeView.ImageList = this.lstFolderImages;
            this.foldersTreeView.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.foldersTreeView.Location = new System.Drawing.Point(16, 56);
            this.foldersTreeView.Name = "foldersTreeView";
            this.foldersTreeView.SelectedImageIndex = 1;
            this.foldersTreeView.Size = new System.Drawing.Size(332, 200);
            this.foldersTreeView.TabIndex = 0;
            this.foldersTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnFoldersTreeViewAfterSelect);
            this.foldersTreeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnFoldersTreeViewBeforeExpand);
            // 
            // lstFolderImages
            // 
            this.lstFolderImages.ImageSize = new System.Drawing.Size(16, 16);
            this.lstFolderImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("lstFolderImages.ImageStream")));
            this.lstFolderImages.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // okBtn
            // 
            this.okBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBtn.Location = new System.Drawing.Point(192, 296);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 24);
            this.okBtn.TabIndex = 6;
            this.okBtn.Text = "&Ok";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(272, 296);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 24);
            this.cancelBtn.TabIndex = 8;
            this.cancelBtn.Text = "&Cancel";
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // cbxRecursive
            // 
            this.cbxRecursive.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxRecursive.Checked = true;
            this.cbxRecursive.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxRecursive.Location = new System.Drawing.Point(16, 16);
            this.cbxRecursive.Name = "cbxRecursive";
            this.cbxRecursive.Size = new System.Drawing.Size(332, 24);
            this.cbxRecursive.TabIndex = 10;
            this.cbxRecursive.Text = "Recurse";
            // 
            // lblBrowse
            // 
            this.lblBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblBrowse.Location = new System.Drawing.Point(16, 264);
            this.lblBrowse.Name = "lblBrowse";
            this.lblBrowse.Size = new System.Drawing.Size(96, 16);
            this.lblBrowse.TabIndex = 11;
            this.lblBrowse.Text = "Browse for:";
            this.lblBrowse.Visible = false;
            // 
            // cmbxFilter
            // 
            this.cmbxFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbxFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxFilter.Location = new System.Drawing.Point(112, 264);
            this.cmbxFilter.Name = "cmbxFilter";
            this.cmbxFilter.Size = new System.Drawing.Size(232, 21);
            this.cmbxFilter.TabIndex = 12;
            this.cmbxFilter.Visible = false;
            this.cmbxFilter.SelectedIndexChanged += new System.EventHandler(this.cmbxFilter_SelectedIndexChanged);
            // 
            // FolderSelect
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(360, 334);
            this.Controls.Add(this.cmbxFilter);
            this.Controls.Add(this.lblBrowse);
            this.Controls.Add(this.cbxRecursive);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.foldersTreeView);
            this.DockPadding.All = 6;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(230, 300);
            this.Name = "FolderSelect";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);

		}
		#endregion WinForms highlights

		#region Logic
		private void InitializeTree()
		{
			foldersTreeView.Nodes.Clear();
			// The nodes' paths are joined with the system's separator (the tree's own is the Windows one), so that
			// SelectedPath and AddSubfolders collapse the one doubled after a drive's root.
			foldersTreeView.PathSeparator = Path.DirectorySeparatorChar.ToString();
			
			string[] drives = Directory.GetLogicalDrives();
			TreeNode driveNode;
			foreach(string drive in drives)
			{
				driveNode = new TreeNode(drive);
				foldersTreeView.Nodes.Add(driveNode);
				// Each drive gets only its first level of folders, enough for the tree to show an
				// expand mark; a drive that is missing or denied is removed again.
				AddSubfolders(driveNode, false);
			}
		}

		/// <summary>
		/// Looks among aNode's children, or the root nodes when aNode is null, for the first whose
		/// text equals aNodeName exactly, refills its children one level deep and returns it;
		/// returns null when nothing matches.
		/// </summary>
		private TreeNode AddSubfolders(TreeNode aNode, string aNodeName)
		{
		#region recursive AddSubfolders(aNode, aNodeName)
			TreeNode foundNode = null;
			TreeNodeCollection nodeCollection = aNode == null ? foldersTreeView.Nodes : aNode.Nodes;
			foreach(TreeNode node in nodeCollection)
			{
				if(node.Text.Equals(aNodeName))
				{
					AddSubfolders(node, true);
					foundNode = node;
					break;
				}			
			}
			return foundNode;
		#endregion recursive AddSubfolders(aNode, aNodeName)
		}

		/// <summary>The node's folder, also for the tree's folder scan: "//tmp" would be a UNC path to Mono.</summary>
		private static string PathOf(TreeNode aNode)
		{
			// Example on Windows: drive "C:\" with child "Data" gives FullPath "C:\\Data", which
			// becomes "C:\Data".
			return aNode.FullPath.Replace(String.Format("{0}{0}", Path.DirectorySeparatorChar), String.Format("{0}", Path.DirectorySeparatorChar));
		}

		/// <summary>
		/// Existing children are cleared first so the node reflects the disk now; with
		/// scanChildSubfolders each new child also gets its own children, so it can show an expand
		/// mark. A folder that is gone or denied removes the node; any other failure is logged and
		/// keeps whatever children were added before it.
		/// </summary>
		private void AddSubfolders(TreeNode aNode, bool scanChildSubfolders)
		{
			if (aNode.Nodes.Count > 0)
				aNode.Nodes.Clear();			
			
			try
			{
				DirectoryInfo dirInfo = new DirectoryInfo(PathOf(aNode));
				if (!dirInfo.Exists)
				{
					aNode.Remove();
					return;
				}
				
				TreeNode subfolderNode;
				DirectoryInfo[] subFolders = dirInfo.GetDirectories();
				foreach(DirectoryInfo subfolder in subFolders)
				{
					subfolderNode = new TreeNode(subfolder.Name);
					aNode.Nodes.Add(subfolderNode);

					if(scanChildSubfolders)
					{
						AddSubfolders(subfolderNode, false);
					}
				}
			}
			catch(UnauthorizedAccessException ex)
			{
                Logger.GetLogger().Error("Cannot access the path", ex);
				aNode.Remove();
			}
			catch(Exception ex)
			{
                Logger.GetLogger().Error("The following exception has occured when loading folders", ex);
			}
		}

		private void OnFoldersTreeViewBeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			if (surpressBeforeExpandEvent == true)
			{
				return;
			}
			else
			{
				// Expanding refills the node's children and their children, keeping the tree one
				// level ahead of what is visible.
				AddSubfolders(e.Node, true);
			}
		}

		private void cancelBtn_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			// Only the tree's selection is dropped here; pickedNode keeps whatever Ok stored.
			foldersTreeView.SelectedNode = null;
			this.Close();
		}

		private void okBtn_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			// Taken before Close, while the tree still answers SelectedNode.
			pickedNode = foldersTreeView.SelectedNode;
			this.Close();
		}

		private void OnFoldersTreeViewAfterSelect(object sender, TreeViewEventArgs e)
		{
			surpressBeforeExpandEvent = false;
		}

		private void cmbxFilter_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(FilterIndexChanged != null)
			{
				FilterIndexChanged(sender, e);
			}
		}

		private void SetCurrentPath(string value)
		{
            // Example: "C:\Data\" becomes "C:\Data", so Split yields no empty last part.
            if (value.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
				value = value.Substring(0, value.Length - 1);
			}

            if (Directory.Exists(value) == false)
            {
                Logger.GetLogger().Error(String.Format("The folder '{0}' to be selected does't exist", value));
                return;
			}

            // "C:\Data" splits into "C:" and "Data", and the first becomes "C:\" to match the
            // drive node's text; on Unix "/tmp" splits into "" and "tmp", and the first becomes
            // "/".
            string[] directories = value.Split(Path.DirectorySeparatorChar);
			
			if (directories.Length > 0)
			{
				// this is a windows OS assumption, the drive is at the beginning and in the form of X:
                directories[0] += Path.DirectorySeparatorChar;
			}
			
			TreeNode foundNode = null;
			for (int item = 0; item < directories.Length; item++)
			{
				// Each match has its children refilled, so the next part can be found beneath it.
				foundNode = AddSubfolders(foundNode, directories[item]);
				if (foundNode == null)
				{
                    Logger.GetLogger().Error(String.Format("The folder '{0}' cannot be selected", value));
					return;
				}
			}
			// Set before selecting so that any BeforeExpand raised while the node is brought into
			// view does not clear and rebuild an ancestor's children, which would drop the node
			// being selected. The flag is cleared again once the selection has been made; before the
			// tree has its handle the node is brought into view only when the handle is made, and
			// AfterSelect clears the flag then.
			surpressBeforeExpandEvent = true;
			foldersTreeView.SelectedNode = foundNode;
			if (foldersTreeView.IsHandleCreated)
			{
				surpressBeforeExpandEvent = false;
			}
		}

        private void UpdateFilterData()
		{
			cmbxFilter.Items.Clear();
			if(currentFilter == String.Empty)
			{
				cmbxFilter.Visible = lblBrowse.Visible = false;
				return;
			}
			
			cmbxFilter.Visible = lblBrowse.Visible = true;
			// Example: "Text|*.txt|All|*.*" gives entries "Text" with value "Text|*.txt" and "All"
			// with value "All|*.*"; odd positions are only read as the pattern of the part before
			// them.
			string[] items = currentFilter.Split('|');
			for (int item = 0; item < items.Length; item++) 
			{
				if (item % 2 == 0)
				{
					// this item is data to be added in the combo box
					cmbxFilter.Items.Add(new ListItem(items[item], items[item] + '|' + items[item + 1]));
				}
			}

			if (cmbxFilter.Items.Count > 0) 
			{
				cmbxFilter.SelectedIndex = 0;
			}
		}
        #endregion Logic
        #endregion Private methods

        #region private US specific classes
        /// <summary>
        /// The combo shows Text through ToString, while Value holds the caption and pattern joined
        /// by '|'.
        /// </summary>
        private class ListItem
        {
            #region Variables
            private string text;
            private string value;
            #endregion Variables

            #region Construction
            public ListItem(string aText, string aValue)
            {
                this.text = aText;
                this.value = aValue;
            }
            #endregion Construction

            #region Properties
            public string Text
            {
                get
                {
                    return text;
                }
            }

            public string Value
            {
                get
                {
                    return value;
                }
            }
            #endregion Properties

            #region Overrides
            public override string ToString()
            {
                return text;
            }
            #endregion Overrides
        }
        #endregion US specific classes
    }
}
