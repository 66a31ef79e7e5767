using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.PMC.Base;
using BraviVia.OOF;
using BraviVia.QUASL;

namespace BraviVia.PMC.Settings.Controls
{
	/// <summary>
	/// Channel tree built from the view names in Content. Single selection is reported through
	/// SelectedItem. With AllowMultipleSelection set, a separate selection of several nodes is kept
	/// in selectedNodes and shown through node colours.
	/// </summary>
	public class ChannelTreeView : TreeView
	{
		private ArrayList _content;
		private EventHandler _selectedItemChanged;
		private ChannelTreeNode _selectedItem;


		private IQueryResult _queryChannels;
		private IQueryResult _queryChannelLists;

		private bool _skipAuxilaryChannels = true;
		/// <summary>
		/// Alphabetic buckets. A channel goes to the first bucket whose text contains the
		/// upper-cased first letter of its name. The match is case-sensitive and runs on the
		/// translated bucket text. Anything that matches no bucket goes to "Other".
		/// </summary>
		private string[] _alphabeticNodes = new string[] {"ABC","DEF","GHI","JKL","MNO","PQR","ST","UVW","XYZ","Other"};

		/// <summary>
		/// Guards against re-entry while AfterSelect reassigns SelectedNode and expands the node.
		/// </summary>
		private bool _processSelect = false;
		/// <summary>
		/// The first AfterSelect raised is dropped, so it never changes SelectedItem.
		/// </summary>
		private bool _ignoreFirstSelect = true;

		// Support MultiSelection 
		private bool allowMultipleSelection = false;
		private bool isCtrlKeyPressed = false;
		private bool isShiftKeyPressed = false;
		private ChannelNodeList selectedNodes = new ChannelNodeList();
    /// <summary>
    /// Anchor for Shift and Ctrl+A ranges. It is only moved by a selection made without Shift.
    /// </summary>
    private TreeNode lastSingleSelectedNode = null;


		public ChannelTreeView()
		{
			// Sorted orders siblings by text, so the order in which nodes are added has no effect
			// on what is shown.
			HideSelection = false;
			Sorted = true;
			// Expanding a node collapses every expanded branch that does not contain it.
			this.BeforeExpand += new TreeViewCancelEventHandler(ChannelPageControl_BeforeExpand);
			this.AfterSelect += new TreeViewEventHandler(ChannelPageControl_AfterSelect);
		}

		#region public event wrapper

		public event EventHandler SelectedItemChanged
		{
			add
			{
				_selectedItemChanged += value;
			}
			remove
			{
				_selectedItemChanged -= value;
			}
		}

		#endregion

		#region public properties

		/// <summary>
		/// The Content property is an arraylist containing names. FSometimes additional information is encoded in the names like [AlphabeticOrder].
		/// Inserting internal data serving the tree data is of course not an optimal solution, but so far helpefull for the clients.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		public ArrayList Content
		{
			get
			{
				if (_content == null)
				{
					_content = new ArrayList();
				}
				return _content;
			}
		}

		public ChannelTreeNode SelectedItem
		{
			get {return _selectedItem;}
			set
			{
				// Raised only on an actual change. Exceptions from handlers are swallowed so they
				// cannot break tree selection.
				if (value != _selectedItem)
				{
					_selectedItem = value;
					if (_selectedItemChanged != null)
					{
						try
						{
							_selectedItemChanged(this, EventArgs.Empty);
						}
						catch {}
					}
				}
			}
		}

		public bool SkipAuxilaryChannels
		{
			get {return _skipAuxilaryChannels;}
			set {_skipAuxilaryChannels = value;}
		}

		#endregion

		#region public methods

		public void UpdateChannels()
		{
			// Drops the cached query results so the views below see the current database state.
			_queryChannels = null;
			_queryChannelLists = null;
			this.SuspendLayout();
			// Only the children of top-level nodes are cleared. The top-level group nodes are
			// reused by the find-or-create lookups below.
			ClearViews();

			BeginUpdate();
			try
			{
				foreach (string name in Content)
				{
					UpdateContent(name);
				}
			}
			finally {EndUpdate(); ResumeLayout();}
		}


		/// <summary>
		/// Rebuilds the children of the top-level node(s) whose list is this exact instance,
		/// compared by reference.
		/// </summary>
		public void UpdateChannelsNode(ChannelList channelList)
		{
			BeginUpdate();
			try
			{
				ChannelListTreeNode listNode;
				foreach (TreeNode node in Nodes)
				{
					listNode = node as ChannelListTreeNode;
					if (listNode != null)
					{
						if (listNode.ChannelList == channelList)
						{
							listNode.Nodes.Clear();
							UpdateChannelListContent(listNode, channelList);
						}
					}

				}
			}
			finally {EndUpdate();}
		}

		#endregion

		#region private methods

		private void ClearViews()
		{
			BeginUpdate();
			try
			{
				foreach (TreeNode node in Nodes)
				{
					node.Nodes.Clear();
				}
			}
			finally {EndUpdate();}
		}

		/// <summary>
		/// Channels without a name are rejected. Auxiliary channels are rejected only while
		/// SkipAuxilaryChannels is set.
		/// </summary>
		public bool AcceptChannel(Channel channel)
		{
			if (channel == null || channel.Name == null) return false;

			if (SkipAuxilaryChannels && channel.IsAuxilary) return false;

			return true;
		}

		private void UpdateContent(string name)
		{
			bool alphabetic = false;
			bool ignoreAllLists = false;

			// Options follow the view name in brackets, e.g. "All[alphabetic]" gives view "All"
			// with alphabetic buckets. The check is pos > 0, so a name that starts with "[" is not
			// split and matches no view. Unknown names are ignored.
			int pos = name.IndexOf("[");
			if (pos > 0)
			{
				alphabetic = name.IndexOf("alphabetic")>0;
				ignoreAllLists = name.IndexOf("ignoreAllLists")>0;
				name = name.Substring(0,pos);
			}


			if (name == "All") UpdateChannelsAll(alphabetic);
			else if (name == "AllVideo") UpdateChannelsAllVideo(alphabetic);
			else if (name == "AllAudio") UpdateChannelsAllAudio(alphabetic);
			else if (name == "AllInactive") UpdateChannelsAllInactive(alphabetic);
			else if (name == "AllDevices") UpdateChannelsAllDevices();
			else if (name == "AllChannelLists") UpdateAllChannelLists(ignoreAllLists);
			else if (name == "AllDetails") UpdateChannelsAllDetails();

		}


		private void UpdateChannelsAll(bool alphabetic)
		{
			TreeNode node = GetTreeNode("All");
			PrepareNode(node,alphabetic);
			IQueryResult result = AllChannels;
			if (result != null && result.Count > 0)
			{
				foreach (Channel channel in result)
				{
					// A failure on one channel is logged and skipped, so the rest of the view is
					// still filled.
					try
					{
						if (AcceptChannel(channel))
						{
							AddChannelToNode(node,channel,alphabetic);
						}
					}
					catch (Exception e)
					{
						Console.WriteLine(e.Message + " " +channel.Name);
					}
				}
			}

		}

		private void UpdateChannelsAllVideo(bool alphabetic)
		{
			TreeNode node = GetTreeNode("AllVideo");
			PrepareNode(node,alphabetic);
			IQueryResult result = AllChannels;
			if (result != null && result.Count > 0)
			{
				foreach (Channel channel in result)
				{
					if (channel.MediaType == MediaItemType.Video && AcceptChannel(channel))
					{
						AddChannelToNode(node,channel,alphabetic);
					}
				}
			}
		}

		private void UpdateChannelsAllAudio(bool alphabetic)
		{
			TreeNode node = GetTreeNode("AllAudio");
			PrepareNode(node,alphabetic);
			IQueryResult result = AllChannels;
			if (result != null && result.Count > 0)
			{
				foreach (Channel channel in result)
				{
					if (channel.MediaType == MediaItemType.Audio && AcceptChannel(channel))
					{
						AddChannelToNode(node,channel,alphabetic);
					}
				}
			}
		}

		private void UpdateChannelsAllInactive(bool alphabetic)
		{
			TreeNode node = GetTreeNode("AllInactive");
			PrepareNode(node,alphabetic);
			IQueryResult result = AllChannels;
			if (result != null && result.Count > 0)
			{
				foreach (Channel channel in result)
				{
					// Unlike the other views, AcceptChannel is not applied here, so auxiliary
					// inactive channels are listed too.
					if (channel.Active == false)
					{
						AddChannelToNode(node,channel,alphabetic);
					}
				}
			}
		}

		private void PrepareNode(TreeNode node, bool alphabetic)
		{
			// All buckets are created up front, so empty buckets still appear.
			if (!alphabetic) return;

			foreach (string nodeName in _alphabeticNodes)
			{
				GetTreeNode(node, nodeName);
			}
		}

		private void AddChannelToNode(TreeNode node, Channel channel, bool alphabetic)
		{
			TreeNode parentNode = node;
			if (alphabetic)
			{
				// Example: "arte" gives "A" and goes under "ABC". "3sat" gives "3", matches no
				// bucket and goes to "Other", as do empty names.
				if (channel.Name != null && channel.Name.Length > 0)
				{
					string nodeText = channel.Name.Substring(0,1).ToUpper();
					foreach (TreeNode n in node.Nodes)
					{
						// Channel nodes placed directly under the group are not buckets and are
						// skipped.
						if (!(n is ChannelTreeNode))
						{
							if (n.Text.IndexOf(nodeText) >= 0)
							{
								parentNode = n;
								break;
							}
						}
					}
				}
				if (parentNode == node)
				{
					parentNode = GetTreeNode(node, "Other");
				}
			}

			parentNode.Nodes.Add(new ChannelTreeNode(channel));
		}


		/// <summary>
		/// One top-level node per active, accepted channel, with a child per descriptor labelled
		/// with the translated device name. A descriptor whose DeviceName cannot be read only
		/// appears if it is a URL descriptor, labelled "Internet".
		/// </summary>
		private void UpdateChannelsAllDetails()
		{
			for (int i = Nodes.Count - 1; i >= 0; i--)
			{
				if (Nodes[i] is ChannelTreeNode) Nodes.RemoveAt(i);
			}
			IQueryResult result = AllChannels;
			if (result != null && result.Count > 0)
			{
				ChannelTreeNode channelNode;
				ChannelTreeNode deviceNode;
				string deviceName;

				foreach (Channel channel in result)
				{
					if (channel.Active && AcceptChannel(channel))
					{
						channelNode = new ChannelTreeNode(channel);
						Nodes.Add(channelNode);

						foreach (BraviVia.PMC.Base.MediaItems.IChannelDescriptor desc in channel.ChannelDescriptors)
						{
							deviceNode = null;
							try
							{
								deviceName = PropertyHelper.GetValue(desc,"DeviceName").ToString();
								deviceName = Global.Translated(deviceName);
								deviceNode = new ChannelTreeNode(channel,desc);
								deviceNode.Text = deviceName;
							}
							catch{}
							if (deviceNode == null)
							{
								if (desc is URLChannelDescriptor)
								{
									deviceNode = new ChannelTreeNode(channel,desc);
									deviceNode.Text = "Internet";
								}
							}
							if (deviceNode != null)
							{
								channelNode.Nodes.Add(deviceNode);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Groups channels by device, then by satellite name when one can be read. A channel with
		/// several descriptors appears once per descriptor. If DeviceName cannot be read, only URL
		/// descriptors are kept, under "Internet".
		/// </summary>
		private void UpdateChannelsAllDevices()
		{
			IQueryResult result = AllChannels;
			if (result != null && result.Count > 0)
			{
				bool found;
				string deviceName;
				TreeNode node;
				TreeNode subNode;
				foreach (Channel channel in result)
				{
					if (AcceptChannel(channel))
					{
						foreach (BraviVia.PMC.Base.MediaItems.IChannelDescriptor desc in channel.ChannelDescriptors)
						{
							found = false;
							try
							{
								deviceName = PropertyHelper.GetValue(desc,"DeviceName").ToString();
								deviceName = Global.Translated(deviceName);
								node = GetTreeNode(deviceName);
								// Satellites only for now
								try
								{
									string satName = PropertyHelper.GetValue(desc,"SatelliteName").ToString();
									if (satName != null)
									{
										node = GetTreeNode(node,satName);
									}
								}
								catch{}
								node.Nodes.Add(new ChannelTreeNode(channel,desc));
								found = true;
							}
							catch
							{
							}
							if (!found && desc is URLChannelDescriptor)
							{
								subNode = GetTreeNode("Internet");
								subNode.Nodes.Add(new ChannelTreeNode(channel,desc));
								found = true;
							}
						}
					}
				}
			}

		}

		/// <summary>
		/// Reconciles top-level list nodes with the stored lists. Existing nodes are reused, new
		/// ones are created, and nodes whose list is not in the result are removed at the end.
		/// Lists skipped through ignoreAllLists also count as stale.
		/// </summary>
		private void UpdateAllChannelLists(bool ignoreAllLists)
		{
			ArrayList staleNodes = new ArrayList();
			foreach (TreeNode node in Nodes)
			{
				if (node is ChannelListTreeNode)
				{
					staleNodes.Add (node);
				}
			}



			IQueryResult result = AllChannelLists;
			if (result != null && result.Count > 0)
			{
				foreach (ChannelList channelList in result)
				{
					if (!ignoreAllLists || !(channelList.Name == "AllVideo" || channelList.Name == "AllAudio"))
					{
						TreeNode node = GetTreeNode(channelList);
						if (channelList.Name == "AllVideo")
						{
							// The built-in lists get their query replaced, so the update below
							// recomputes their contents.
							channelList.Query = new ChannelQuery_AllVideo();
						}
						else if (channelList.Name == "AllAudio")
						{
							channelList.Query = new ChannelQuery_AllAudio();
						}

						UpdateChannelListContent(node,channelList);

						// Each list has at most one node because GetTreeNode reuses it, so only
						// the first match is removed.
						for (int i = 0;i < staleNodes.Count; i++)
						{
							if ((staleNodes[i] as ChannelListTreeNode).ChannelList == channelList)
							{
								staleNodes.RemoveAt(i);
								break;
							}
						}
					}
				}
			}


			// remove all stale nodes
			foreach (TreeNode node in staleNodes)
			{
				this.Nodes.Remove(node);
			}

		}

		private void UpdateChannelListContent(TreeNode view, ChannelList channelList)
		{
			// Query-based lists are recomputed and saved first. On failure the stored contents are
			// shown as they are.
			if (channelList.Query != null)
			{
				try
				{
					channelList.Update();
					channelList.Commit();
				}
				catch (Exception e)
				{
					PTrace.DERR("--- UpdateChannelListContent: " + e.Message);
				}
			}

			// Rejected or StateNone entries are collected first and removed afterwards, since
			// removing while enumerating Keys would break the enumeration. Auxiliary channels
			// hidden by SkipAuxilaryChannels stay in the stored list.
			ArrayList staleChannels = new ArrayList();
			Channel channel;
			foreach (int key in channelList.Channels.Keys)
			{
				channel = channelList.Channels[key] as Channel;
				if (AcceptChannel(channel) && channel.State != ObjectState.StateNone)
				{
					view.Nodes.Add(new ChannelTreeNode(channel));
				}
				else if (channel == null || !channel.IsAuxilary || channel.State == ObjectState.StateNone)
				{
					staleChannels.Add(key);
				}
			}

			if (staleChannels.Count > 0)
			{
				foreach (int key in staleChannels)
				{
					channelList.Channels.Remove(key);
				}
				channelList.Commit();
			}

		}

		/// <summary>
		/// Executed once and cached until UpdateChannels resets it.
		/// </summary>
		private IQueryResult AllChannels
		{
			get
			{
				if (_queryChannels == null)
				{
					IQuery query = new Query(typeof(Channel));
					_queryChannels = query.Execute();
				}
				return _queryChannels;
			}
		}

		private IQueryResult AllChannelLists
		{
			get
			{
				if (_queryChannelLists == null)
				{
					IQuery query = new Query(typeof(ChannelList));
					_queryChannelLists = query.Execute();
				}
				return _queryChannelLists;
			}
		}

		public TreeNode GetExistingTreeNode(ChannelList channelList)
		{
			foreach (TreeNode node in Nodes)
			{
				if (node is ChannelListTreeNode && (node as ChannelListTreeNode).ChannelList == channelList)
				{
					return node;
				}
			}
			return null;
		}

		public TreeNode GetTreeNode(ChannelList channelList)
		{
			TreeNode node = GetExistingTreeNode(channelList);
			if (node == null)
			{
				node = new ChannelListTreeNode(channelList);
				Nodes.Add(node);
			}
			return node;
		}

		private TreeNode GetTreeNode(string name)
		{
			return GetTreeNode(Nodes,name);
		}

		private TreeNode GetTreeNode(TreeNode parentNode, string name)
		{
			return GetTreeNode(parentNode.Nodes,name);
		}

		/// <summary>
		/// Find-or-create by translated text. The first node with equal text wins.
		/// </summary>
		private TreeNode GetTreeNode(TreeNodeCollection nodes, string name)
		{
			name = Global.Translated(name);
			foreach (TreeNode node in nodes)
			{
				if (node.Text == name) return node;
			}
			TreeNode result = new TreeNode(name);
			nodes.Add(result);
			return result;
		}

		#endregion


		#region TreeView events

		private void ChannelPageControl_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			Collapse(Nodes, e.Node);
		}

		private void Collapse(TreeNodeCollection nodes, TreeNode nodeToExpand)
		{
			foreach (TreeNode node in nodes)
			{
				// Nodes on the path to nodeToExpand are searched deeper. Every other expanded node
				// is collapsed together with its subtree.
				if (!IsChild(node,nodeToExpand) && node.IsExpanded)
					node.Collapse();
				else if (node.Nodes.Count > 0)
					Collapse(node.Nodes,nodeToExpand);
			}
		}

		/// <summary>
		/// Descendant-or-self test. It walks the whole subtree, so its cost grows with the tree
		/// size.
		/// </summary>
		private bool IsChild(TreeNode parentNode, TreeNode childNode)
		{
			if (parentNode == childNode) return true;
			foreach (TreeNode node in parentNode.Nodes)
			{
				if (IsChild(node,childNode)) return true;
			}
			return false;
		}

		private void ChannelPageControl_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (_processSelect) return;

			if (_ignoreFirstSelect)
			{
				_ignoreFirstSelect = false;
				return;
			}


			_processSelect = true;
			if (SelectedNode != null)
			{
				// Selecting a group node expands it. SelectedItem becomes null for any node that
				// is not a channel node.
				if (SelectedNode.Nodes.Count > 0)
				{
					TreeNode selectedNode = SelectedNode;

					try
					{
						SelectedNode = selectedNode;
						selectedNode.Expand();
					}
					catch
					{
					}
				}
				SelectedItem = SelectedNode as ChannelTreeNode;
			}
			else
			{
				SelectedItem = null;
			}
			_processSelect = false;
		}

		#endregion

		#region ChannelsSelectorControl Extensions

		public class ChannelNodeList : ArrayList {}

    public class ChannelTreeNode : TreeNode
    {
      public ChannelTreeNode(Channel channel)
      {
        _channel = channel;
        // Keeps the node text in step when the channel is renamed.
        _channel.PropertyChange += new BraviVia.OOF.PropertyChangeEventHandler(_channel_PropertyChange);
        Text = channel.Name;
      }

      public ChannelTreeNode(Channel channel, BraviVia.PMC.Base.MediaItems.IChannelDescriptor channelDescriptor) :
        this(channel)
      {
        _ChannelDescriptor = channelDescriptor;
      }

      private Channel _channel;
      public Channel Channel {get {return _channel;}}

      private BraviVia.PMC.Base.MediaItems.IChannelDescriptor _ChannelDescriptor;
      public BraviVia.PMC.Base.MediaItems.IChannelDescriptor ChannelDescriptor {get {return _ChannelDescriptor;}}

      private void _channel_PropertyChange(object sender, BraviVia.OOF.PropertyChangeEventArgs args)
      {
        if (args.PropertyName == "Name")
        {
          Text = _channel.Name;
        }
      }

    }

    public class ChannelListTreeNode : TreeNode
    {
      public ChannelListTreeNode(ChannelList channelList)
      {
        _channelList = channelList;
        _channelList.PropertyChange += new BraviVia.OOF.PropertyChangeEventHandler(_channelList_PropertyChange);
        // Shows the translated list name, also after a rename.
        Text = Global.Translated(channelList.Name);
      }

      private ChannelList _channelList;
      public ChannelList ChannelList {get {return _channelList;}}

      private void _channelList_PropertyChange(object sender, BraviVia.OOF.PropertyChangeEventArgs args)
      {
        if (args.PropertyName == "Name")
        {
          Text = Global.Translated(_channelList.Name);
        }
      }
    }

    public bool AllowMultipleSelection
    {
      get { return allowMultipleSelection; }
      set { allowMultipleSelection = value; }
    }

    public ChannelNodeList SelectedChannelTreeNodes
    {
      // Returns the live internal list. Changing it directly bypasses the highlight colours.
      get { return selectedNodes; }
    }

    /// <summary>
    /// Called whenever we/OS wants to start a drag/drop operation
    /// </summary>
    /// <param name="e"></param>
    protected override void OnItemDrag(ItemDragEventArgs e)
    {
      // Get node that will be dragged
      TreeNode node = (TreeNode) e.Item;

      // Mimic the MS Explorer shell behavior: When dragging a node that is not
      // selected, clear the 'select'-mark from other nodes and select:
      if (!IsNodeSelected(node))
        // Dragging unselected node
      {
        UnselectAll();
        SelectedNode = node;
      }
      // else
      // Dragging selected node? Do nothing. User may either 
      // (a) start dragging the node - no need to change selection status
      // (b) Ctrl+Click'ing to de-select (will happen in OnMouseDown)

      // Pass on to base class
      base.OnItemDrag(e);
    }

    /// <summary>
    /// Reads flags signalling if CTRL/SHIFT have been depressed
    /// </summary>
    /// <param name="e"></param>
    private void ReadKeyStates(KeyEventArgs e)
    {
      isCtrlKeyPressed = e.Control;
      isShiftKeyPressed = e.Shift;
    }

    /// <summary>
    /// Tells whether a certain node is currently selected
    /// </summary>
    /// <param name="n"></param>
    /// <returns></returns>
    private bool IsNodeSelected(TreeNode n)
    {
      if (n == null) return false;
      // ArrayList.IndexOf uses Equals, which TreeNode does not override, so this compares
      // references.
      return selectedNodes.IndexOf(n) != -1;
    }

    /// <summary>
    /// Selects a certain node. 
    /// Toggles node selection if second arg is true.
    /// </summary>
    /// <param name="n"></param>
    /// <param name="canToggle"></param>
    private void SelectNode(TreeNode n, bool canToggle)
    {
      if (n == null) return;

      if (IsNodeSelected(n))
      {
        if (canToggle) UnselectNode(n);
      }
      else
      {
        // The native tree highlights only one node, so the multi-selection is drawn with colours.
        // Unselecting resets them to window colours and overwrites any custom colours.
        n.BackColor = SystemColors.Highlight;
        n.ForeColor = SystemColors.HighlightText;
        selectedNodes.Add(n);
      }
    }

    /// <summary>
    /// Unselects a single node
    /// </summary>
    /// <param name="n"></param>
    private void UnselectNode(TreeNode n)
    {
      if (n == null) return;
      n.BackColor = SystemColors.Window;
      n.ForeColor = SystemColors.WindowText;
      selectedNodes.Remove(n);
    }

    /// <summary>
    /// Enforces all selection rules:
    /// (a) no CTRL/SHIFT? remove selection from all old nodes once and select new node
    /// (b) CTRL/SHIFT depressed? check for range selection
    /// (c) CTRL depressed? check for toggle single item
    /// </summary>
    private void DoSelect()
    {
      // Shift alone replaces the selection with the range. Ctrl+Shift adds the range to the
      // selection.
      if (isShiftKeyPressed)
      {
        if (!isCtrlKeyPressed) UnselectAll();
        SelectRange();
        return;
      }

      if (isCtrlKeyPressed)
      {
        SelectNode(SelectedNode, true);
        return;
      }

      UnselectAll();
      SelectNode(SelectedNode, false);
    }

    /// <summary>
    /// Call this function to select a whole range from last selected node
    /// to currently selected one
    /// </summary>
    private void SelectRange()
    {
      if (lastSingleSelectedNode == null || SelectedNode == null) return;

      // We care about nodes on the same level only!
      if (lastSingleSelectedNode.Parent != SelectedNode.Parent) return;

      // Seek to prev-selected node

      // for the time being the channel tree does not cope with folders
      TreeNodeCollection n = lastSingleSelectedNode.Parent != null ? lastSingleSelectedNode.Parent.Nodes : Nodes;
      int start = lastSingleSelectedNode.Index;
      int to = SelectedNode.Index;
      int delta = start < to ? 1 : -1;
      for (int i = start; delta == 1 ? i <= to : i >= to; i += delta)
      {
        SelectNode(n[i] as TreeNode, false);
      }
    }

    /// <summary>
    /// Unselect *all* nodes
    /// </summary>
    private void UnselectAll()
    {
      while (selectedNodes.Count != 0)
      {
        // UnselectNode removes the node from the list, so index 0 is taken each time instead of
        // enumerating the list.
        UnselectNode((TreeNode)selectedNodes[0]);
      }
    }


    /// <summary>
    /// Overridden KeyDown event. Tracks if CTRL/SHIFT have been depressed.
    /// Also selects all nodes of the current level on CTRL+A.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      if (!allowMultipleSelection) return;
      ReadKeyStates(e);
      if ((Keys)e.KeyData == (Keys.A | Keys.Control))
      {
				// Ctrl+A only acts when the current node is a channel node. Its level is therefore
				// never empty.
				if (!(SelectedNode is ChannelTreeNode)) return;
        TreeNodeCollection nodes = SelectedNode.Parent != null ? SelectedNode.Parent.Nodes : Nodes;

        // Select Range: Select all nodes of this level

        SelectedNode = nodes[nodes.Count - 1];
        // The anchor is set after SelectedNode, because the AfterSelect raised by that assignment
        // resets the anchor to the selected node.
        lastSingleSelectedNode = nodes[0];

        UnselectAll();
        SelectRange();
      }
    }

    /// <summary>
    /// KeyUp. We just track CTRL/SHIFT here.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);
      if (!allowMultipleSelection) return;
      ReadKeyStates(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      if (!allowMultipleSelection) return;
      if (isCtrlKeyPressed) return;
      UnselectAll();
    }

    /// <summary>
    /// Overridden BeforeSelect handler. Suppress if user is about to toggle current node.
    /// If toggle: we need to cancel the following AfterSelect, too, because 'suppressing'
    /// the select would electively de-select the node, too.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
    {
      /* Call base class */
      base.OnBeforeSelect(e);

      /* Sanity Check */
      if (!allowMultipleSelection) return;

      /* not channel node */
			if (!(e.Node is ChannelTreeNode)) return;

      /* If the node clicked is already selected and the CTRL is down - suppress the select.
       * This puts us in the known state (in WM_)LBUTTONDOWN that we might toggle a selection.
       * If the CTRL isn't down, normal select always happens */
      if (isCtrlKeyPressed && IsNodeSelected(e.Node))
      {
        // Ctrl-click on a selected node toggles it off without moving the tree's own selection.
        e.Cancel = true;
        UnselectNode(e.Node);
      }
		}

    /// <summary>
    /// Overridden AfterSelect handler.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnAfterSelect(TreeViewEventArgs e)
    {
      base.OnAfterSelect(e);
      if (!allowMultipleSelection) return;
			if (!(e.Node is ChannelTreeNode)) return;

      /* Set this as the dragging node anchor if no SHIFT is depressed. */
      if (!isShiftKeyPressed) lastSingleSelectedNode = SelectedNode;

      DoSelect();
    }

		#endregion
	}

}
