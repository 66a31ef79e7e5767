/*
 * Lists each file import/export component that the plugin manager returns in a tree, placing it
 * under a translated category node when it has a category and adding one child node per subset.
 * Selecting a leaf node shows a translated description and enables the Import and Export buttons.
 * Those buttons open a file dialog and pass the chosen path and the node's subset to the
 * component. Each activation re-translates the texts, rebuilds the tree and refreshes the button
 * state, and the layout handler repositions the controls whenever the panel is resized.
 */
using System;
using Elreno.Spezi.Controls;
using BraviVia.PMC.Base;
using BraviVia.PMC.Settings.Base.Controls;
using System.Collections;
using BraviVia.PMC.Settings.Channel.Editor;
using BraviVia.PMC.Settings.Channel.Favourites;

namespace BraviVia.PMC.Settings.ImportExport
{
	public class ImportExportPanel : SettingsPanel
	{
		#region Subclasses

		/// <summary>
		/// Tree node bound to one component and, optionally, one of its subsets; a null subset
		/// means the node stands for the whole component.
		/// </summary>
		private class IOComponentTreeNode : System.Windows.Forms.TreeNode
		{
			private IFileIOComponent _iocomponent;
			private string _subset;

			public IOComponentTreeNode(IFileIOComponent iocomponent)
			{
				Text = Global.Translated(iocomponent.Name);
				_iocomponent = iocomponent;
				_subset = null;
			}

			/// <summary>
			/// The label is the subset followed by the component's description in parentheses when
			/// there is one, e.g. subset "A" with description "x" gives "A (x)"; the combined
			/// string then goes through translation.
			/// </summary>
			public IOComponentTreeNode(IFileIOComponent iocomponent, string subset)
			{
				string description = iocomponent.GetSubSetDescription(subset);
				if(description != null)
					description = " (" + description + ")";
				Text = Global.Translated(subset + description);
				_iocomponent = iocomponent;
				_subset = subset;
			}

			public IFileIOComponent IOComponent { get { return _iocomponent; } }
			public string SubSet { get { return _subset; } }
		}

		#endregion

		#region Controls and member variables
		private BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelGeneral;
		private System.Windows.Forms.TreeView treeViewIOComponents;
		private System.Windows.Forms.Label labelDescription;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonExport;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonImport;
		private System.ComponentModel.IContainer components = null;
		#endregion

		public ImportExportPanel()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		public override void OnActivated()
		{
			base.OnActivated();

			Translate();
			UpdateIOComponentList();
			// Called with null arguments because the handler reads only the tree's current
			// selection, so the label and buttons match the freshly rebuilt tree.
			treeViewIOComponents_AfterSelect(null, null);
		}

		private void Translate()
		{
			panelGeneral.Translate("ImportExport.");

			pcleButtonExport.Text	= Global.Translated("ImportExport.pcleButtonExport.Text");
			pcleButtonImport.Text	= Global.Translated("ImportExport.pcleButtonImport.Text");
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ImportExportPanel));
			this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
			this.treeViewIOComponents = new System.Windows.Forms.TreeView();
			this.labelDescription = new System.Windows.Forms.Label();
			this.pcleButtonExport = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleButtonImport = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.SuspendLayout();
			// 
			// panelGeneral
			// 
			this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(616, 68);
			this.panelGeneral.TabIndex = 8;
			// 
			// treeViewIOComponents
			// 
			this.treeViewIOComponents.ImageIndex = -1;
			this.treeViewIOComponents.Location = new System.Drawing.Point(8, 72);
			this.treeViewIOComponents.Name = "treeViewIOComponents";
			this.treeViewIOComponents.SelectedImageIndex = -1;
			this.treeViewIOComponents.Size = new System.Drawing.Size(600, 216);
			this.treeViewIOComponents.TabIndex = 9;
			this.treeViewIOComponents.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewIOComponents_AfterSelect);
			// 
			// labelDescription
			// 
			this.labelDescription.Location = new System.Drawing.Point(8, 296);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(600, 72);
			this.labelDescription.TabIndex = 10;
			this.labelDescription.Text = "label1";
			// 
			// pcleButtonExport
			// 
			this.pcleButtonExport.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonExport.ClickSound = "";
			this.pcleButtonExport.ControlID = "";
			this.pcleButtonExport.DoubleBuffer = false;
			this.pcleButtonExport.GotFocusSound = "";
			this.pcleButtonExport.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonExport.ImageDisabled")));
			this.pcleButtonExport.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonExport.ImageDown")));
			this.pcleButtonExport.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonExport.ImageMouseOver")));
			this.pcleButtonExport.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonExport.ImageNormal")));
			this.pcleButtonExport.ImageStretch = true;
			this.pcleButtonExport.Location = new System.Drawing.Point(480, 384);
			this.pcleButtonExport.LostFocusSound = "";
			this.pcleButtonExport.Name = "pcleButtonExport";
			this.pcleButtonExport.Selectable = true;
			this.pcleButtonExport.Size = new System.Drawing.Size(126, 29);
			this.pcleButtonExport.TabIndex = 12;
			this.pcleButtonExport.Text = "pcleButton2";
			this.pcleButtonExport.ToolTip = "";
			this.pcleButtonExport.Click += new System.EventHandler(this.pcleButtonExport_Click);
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
			this.pcleButtonImport.Location = new System.Drawing.Point(344, 384);
			this.pcleButtonImport.LostFocusSound = "";
			this.pcleButtonImport.Name = "pcleButtonImport";
			this.pcleButtonImport.Selectable = true;
			this.pcleButtonImport.Size = new System.Drawing.Size(126, 29);
			this.pcleButtonImport.TabIndex = 13;
			this.pcleButtonImport.Text = "pcleButton2";
			this.pcleButtonImport.ToolTip = "";
			this.pcleButtonImport.Click += new System.EventHandler(this.pcleButtonImport_Click);
			// 
			// ImportExportPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.pcleButtonImport);
			this.Controls.Add(this.pcleButtonExport);
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.treeViewIOComponents);
			this.Controls.Add(this.panelGeneral);
			this.Name = "ImportExportPanel";
			this.Size = new System.Drawing.Size(616, 424);
			this.ResumeLayout(false);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ImportExportPanel_Layout);

		}
		#endregion

		/// <summary>
		/// Only a component node with no children counts as a selection: a component with subsets
		/// acts as a group, so only its subset nodes enable the buttons, and category nodes are
		/// plain TreeNodes that fail the type check.
		/// </summary>
		private void treeViewIOComponents_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (treeViewIOComponents.SelectedNode is IOComponentTreeNode && treeViewIOComponents.SelectedNode.Nodes.Count == 0)
			{
				IOComponentTreeNode node = (IOComponentTreeNode)treeViewIOComponents.SelectedNode;
				// Categorised components share a category template formatted with the translated
				// component name as {0} and, for subset nodes, the subset text as {1};
				// uncategorised components use their own description key.
				if (node.IOComponent.Category != null)
				{
					string desc;
					if (node.SubSet != null)
					{
						string subsetExtra = node.IOComponent.GetSubSetDescription(node.SubSet);
						if(subsetExtra != null)
							subsetExtra = " (" + subsetExtra + ")";
						string subset = node.SubSet + subsetExtra;
						desc = string.Format(Global.Translated(node.IOComponent.Category + ".Description.Subset"), Global.Translated(node.IOComponent.Name),	subset);
					}
					else
						desc = string.Format(Global.Translated(node.IOComponent.Category + ".Description"), Global.Translated(node.IOComponent.Name));
					labelDescription.Text = desc;
				}
				else
					labelDescription.Text = Global.Translated(node.IOComponent.Name + ".Description");
				pcleButtonExport.Enabled = true;
				pcleButtonImport.Enabled = true;
			}
			else
			{
				labelDescription.Text = Global.Translated("ImportExport.NoComponentSelected.Description");
				pcleButtonExport.Enabled = false;
				pcleButtonImport.Enabled = false;
			}
		}

		/// <summary>
		/// After a confirmed dialog, the channel editor and favourites panels are reset even when
		/// Import throws, so they reload whatever state the import left behind.
		/// </summary>
		private void pcleButtonImport_Click(object sender, System.EventArgs e)
		{
			if (treeViewIOComponents.SelectedNode is IOComponentTreeNode) 
			{
				IOComponentTreeNode node = (IOComponentTreeNode)treeViewIOComponents.SelectedNode;
				System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
				dlg.Multiselect = false;
				dlg.RestoreDirectory = true;
				dlg.DefaultExt = ".xml";
				dlg.FilterIndex = 0;
				dlg.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
				if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					try
					{
						// Any exception is caught and reported only through a translated error
						// box; the exception details are not shown.
						node.IOComponent.Import(dlg.FileName, node.SubSet);
					}
					catch
					{
						MessageBox.Show(Global.Translated("ImportExport.ImportError.Description"), Global.Translated("ImportExport.ImportError.Title"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					}
					EditorPanel.ResetChannels();
					FavouritesPanel.ResetChannels();
				}
			}
		}

		private void pcleButtonExport_Click(object sender, System.EventArgs e)
		{
			if (treeViewIOComponents.SelectedNode is IOComponentTreeNode) 
			{
				IOComponentTreeNode node = (IOComponentTreeNode)treeViewIOComponents.SelectedNode;
				System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
				dlg.RestoreDirectory = true;
				dlg.AddExtension = true;
				dlg.DefaultExt = ".xml";
				dlg.FilterIndex = 0;
				dlg.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
				if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					try
					{
						string filePath = dlg.FileName;
						string ext = System.IO.Path.GetExtension(filePath);
						// ".xml" is appended only when the chosen name has no extension at all, so
						// "list" becomes "list.xml" but "list.txt" is kept.
						if(ext == null || ext == string.Empty)
							filePath += ".xml";
						node.IOComponent.Export(filePath, node.SubSet);
					}
					catch
					{
						MessageBox.Show(Global.Translated("ImportExport.ExportError.Description"), Global.Translated("ImportExport.ExportError.Title"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the tree from scratch; a null component list leaves it empty.
		/// </summary>
		private void UpdateIOComponentList()
		{
			treeViewIOComponents.Nodes.Clear();
			ArrayList components = PluginManager.Instance.FindComponents(typeof(IFileIOComponent));
			if (components == null)
				return;
			foreach (IFileIOComponent component in components)
			{
				// Find/add global category if any
				System.Windows.Forms.TreeNodeCollection nodes = treeViewIOComponents.Nodes;
				if (component.Category != null)
				{
					string category = Global.Translated(component.Category);
					// The category lookup compares translated text across the whole tree
					// recursively, so the first node at any depth with matching text is reused.
					System.Windows.Forms.TreeNode node = GetTreeNode(treeViewIOComponents.Nodes, category);
					if (node == null)
					{
						node = new System.Windows.Forms.TreeNode(category);
						treeViewIOComponents.Nodes.Add(node);
					}

					// The component node goes under its category node, or at the root when there
					// is no category.
					nodes = node.Nodes;
				}

				IOComponentTreeNode ioNode = new IOComponentTreeNode(component);
				nodes.Add(ioNode);
				string[] subsets = component.SubSets;
				if (subsets != null)
				{
					foreach (string subset in subsets)
						ioNode.Nodes.Add(new IOComponentTreeNode(component, subset));
				}
			}
		}

		/// <summary>
		/// Depth-first, pre-order search by node text; returns null when nothing matches.
		/// </summary>
		private System.Windows.Forms.TreeNode GetTreeNode(System.Windows.Forms.TreeNodeCollection nodes, string name)
		{
			foreach (System.Windows.Forms.TreeNode node in nodes)
			{
				if (node.Text == name)
					return node;
				System.Windows.Forms.TreeNode child = GetTreeNode(node.Nodes, name);
				if (child != null)
					return child;
			}
			return null;
		}

		/// <summary>
		/// Order matters: the label is placed relative to the Export button's top, and the tree's
		/// height depends on the label's top. With a 616x424 client area and 126x29 buttons, Export
		/// goes to (480,385) and Import to (344,385). The 72-high label's top is 385-10-72=303, and
		/// the tree starts at 68+10=78 with height 303-78-10=215.
		/// </summary>
		private void ImportExportPanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			panelGeneral.Location = new System.Drawing.Point(0, 0);
			panelGeneral.Size = new System.Drawing.Size(ClientSize.Width, panelGeneral.Height);

			pcleButtonExport.Location = new System.Drawing.Point(ClientSize.Width - pcleButtonExport.Width - 10, ClientSize.Height - pcleButtonExport.Height - 10);
			pcleButtonImport.Location = new System.Drawing.Point(pcleButtonExport.Left - pcleButtonExport.Width - 10, ClientSize.Height - pcleButtonImport.Height - 10);

			labelDescription.Size = new System.Drawing.Size(ClientSize.Width - 20, labelDescription.Height);
			labelDescription.Location = new System.Drawing.Point(10, pcleButtonExport.Top - 10 - labelDescription.Height);
			
			treeViewIOComponents.Location = new System.Drawing.Point(10, panelGeneral.Bottom + 10);
			treeViewIOComponents.Size = new System.Drawing.Size(ClientSize.Width - 20, labelDescription.Top - treeViewIOComponents.Top - 10);
		}
	}
}
