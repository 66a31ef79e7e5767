/*
 * Builds a settings dialog from the components that Base.PluginManager finds, shown in a sorted
 * tree grouped by the category of each component's "Settings" property. Selecting a node shows a
 * PropertyEditor.PropertyPage for that node's component in the content panel. Ok, Cancel and Reset
 * walk the whole tree depth-first and call Apply, Restore or Reset by reflection on each
 * component's Settings object. The tree is filled once in the constructor, after
 * InitializeComponent has created the controls, and the Layout handler keeps the controls fitted
 * to the window as it resizes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Tools.SamplePlayer
{
	public class SettingsWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Tree node that carries a component; a null Component marks a category node that only
		/// groups others.
		/// </summary>
		private class ComponentTreeNode : TreeNode
		{
			private object _component;
			public ComponentTreeNode(string name, object component):base(name)
			{
				_component=component;
			}
			public object Component
			{
				get{return _component;}
				set{_component=value;}
			}
		}
	
		private System.Windows.Forms.TreeView treeViewComponents;
		private System.Windows.Forms.Panel panelContent;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Label labelTitle;
		private System.Windows.Forms.Button buttonReset;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.ImageList imageListTitleImages;

		public SettingsWindow()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Needs treeViewComponents to exist, so it must stay after InitializeComponent.
			UpdateComponentsView();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SettingsWindow));
			this.treeViewComponents = new System.Windows.Forms.TreeView();
			this.panelContent = new System.Windows.Forms.Panel();
			this.labelTitle = new Label();
			this.buttonReset = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
			this.buttonCancel = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
			this.buttonOk = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
			this.imageListTitleImages = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// treeViewComponents
			// 
			this.treeViewComponents.ImageIndex = -1;
			this.treeViewComponents.Location = new System.Drawing.Point(8, 8);
			this.treeViewComponents.Name = "treeViewComponents";
			this.treeViewComponents.SelectedImageIndex = -1;
			this.treeViewComponents.Size = new System.Drawing.Size(200, 440);
			this.treeViewComponents.Sorted = true;
			this.treeViewComponents.TabIndex = 0;
			this.treeViewComponents.AfterSelect += new TreeViewEventHandler(this.treeViewComponents_AfterSelect);
			// 
			// panelContent
			// 
			this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelContent.Location = new System.Drawing.Point(280, 48);
			this.panelContent.Name = "panelContent";
			this.panelContent.Size = new System.Drawing.Size(504, 400);
			this.panelContent.TabIndex = 1;
			// 
			// labelTitle
			// 
			this.labelTitle.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.labelTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.Location = new System.Drawing.Point(280, 8);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(504, 40);
			this.labelTitle.TabIndex = 2;
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonReset
			// 
			this.buttonReset.Location = new System.Drawing.Point(704, 472);
			this.buttonReset.Name = "buttonReset";
			this.buttonReset.TabIndex = 3;
			this.buttonReset.Text = "Reset";
			this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(616, 472);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(528, 472);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 24);
			this.buttonOk.TabIndex = 5;
			this.buttonOk.Text = "Ok";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// imageListTitleImages
			// 
			this.imageListTitleImages.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListTitleImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTitleImages.ImageStream")));
			// the ImageListStreamer resource cannot be made under Mono: blank placeholders stand in for the list's images
			if (this.imageListTitleImages.Images.Count == 0) this.imageListTitleImages.Images.AddRange(new System.Drawing.Image[] { new System.Drawing.Bitmap(16, 16), new System.Drawing.Bitmap(16, 16), new System.Drawing.Bitmap(16, 16) });
			this.imageListTitleImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// SettingsWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 510);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonReset);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.panelContent);
			this.Controls.Add(this.treeViewComponents);
			this.MinimumSize = new System.Drawing.Size(400, 200);
			this.Name = "SettingsWindow";
			this.Text = "SettingsWindow";
			this.Layout += new LayoutEventHandler(this.SettingsWindow_Layout);
			this.ResumeLayout(false);

		}
		#endregion

		private void SettingsWindow_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			int formWidth=this.ClientSize.Width;
			int formHeight=this.ClientSize.Height;
			// Buttons are laid out right to left from the bottom-right corner with 10 px gaps,
			// each one placed against the left edge of the previous one.
			buttonReset.Location=new Point(formWidth - 10 - buttonReset.Width, formHeight - 10 - buttonReset.Height);
			buttonCancel.Location=new Point(buttonReset.Left - 10 - buttonCancel.Width , formHeight - 10 - buttonCancel.Height);
			buttonOk.Location=new Point(buttonCancel.Left - 10 - buttonOk.Width , formHeight - 10 - buttonCancel.Height);

			treeViewComponents.Location = new Point(10, 10);
			// The tree ends 30 px above the Ok button; with a client height of 510 and buttons 24
			// high, Ok's top is 476, so the tree is 446 high and ends at 456.
			treeViewComponents.Size= new Size(treeViewComponents.Width , buttonOk.Top-30);
			labelTitle.Location=new Point(treeViewComponents.Right + 10, treeViewComponents.Top);
			labelTitle.Size=new Size(formWidth - labelTitle.Left - 10, labelTitle.Height);
			panelContent.Location=new Point(labelTitle.Left, labelTitle.Bottom);
			// The panel fills the space under the title down to the tree's bottom, so the right
			// column lines up with the tree.
			panelContent.Size=new Size(labelTitle.Width, treeViewComponents.Bottom - labelTitle.Bottom);
			panelContent.Layout+=new LayoutEventHandler(panelContent_Layout);
		}
		private void panelContent_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			// Stretches each hosted control, in practice the single property page, over the whole
			// panel client area.
			foreach (Control control in panelContent.Controls)
			{
				control.Location=new Point(0,0);
				control.Size=panelContent.ClientSize;
			}

		}
		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			// Settings are applied before closing; Cancel restores them instead.
			ApplyNodes(treeViewComponents.Nodes);
			this.Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			RestoreNodes(treeViewComponents.Nodes);
			this.Close();
		}

		private void buttonReset_Click(object sender, System.EventArgs e)
		{
			ResetNodes(treeViewComponents.Nodes);
			// to update the UI
			treeViewComponents_AfterSelect(null, null);
		}

		#region Internals
		private void treeViewComponents_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			ComponentTreeNode node=treeViewComponents.SelectedNode as ComponentTreeNode;
			// Clearing first means a category node or no selection leaves the panel empty.
			panelContent.Controls.Clear();
			UpdateTitle(node);
			if(node==null) return;
			if(node.Component==null) return;
			PropertyEditor.PropertyPage propertyPage=new PropertyEditor.PropertyPage();
			propertyPage.EnableComponent=false;
			propertyPage.CurrentObject=node.Component;
			panelContent.SuspendLayout();
			panelContent.Controls.Add(propertyPage);
			// Resuming layout runs panelContent_Layout, which sizes the new page to fill the
			// panel.
			panelContent.ResumeLayout(true);
		}

		private void UpdateTitle(ComponentTreeNode node)
		{
			if(node==null)
			{
				labelTitle.Text="no node selected";
				// Image 2 stands for no selection, 1 for a category node and 0 for a node with a
				// component.
				labelTitle.Image=imageListTitleImages.Images[2];
			}
			else if(node.Component==null)
			{
				labelTitle.Text=node.Text;
				labelTitle.Image=imageListTitleImages.Images[1];
			}
			else
			{
				labelTitle.Text=node.Text;
				labelTitle.Image=imageListTitleImages.Images[0];
			}
		}
		private void ApplyNodes(TreeNodeCollection nodes)
		{
			foreach(TreeNode node in nodes)
			{
				// Children are handled before their parent node.
				ApplyNodes(node.Nodes);
				if(node is ComponentTreeNode)
				{
					object component=(node as ComponentTreeNode).Component;
					if(component!=null)
						CallMethod(component, "Apply");
				}
			}
		}
		private void RestoreNodes(TreeNodeCollection nodes)
		{
			foreach(TreeNode node in nodes)
			{
				RestoreNodes(node.Nodes);
				if(node is ComponentTreeNode)
				{
					object component=(node as ComponentTreeNode).Component;
					if(component!=null)
						CallMethod(component, "Restore");
				}
			}
		}
		private void ResetNodes(TreeNodeCollection nodes)
		{
			foreach(TreeNode node in nodes)
			{
				ResetNodes(node.Nodes);
				if(node is ComponentTreeNode)
				{
					object component=(node as ComponentTreeNode).Component;
					if(component!=null)
						CallMethod(component, "Reset");
				}
			}
		}
		/// <summary>
		/// Any exception from the lookup or the invoked method is swallowed, so one failing
		/// component does not stop the walk over the rest. The method is looked up by public name
		/// and invoked with no arguments.
		/// </summary>
		private void CallMethod(object component, string methodName)
		{
			try
			{
				// using indirection because not all settings will follow the default protocol
				// of having the instance with this method in the first value, but their
				// components would ...
				object o=Base.PropertyHelper.GetValue(component, "Settings");
				if(o!=null)
				{
					System.Reflection.MethodInfo method=o.GetType().GetMethod(methodName);
					if(method!=null)
						method.Invoke(o,null);
				}
			}
			catch
			{
			}
		}
		private void UpdateComponentsView()
		{
			// Components are added only when AllowUserConfiguration is missing or true; any other
			// failure skips that component.
			ArrayList components=Base.PluginManager.Instance.FindComponents(typeof(System.ComponentModel.IComponent));
			if(components==null) return;
			foreach(IComponent component in components)
			{
				try
				{
					bool allow=true;
					try
					{
						allow=(bool)Base.PropertyHelper.GetValue(component,"AllowUserConfiguration");
					}
					catch
					{
						// if we don't have this property, means allow
					}
					if(allow)
					{
						object o=Base.PropertyHelper.GetValue(component, "Settings");
						string category=Base.PropertyHelper.GetCategory(component, "Settings");
						object name=Base.PropertyHelper.GetValue(component, "Name");
						// Returns the root nodes when the category is empty.
						TreeNodeCollection nodecollection=GetNodeCollection(category);
						TreeNode retnode=null;
						// Only a newly created node is added; a reused empty node is already in
						// the tree.
						if(GetNode(name.ToString(), component, ref retnode))
							nodecollection.Add(retnode);
					}
				}
				catch
				{
				}
			}
		}

		private TreeNodeCollection GetNodeCollection(string category)
		{
			// Only top-level nodes are searched by text.
			if(category==null || category=="") return treeViewComponents.Nodes;
			foreach(TreeNode node in treeViewComponents.Nodes)
				if(node.Text==category) return node.Nodes;
			TreeNode retnode=null;
			// Creates the category node with no component, or reuses an existing empty node of
			// that name found anywhere in the tree.
			if(GetNode(category, null, ref retnode))
				treeViewComponents.Nodes.Add(retnode);
			return retnode.Nodes;
		}
		/// <summary>
		/// Returns true when retnode is a new node the caller must add. Returns false when a node
		/// with the same text and no component already exists; that node is given the component and
		/// returned. For example, if a category "Audio" was created earlier, a component named
		/// "Audio" fills that node instead of adding a duplicate.
		/// </summary>
		private bool GetNode(string name, object component, ref TreeNode retnode) 
		{
			ComponentTreeNode existing=GetExistingNode(treeViewComponents.Nodes, name);
			if(existing!=null && existing.Component==null)
			{
				// if the existing has no component set, use that node and just set the component
				existing.Component=component;
				retnode=existing;
				return false;
			}
			retnode=new ComponentTreeNode(name, component);
			return true;
		}
		private ComponentTreeNode GetExistingNode(TreeNodeCollection nodes, string name)
		{
			// Depth-first search, returning the first node whose text matches; each node is
			// checked before its children.
			foreach(TreeNode node in nodes)
			{
				if(node.Text==name)
					return node as ComponentTreeNode;
				TreeNode existing=GetExistingNode(node.Nodes, name);
				if(existing!=null)
					return existing as ComponentTreeNode;
			}
			return null;
		}
		#endregion
	}
}
