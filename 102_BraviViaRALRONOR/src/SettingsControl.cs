/*
 * Hosts a set of settings pages. Named child controls supply the tree, the panel that holds pages
 * and the caption panel, and a SettingsManager owns the loaded settings. LoadFile reads settings
 * files into the manager, grows the top-level window to fit the largest page, and builds a tree
 * whose node Tags hold settings indices. The manager's Selected event drives the page switch and
 * keeps the tree and caption in step. The named children must be added before LoadFile, which uses
 * them unchecked.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using BraviVia.Misc.Windows.Forms;
using BraviVia.Translation;
using BraviVia.Spezi.XmlResource;
using XmlForms.Util;

namespace BraviVia.RALRONOR
{
	public class SettingsControl : UserControl
	{
		#region private fields
		/// <summary>
		/// manages the settings classes
		/// </summary>
		private SettingsManager			m_SettingsManager;
		/// <summary>
		/// current selected settings page
		/// </summary>
		private int						m_iCurrentSettings = -1;
		private Control					m_Panel;
		private Control					m_CaptionPanel;
		private TreeView				m_TreeView;
		private ClientMouseHandler		m_ClientMouseHandler;
		/// <summary>
		/// Set while UiSelect moves the tree selection itself, so that AfterSelect does not feed
		/// that change back into the manager.
		/// </summary>
		private bool					m_bIgnoreTreeSelect = false;
		#endregion

		#region construction / deconstruction
		public SettingsControl()
		{
			m_SettingsManager = new SettingsManager(this);
			SetStyle(ControlStyles.Selectable, false);
			m_SettingsManager.Selected += new SettingsEventHandler(OnSettingsSelected);
		}
		#endregion

		#region public functions
		public static SettingsControl CreateInstance()
		{
			return (SettingsControl)XmlResourceManager.GlobalInstance.CreateObject(Global.ResourceFileName, "SettingsControl");
		}

		public void UpdateUiLanguage()
		{
			LanguageManager lm = LanguageManager.GetInstance();
			lm.ChangeLanguage(this.Language);
			lm.SetControlText(this.TopLevelControl);
			// Tree node texts come from the settings objects, not from the resource translation,
			// so they are refreshed separately afterwards.
			this.TranslateTreeNodes(this.m_TreeView.Nodes);
		}
		#endregion
		#region public properties
		public TreeView TreeView
		{
			get { return this.m_TreeView; }
		}

		public Control Panel
		{
			get { return this.m_Panel; }
		}

		public Control CaptionPanel
		{
			get { return this.m_CaptionPanel; }
		}

		public System.Globalization.CultureInfo Language
		{
			get { return this.m_SettingsManager.Language; }
			set { this.m_SettingsManager.Language = value; }
		}

		public ISettingsManager SettingsManager
		{
			get { return this.m_SettingsManager; }
		}

		public ClientMouseHandler MouseHandler
		{
			set { this.m_ClientMouseHandler = value; }
		}
		#endregion

		#region public functions
		public void LoadFile(string path)
		{
			try
			{
				string directory = Path.GetDirectoryName(path);
				if(directory == string.Empty)
					directory = ".";

				string file = Path.GetFileName(path);
				string[] files = Directory.GetFiles(directory, file);
				foreach(string name in files)
				{
					SettingsReader.LoadFile(m_SettingsManager, name);
				}
				this.AdjustFrameToFitViews();
			}
			catch(DirectoryNotFoundException)
			{
			}

			// Runs even when the directory was missing and loading and resizing were skipped, so
			// the tree shows whatever the manager already holds.
			this.FillTreeView();
		}

		public void Initialize()
		{
			m_SettingsManager.InitializePlugins();
		}

		public void Shutdown()
		{
			m_SettingsManager.ShutdownPlugins();
		}
		#endregion
		#region overrides
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded (e);
			// Children are recognised by Name from the resource. A "Tree" child that is not a
			// TreeView leaves m_TreeView null.
			switch(e.Control.Name)
			{
			case "Tree":
					{
						m_TreeView = e.Control as TreeView;
						if(m_TreeView != null)
						{
							// Each tree gets a fresh ImageList; FillTreeView puts a blank
							// placeholder at index 0 before it adds settings icons.
							m_TreeView.ImageList = new ImageList();
							m_TreeView.AfterSelect += new TreeViewEventHandler(
								m_TreeView_AfterSelect);
							m_TreeView.BeforeSelect += new TreeViewCancelEventHandler(m_TreeView_BeforeSelect);
						}
						break;
					}
					case "PropertyPanel":
					{
						m_Panel = e.Control;
						break;
					}
					case "CaptionPanel":
					{
						m_CaptionPanel = e.Control;
						break;
					}
			}
		}
		#endregion

		private void m_TreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			// Nodes with no Tag only group the path segments of settings ids, so they cannot be
			// selected.
			e.Cancel = (e.Node.Tag == null);
		}

		private void m_TreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{	
			if(m_bIgnoreTreeSelect)
				return;

			object item = e.Node.Tag;

			if(item != null)
			{											
				m_SettingsManager.SelectedIndex = (int)item;
			}
		}

		private void OnSettingsSelected(object sender, object item)
		{
			// The order matters. The old page is deactivated and hidden first. The new page then
			// gets the current language and is parented into the panel, and only after that is it
			// sized to the panel and shown.
			UiDeselect(m_iCurrentSettings);
			m_iCurrentSettings = m_SettingsManager.SelectedIndex;
			UiSetLanguage(m_iCurrentSettings);
			UiSetControlParent(m_iCurrentSettings);
			UiSelect(m_iCurrentSettings);
		}

		private void UiSetLanguage(int nIndex)
		{
			if(nIndex < 0)
				return;
           
			ISettings settings = m_SettingsManager[nIndex] as ISettings;
			if(settings == null)
				return;

			if(settings.Language != Language)
				settings.Language = Language;
		}

		private void UiSelect(int nIndex)
		{
			if(nIndex < 0)
				return;
			
			ISettings settings = m_SettingsManager[nIndex] as ISettings;
			if(settings == null)
				return;

			// No node is found when the settings has an empty id; the page is still shown.
			TreeNode node = FindNodeByIndex(m_TreeView.Nodes, nIndex);
			if(node != null)
			{
				m_bIgnoreTreeSelect = true;
				m_TreeView.SelectedNode = node;
				m_bIgnoreTreeSelect = false;
			}

			CaptionPanel captionControl = CaptionPanel as CaptionPanel;
			if(captionControl != null)
			{
				captionControl.Text = settings.Text;
				captionControl.Image = settings.GetImage(Size.Empty);
				captionControl.Invalidate();
			}

			settings.Activate();
			Control page = settings.Page;
			if(page != null)
			{
				try
				{
					// The page copies the panel's anchor and fills its client area. This matches
					// the page's coordinates when the panel is its parent, which
					// UiSetControlParent arranges for a page that had no parent.
					page.Anchor = m_Panel.Anchor;
					page.Bounds = m_Panel.ClientRectangle;
					page.Visible = true;
					m_ClientMouseHandler.AddControl(page);
				}
				catch(InvalidCastException exc)
				{
					MessageBox.Show(string.Format("Exception occurred in {0}:\n{1}", 
						exc.Source, exc.Message));
				}
			}
		}

		private void UiDeselect(int nIndex)
		{
			if(nIndex < 0)
				return;
			
			ISettings settings = m_SettingsManager[nIndex] as ISettings;
			if(settings == null)
				return;

			settings.Deactivate();

			Control page = settings.Page;
			if(page != null)
			{
				page.Visible = false;
			}
		}

		private void UiSetControlParent(int nIndex)
		{
			ISettings settings = m_SettingsManager[nIndex] as ISettings;

			if(settings == null)
				return;

			Control page = settings.Page;

			if(page == null || m_Panel == null)
				return;

			// A page is added only once; later selections find it already parented and reuse it.
			if(page.Parent == null)
				m_Panel.Controls.Add(page);
		}

		private void FillTreeView()
		{
			ImageList.ImageCollection imgColl = m_TreeView.ImageList.Images;
			Color backColor = m_TreeView.BackColor;
			// Index 0 holds a blank 16x16 image, which is the default ImageIndex, so nodes without
			// an icon show empty space; the first real icon lands at index 1.
			Image pseudoImage = new Bitmap(16, 16);
			imgColl.Add(pseudoImage);

			for(int i = 0, count = m_SettingsManager.Count; i < count; i++)
			{
				ISettings settings = m_SettingsManager[i] as ISettings;
				if(settings != null)
				{
					string id = settings.Id;
					// Settings with a null or empty Id get no tree node and can be reached only
					// through the manager, for example with Back and Next.
					if(id != null && id != string.Empty)
					{
						// Id "General.Display" yields the node "General" with a child "Display",
						// and that child is returned and tagged. Two settings with the same Id
						// share a node, and the later index overwrites the Tag.
						TreeNode node = this.SetupTreeNode(settings.Id.Split('.'));
						node.BackColor = backColor;
						if(node != null)
						{
							node.Tag = i;
							Image image = settings.GetImage(new Size(16, 16));
							if(image != null)
							{
								int index = imgColl.Count;
								node.ImageIndex = index;
								node.SelectedImageIndex = index;
								imgColl.Add(image);
							}
						}
					}
				}
			}
			TranslateTreeNodes(m_TreeView.Nodes);
			if(m_TreeView.Nodes.Count > 0)
			{
				m_TreeView.SelectedNode = m_TreeView.Nodes[0];
			}
		}

		private void TranslateTreeNodes(TreeNodeCollection coll)
		{
			// Walks the tree depth-first. Only tagged nodes are renamed, so grouping nodes keep
			// their raw id segment.
			foreach(TreeNode node in coll)
			{
				TranslateTreeNodes(node.Nodes);
				object tag = node.Tag;
				if(tag != null)
				{
					ISettings settingsNode = m_SettingsManager[(int)tag] as ISettings;
					if(settingsNode != null)
					{
						string text = settingsNode.Text;
						if(text != null)
							node.Text = text;
					}
				}					
			}
		}

		private TreeNode SetupTreeNode(string[] TreePath)
		{
			TreeNode Node = null;
			TreeNodeCollection Nodes = m_TreeView.Nodes;
			
			foreach(string path in TreePath)
			{
				Node = this.GetNode(Nodes , path);		
				Nodes =Node.Nodes;
			}
			return Node;
		}

		// Search a node in the passed node collection
		// If the node is not there add it and return it
		private TreeNode GetNode(TreeNodeCollection Nodes ,
			string NodeName)
		{
			// Matching uses the node's current Text. During FillTreeView this still holds the raw
			// id segments, because translation runs only after all nodes are built.
			foreach(TreeNode Node in Nodes)
			{
				if(Node.Text == NodeName)
					return Node;
			}

			TreeNode NewNode = new TreeNode(NodeName);
			Nodes.Add(NewNode);
			return NewNode;
		}

		private void AdjustFrameToFitViews()
		{
			// Width and height maxima are taken separately, so MinSizes of 300x200 and 250x400
			// give 300x400.
			Size newSize = new Size(0, 0);
			
			foreach(object obj in this.m_SettingsManager)
			{
				ISettings settings = obj as ISettings;
				if(settings != null)
				{
					Size minSize = settings.MinSize;
					if(newSize.Width < minSize.Width)
						newSize.Width = minSize.Width;

					if(newSize.Height < minSize.Height)
						newSize.Height = minSize.Height;
				}
			}

			// With a 280x350 panel the delta is 20x50 and the window grows by that much. Negative
			// components are ignored, so the window never shrinks here.
			Size sizeDelta = newSize - this.Panel.Size;

			Control ctrl = this.TopLevelControl;
			if(sizeDelta.Width > 0)
				ctrl.Width += sizeDelta.Width;

			if(sizeDelta.Height > 0)
				ctrl.Height += sizeDelta.Height;

			// resize the size of the page if frame is to large
			try
			{
				System.Windows.Forms.Form form = (System.Windows.Forms.Form)ctrl;

				// The enlarged size becomes the minimum, so the user cannot shrink the window
				// below the largest page.
				form.MinimumSize = ctrl.Size;
				Rectangle workingArea = Screen.GetWorkingArea(form);
				if(form.Bottom > workingArea.Bottom)
					form.Top = 0;

				if(form.Right > workingArea.Right)
					form.Left = 0;
			}
			catch
			{
			}
		}

		private static TreeNode FindNodeByIndex(TreeNodeCollection nodes, int nIndex)
		{
			// Pre-order search: a node's own Tag is checked before its children, and the first
			// match wins.
			foreach(TreeNode node in nodes)
			{
				object tag = node.Tag;
				if(tag != null && (int)tag == nIndex)
				{
					return node;
				}

				TreeNode returnNode = FindNodeByIndex(node.Nodes, nIndex);
				if(returnNode != null)
				{
					return returnNode;
				}
			}

			return null;
		}
	}
}
