/*
 * A WinForms tree view that builds groups of channels from the names listed in Content, reading
 * channels and channel lists through queries cached for one rebuild. UpdateChannels empties the
 * existing groups, sends each content name to a builder, and then sorts the top level. Builders
 * fill a group node directly, or through letter buckets, device and satellite nodes, or
 * channel-list nodes. Group nodes are found or created by their translated text, so a rebuild
 * reuses them. Expanding a node collapses every expanded branch that does not contain it, and an
 * expanded SortedTreeNode re-sorts its children. Selection changes raise SelectedItemChanged; with
 * AllowMultipleSelection, key and mouse overrides keep a highlighted list of selected channel
 * nodes.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using BraviVia.OOF;
using BraviVia.QUASL;

using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.PMC.Settings.Base;
using PTraceConfig = BraviVia.PMC.Settings.Base.PTraceConfig;

namespace BraviVia.PMC.Settings.Controls
{
	using Channel = BraviVia.PMC.Base.MediaItems.Channel;
	public class ChannelTreeView : System.Windows.Forms.TreeView
	{
		/// <summary>
		/// Content names that UpdateChannels reads, such as "All" or "AllVideo[alphabetic]"; the
		/// list is created on first access through Content.
		/// </summary>
		private System.Collections.ArrayList _content = null;
		/// <summary>
		/// Bucket labels for alphabetic grouping. AddChannelToNode picks the first bucket whose
		/// label contains the channel's upper-cased first letter, so "S" lands in "ST"; a channel
		/// that matches no label goes to "Other".
		/// </summary>
		private string[] _alphabeticNodes = new string[] {"ABC","DEF","GHI","JKL","MNO","PQR","ST","UVW","XYZ","Other"};
		private ChannelTreeNode _selectedItem = null;
		/// <summary>
		/// While true, AcceptChannel rejects auxiliary channels.
		/// </summary>
		private bool _skipAuxilaryChannels = true;
		/// <summary>
		/// Both query caches are reset at the start of UpdateChannels, so each rebuild runs each
		/// query once and every builder shares the result.
		/// </summary>
		private IQueryResult _queryChannels = null;
		private IQueryResult _queryChannelLists = null;
		/// <summary>
		/// Translated text of "Other", filled lazily by either Sort; a node with exactly this text
		/// always sorts after its neighbours.
		/// </summary>
		private static string _otherCompareString = null;

		public ChannelTreeView()
		{
			// Keeps the selected node highlighted while the control does not have focus.
			this.HideSelection = false;

			// Add CallBacks
			BeforeExpand += new TreeViewCancelEventHandler(ChannelTreeView_BeforeExpand);
			AfterExpand += new TreeViewEventHandler(ChannelTreeView_AfterExpand);
			AfterSelect += new TreeViewEventHandler(ChannelTreeView_AfterSelect);
		}

		#region Events
		public event EventHandler SelectedItemChanged;
		#endregion

		#region Properties
		[System.ComponentModel.Browsable(true)]
		public ArrayList Content 
		{
			get
			{
				if (_content == null)
					_content = new ArrayList();
				return _content;
			}
		}

		public ChannelTreeNode SelectedItem
		{
			get { return _selectedItem; }

			set
			{
				// The event fires only on a real change; exceptions thrown by handlers are
				// swallowed so they cannot break the selection logic.
				if (value != _selectedItem)
				{
					_selectedItem = value;

					// Fire Event
					if (SelectedItemChanged != null)
					{
						try
						{
							SelectedItemChanged(this, EventArgs.Empty);
						}
						catch {}
					}
				}
			}
		}

		public bool SkipAuxilaryChannels
		{
			get { return _skipAuxilaryChannels; }
			set { _skipAuxilaryChannels = value; }
		}
		#endregion

		public void Sort()
		{
			if (_otherCompareString == null)
				_otherCompareString = Global.Translated("Other");

			// The built-in alphabetical sort would reorder nodes on its own, so it is switched off
			// to let the custom order stick.
			if (Sorted)
				Sorted = false;
			BeginUpdate();
			// Only top-level nodes are ordered here; deeper levels are sorted when their parent is
			// expanded.
			Sort(Nodes);
			EndUpdate();
		}
		/// <summary>
		/// Bubble sort in place over a node collection: a node with the "Other" text compares as
		/// larger, IComparable nodes use CompareTo, and all other nodes compare by text. A swap
		/// removes node j+1 and inserts it at j. For example, [Other, ABC, DEF] becomes [ABC,
		/// Other, DEF] and then [ABC, DEF, Other] in the first pass.
		/// </summary>
		public static void Sort(TreeNodeCollection nodes)
		{
			if (nodes.Count <= 1)
				return;

			if (_otherCompareString == null)
				_otherCompareString = Global.Translated("Other");
			try
			{
				// The collection object itself serves as the lock.
				System.Threading.Monitor.Enter(nodes);

				int max = nodes.Count;
                for (int i = 0; i < max - 1; i++)
				{
					for(int j = 0; j < max - 1 - i; j++)
					{
						int res;
						if (nodes[j].Text == _otherCompareString)
							res = 1;
						else if (nodes[j + 1].Text == _otherCompareString)
							res = -1;
						else if (nodes[j] is IComparable)
							res = (nodes[j] as IComparable).CompareTo(nodes[j+1]);
						else
							res = nodes[j].Text.CompareTo(nodes[j + 1].Text);

						if (res > 0)
						{
							// Swap
							TreeNode temp = nodes[j+1];
							nodes.RemoveAt(j+1);
							nodes.Insert(j, temp);
						}
					}
				}
				System.Threading.Monitor.Exit(nodes);
			}
			catch {}
		}



		#region Public Methods

		/// <summary>
		/// ArrayList of the nodes currently highlighted by multiple selection.
		/// </summary>
		public class ChannelNodeList : ArrayList
		{
			public ChannelNodeList()
				: base()
			{
			}
		}

		/// <summary>
		/// Group nodes created by GetTreeNode are of this type, so AfterExpand can order their
		/// children with the shared static Sort.
		/// </summary>
		public class SortedTreeNode : TreeNode
		{
			public SortedTreeNode()
				: base()
			{
			}

			public SortedTreeNode(string text)
				: base(text)
			{
			}

			public void Sort()
			{
				ChannelTreeView.Sort(Nodes);
			}
		}

		/// <summary>
		/// One channel, with an optional descriptor; Text follows the channel's Name.
		/// </summary>
		public class ChannelTreeNode : SortedTreeNode, IComparable 
		{
			private Channel _channel;
			private IChannelDescriptor _ChannelDescriptor;
			/// <summary>
			/// -1 stands for "no numeric name"; the value is set only when NumericName is not
			/// empty.
			/// </summary>
			private float _numericValue = -1;
			
			public ChannelTreeNode(Channel channel)
				: base()
			{
				_channel = channel;
				_channel.PropertyChange += new PropertyChangeEventHandler(_channel_PropertyChange);
				Text = channel.Name;
				if (this.Channel.NumericName != string.Empty)
					_numericValue = this.Channel.NumericValue;
			}

			public ChannelTreeNode(Channel channel, IChannelDescriptor channelDescriptor)
				: this(channel)
			{
				_ChannelDescriptor = channelDescriptor;
			}

			public Channel Channel
			{
				get { return _channel; }
			}

			public IChannelDescriptor ChannelDescriptor
			{
				get { return _ChannelDescriptor; }
			}

			private void _channel_PropertyChange(object sender, PropertyChangeEventArgs args)
			{
				if (args.PropertyName == "Name") 
					Text = _channel.Name;
			}

			public float NumericValue
			{
				get { return _numericValue; }
			}
	
			#region IComparable implementation
			/// <summary>
			/// Numbered nodes come before unnumbered ones and are ordered by value; unnumbered
			/// nodes are ordered by text. For example, 5 vs 12 gives -1, and 5 vs an unnumbered
			/// node gives -1. Against a plain TreeNode or another object, a numbered node always
			/// sorts first; otherwise Text is compared with the other node's Text or ToString.
			/// </summary>
			public int CompareTo(object obj)
			{
				if (obj is ChannelTreeNode)
				{
					ChannelTreeNode node = obj as ChannelTreeNode;
					if (NumericValue != -1)
					{
						if(node.NumericValue != -1)
						{
							if (NumericValue < node.NumericValue)
								return -1;
							else if (NumericValue > node.NumericValue)
								return 1;
							else
								return 0;
						}
						else
							return -1;
					}
					else if(node.NumericValue != -1)
						return 1;
					else
						return Text.CompareTo((obj as TreeNode).Text);
				}
				else if (obj is TreeNode)
				{
					if (NumericValue != -1)
						return -1;
					else
						return Text.CompareTo((obj as TreeNode).Text);
				}
				else
				{
					if (NumericValue != -1)
						return -1;
					else
						return Text.CompareTo(obj.ToString());
				}
			}
			#endregion
		}

		/// <summary>
		/// Node for a channel list; its Text is the translated list name and is refreshed when Name
		/// changes.
		/// </summary>
		public class ChannelListTreeNode : SortedTreeNode 
		{
			private ChannelList _channelList;

			public ChannelListTreeNode(ChannelList channelList)
				: base()
			{
				_channelList = channelList;
				_channelList.PropertyChange += new PropertyChangeEventHandler(_channelList_PropertyChange);
				Text = Global.Translated(channelList.Name);

			}

			public ChannelList ChannelList
			{
				get { return _channelList; }
			}

			private void _channelList_PropertyChange(object sender, PropertyChangeEventArgs args)
			{
				if (args.PropertyName == "Name")
					Text = Global.Translated(_channelList.Name);
			}
		}
		#endregion

		#region Private Methods
		#region Channels
		#region Update Methods

		/// <summary>
		/// Full rebuild. Caches are cleared first so the queries run again, then ClearViews empties
		/// the groups and every content name is built in turn. Sorting and resuming the layout sit
		/// in finally, so the control is not left suspended if a builder throws.
		/// </summary>
		public void UpdateChannels()
		{
			_queryChannels = null;
			_queryChannelLists = null;
			
			SuspendLayout();

			ClearViews();
			BeginUpdate();
			try
			{
				foreach (string contentItem in Content)
				{
					UpdateContent(contentItem);
				}
			}
			finally
			{
				this.Sort();
				EndUpdate();
				ResumeLayout();
			}
			if (Global.IsUSCountry)
			{
				// GetTreeNode creates the group if no content entry built it.
				TreeNode allVideo = this.GetTreeNode("AllVideo");
				allVideo.Expand();
			}
		}
		
		/// <summary>
		/// Refreshes the node of one list. Each top-level node is checked: either it is the list
		/// node itself, or a direct child of it matching the list is looked up. A match has its
		/// children cleared and is refilled from the list.
		/// </summary>
		public void UpdateChannelsNode(ChannelList channelList)
		{
			this.BeginUpdate();
			try
			{
				foreach (TreeNode node in this.Nodes)
				{
					ChannelListTreeNode channelListTreeNode = node as ChannelListTreeNode;
					if (channelListTreeNode == null)
						channelListTreeNode = GetExistingTreeNode(node, channelList) as ChannelListTreeNode;
					if (channelListTreeNode != null)
					{
						if (channelListTreeNode.ChannelList == channelList)
						{
							channelListTreeNode.Nodes.Clear();
							this.UpdateChannelListContent(channelListTreeNode, channelList);
						}
					}
				}
			}
			finally
			{
				this.EndUpdate();
			}
		}

		private void ClearViews()
		{
			this.BeginUpdate();
			try
			{
				// The children of top-level nodes are cleared. The group nodes themselves stay and
				// are found again by text; top-level channel nodes ("AllDetails") are added anew.
				foreach (TreeNode view in new ArrayList(Nodes))
					if (view is ChannelTreeNode)
						view.Remove();
					else
						view.Nodes.Clear();
			}
			finally
			{
				this.EndUpdate();
			}
		}

		/// <summary>
		/// Rejects a null channel, a channel with a null Name, and auxiliary channels while
		/// SkipAuxilaryChannels is set.
		/// </summary>
		public bool AcceptChannel(Channel channel)
		{
			if (channel == null || channel.Name == null)
				return false;
			if (SkipAuxilaryChannels && channel.IsAuxilary)
				return false;

			return true;
		}
		#endregion
		#region Update Contents Methods

		/// <summary>
		/// The part before "[" is the group name. The flags count when found at any index above 0,
		/// so "AllAudio[alphabetic]" gives name "AllAudio" with alphabetic true. A "[" at index 0
		/// is not read as options, and unknown names build nothing.
		/// </summary>
		private void UpdateContent(string name)
		{
			bool alphabetic = false;
			bool ignoreAllLists = false;
			int index = name.IndexOf("[");
			if (index > 0)
			{
				alphabetic = name.IndexOf("alphabetic") > 0;
				ignoreAllLists = name.IndexOf("ignoreAllLists") > 0;
				name = name.Substring(0, index);
			}

			if (name == "All")
				UpdateChannelsAll(alphabetic);
			else if (name == "AllVideo")
				if (Global.IsUSCountry)
					UpdateChannelsAllVideo_Plain(alphabetic);
				else
					UpdateChannelsAllVideo(alphabetic);
			else if (name == "AllAudio")
				UpdateChannelsAllAudio(alphabetic);
			else if (name == "AllInactive")
				UpdateChannelsAllInactive(alphabetic);
			else if (name == "AllDevices")
				UpdateChannelsAllDevices();
			else if (name == "AllChannelLists")
			{
				if (!Global.IsUSCountry)
					UpdateAllChannelLists(ignoreAllLists);
			}
			else if (name == "AllDetails")
				UpdateChannelsAllDetails();
		}

		/// <summary>
		/// Each accepted channel is added; an exception for one channel is written to the console
		/// and the loop continues with the next.
		/// </summary>
		private void UpdateChannelsAll(bool alphabetic)
		{
			TreeNode node = GetTreeNode("All");
			this.PrepareNode(node, alphabetic);
			IQueryResult channels = this.AllChannels;
			if (channels != null && channels.Count > 0)
			{
				foreach (Channel channel in channels)
				{
					try
					{
						if (this.AcceptChannel(channel))
							AddChannelToNode(node, channel, alphabetic);
					}
					catch(Exception ex)
					{
						Console.WriteLine(ex.Message + " " + channel.Name);
					}
				}
			}
		}

		/// <summary>
		/// Flat variant: no buckets are prepared, and the alphabetic argument is not used.
		/// </summary>
		private void UpdateChannelsAllVideo_Plain(bool alphabetic)
		{
			TreeNode node = GetTreeNode("AllVideo");
			IQueryResult channels = this.AllChannels;
			if (channels != null && channels.Count > 0)
			{
				foreach (Channel channel in channels)
					if ((channel.MediaType == MediaItemType.Video) && this.AcceptChannel(channel))
						node.Nodes.Add(new ChannelTreeNode(channel));
			}
		}


		private void UpdateChannelsAllVideo(bool alphabetic)
		{
			TreeNode node = GetTreeNode("AllVideo");
			this.PrepareNode(node, alphabetic);
			IQueryResult channels = this.AllChannels;
			if (channels != null && channels.Count > 0)
			{
				foreach (Channel channel in channels)
					if ((channel.MediaType == MediaItemType.Video) && this.AcceptChannel(channel))
						AddChannelToNode(node, channel, alphabetic);
			}
		}

		private void UpdateChannelsAllAudio(bool alphabetic)
		{
			TreeNode node = GetTreeNode("AllAudio");
			this.PrepareNode(node, alphabetic);
			IQueryResult channels = this.AllChannels;
			if (channels != null && channels.Count > 0)
			{
				foreach (Channel channel in channels)
				{
					if ((channel.MediaType == MediaItemType.Audio) && this.AcceptChannel(channel))
						AddChannelToNode(node, channel, alphabetic);
				}
			}
		}

		/// <summary>
		/// Only inactive channels; AcceptChannel is not consulted here, so SkipAuxilaryChannels
		/// does not filter this group.
		/// </summary>
		private void UpdateChannelsAllInactive(bool alphabetic)
		{
			TreeNode node = GetTreeNode("AllInactive");
			this.PrepareNode(node, alphabetic);
			IQueryResult channels = this.AllChannels;
			if (channels != null && channels.Count > 0)
			{
				foreach (Channel channel in channels)
				{
					if (!channel.Active)
						AddChannelToNode(node, channel, alphabetic);
				}
			}
		}

		/// <summary>
		/// Creates the buckets up front in _alphabeticNodes order, so the bucket search in
		/// AddChannelToNode meets them in that order.
		/// </summary>
		private void PrepareNode(TreeNode node, bool alphabetic)
		{
			if (!alphabetic)
				return;
			foreach (string node_name in _alphabeticNodes)
				GetTreeNode(node, node_name);
		}

		/// <summary>
		/// With alphabetic off, the channel goes straight under node. With it on, a name starting
		/// "z" goes to "XYZ"; "3sat" matches no label and, like an empty name, ends in "Other".
		/// Channel nodes already under node are skipped in the search.
		/// </summary>
		private void AddChannelToNode(TreeNode node, Channel channel, bool alphabetic)
		{
			TreeNode target = node;
			if (alphabetic)
			{
				if ((channel.Name != null) && (channel.Name.Length > 0))
				{
					string firstChar = channel.Name.Substring(0, 1).ToUpper();
					foreach (TreeNode node2 in node.Nodes)
					{
						if (!(node2 is ChannelTreeNode) && (node2.Text.IndexOf(firstChar) >= 0))
						{
							target = node2;
							break;
						}
					}
				}
				if (target == node)
					target = GetTreeNode(node, "Other");
			}
			target.Nodes.Add(new ChannelTreeNode(channel));
		}

		/// <summary>
		/// Adds each active, accepted channel as a top-level node, with one child per descriptor
		/// labelled by the translated DeviceName. Component proxies are skipped. These top-level
		/// channel nodes are the ones ClearViews removes.
		/// </summary>
		private void UpdateChannelsAllDetails()
		{
			IQueryResult channels = this.AllChannels;
			if (channels != null && channels.Count > 0)
			{
				foreach (Channel channel in channels)
				{
					if (channel.Active)
					{
						if (!this.AcceptChannel(channel))
							continue;
						ChannelTreeNode channelNode = new ChannelTreeNode(channel);
						Nodes.Add(channelNode);

						foreach (IChannelDescriptor channelDescr in channel.ChannelDescriptors)
						{
							if (channelDescr is IComponentProxy)
								continue;

							ChannelTreeNode node = null;
							try
							{
								// Any exception while reading or translating the device name
								// leaves node null, and the descriptor then falls through to the
								// URL case.
								string deviceName = PropertyHelper.GetValue(channelDescr, "DeviceName").ToString();
								deviceName = Global.Translated(deviceName);
								node = new ChannelTreeNode(channel, channelDescr);
								node.Text = deviceName;
							}
							catch {}
							
							// A URL descriptor without a usable device name is shown as
							// "Internet"; any other descriptor without one gets no node.
							if (node == null && channelDescr is URLChannelDescriptor)
							{
								node = new ChannelTreeNode(channel, channelDescr);
								node.Text = "Internet";
							}

							if (node != null)
								channelNode.Nodes.Add(node);
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds Hardware → device name → optional satellite name → channel. A URL descriptor
		/// whose device path failed is placed under a top-level "Internet" group, not under
		/// Hardware.
		/// </summary>
		private void UpdateChannelsAllDevices()
		{
			TreeNode hardwareNode = GetTreeNode("Hardware");
			IQueryResult channels = AllChannels;
			if (channels != null && channels.Count > 0)
			{
				foreach (Channel channel in channels)
				{
					if (!this.AcceptChannel(channel))
						continue;

					foreach (IChannelDescriptor channelDescr in channel.ChannelDescriptors)
					{
						if (channelDescr is IComponentProxy)
							continue;

						bool nodeCreated = false;
						try
						{
							string deviceName = PropertyHelper.GetValue(channelDescr, "DeviceName").ToString();
							deviceName = Global.Translated(deviceName);
							TreeNode node = GetTreeNode(hardwareNode, deviceName);

							try
							{
								string satelliteName = PropertyHelper.GetValue(channelDescr, "SatelliteName").ToString();
								// If reading the satellite name fails, the channel stays directly
								// under the device node.
								if (satelliteName != null)
									node = GetTreeNode(node, satelliteName);
							}
							catch
							{}

							// Attach channel here
							node.Nodes.Add(new ChannelTreeNode(channel, channelDescr));
							// Marks success, so the Internet fallback applies only when the device
							// path failed.
							nodeCreated = true;
						}
						catch {}
					
						if (!nodeCreated && channelDescr is URLChannelDescriptor)
						{
							TreeNode node = GetTreeNode("Internet");

							// Attach channel here
							node.Nodes.Add(new ChannelTreeNode(channel, channelDescr));
							nodeCreated = true;
						}
					}
				}
			}
		}
		#endregion
		#endregion

		#region ChannelLists
		/// <summary>
		/// Puts a node for each channel list under "Favourites". Top-level ChannelListTreeNodes are
		/// collected first; each list returned by the query is struck off, and any still left at
		/// the end are removed from the top level.
		/// </summary>
		private void UpdateAllChannelLists(bool ignoreAllLists)
		{
			TreeNode node = GetTreeNode("Favourites");

			// Register Current ChannelLists
			ArrayList currentNodes = new ArrayList();
			foreach (TreeNode view in Nodes)
			{
				if (view is ChannelListTreeNode)
					currentNodes.Add(view);
			}

			IQueryResult channelLists = this.AllChannelLists;
			if (channelLists != null && channelLists.Count > 0)
			{
				foreach (ChannelList channelList in channelLists)
				{
					// With ignoreAllLists set, the two built-in lists are left out entirely.
					if (ignoreAllLists && (channelList.Name == "AllVideo" || channelList.Name == "AllAudio"))
						continue;

					TreeNode cv = GetTreeNode(node, channelList);
					// The built-in lists get a fresh query object on each rebuild, which
					// UpdateChannelListContent then runs through Update.
					if (channelList.Name == "AllVideo")
						channelList.Query = new ChannelQuery_AllVideo();
					else if (channelList.Name == "AllAudio")
						channelList.Query = new ChannelQuery_AllAudio();
					
					UpdateChannelListContent(cv, channelList);

					// Node exists, don't delete it
					for (int i = 0; i < currentNodes.Count; i++)
						if ((currentNodes[i] as ChannelListTreeNode).ChannelList == channelList)
						{
							currentNodes.RemoveAt(i);
							break;
						}
				}
			}

			// Delete unused ChannelList nodes
			foreach (TreeNode remNode in currentNodes)
				Nodes.Remove(remNode);
		}
		
		/// <summary>
		/// Runs the list's query if it has one and adds the list to the transaction, tracing any
		/// failure. Each entry, either a Channel or a ChannelReference carrying a descriptor, then
		/// becomes a child node. Removals are collected and applied only after the loop, so the
		/// Keys being enumerated are not changed mid-loop. A single Commit writes the changes.
		/// </summary>
		private void UpdateChannelListContent(TreeNode view, ChannelList channelList)
		{
			TransactionContext context = new TransactionContext();

			if (channelList.Query != null)
			{
				try
				{
					channelList.Update();
					context.Add(channelList);
				}
				catch(Exception ex)
				{
					PTrace.DERR(PTraceConfig.DefaultTraceModule,"--- UpdateChannelListContent: " + ex.Message);
				}
			}

			ArrayList removeChannels = new ArrayList();
			foreach(int idx in channelList.Channels.Keys)
			{
				object obj = channelList.Channels[idx];

				Channel channel = obj as Channel;
				IChannelDescriptor channelDescriptor = null;
					
				if ((obj as ChannelReference) != null)
				{
					channel = (obj as ChannelReference).Channel;
					channelDescriptor = (obj as ChannelReference).ChannelDescriptor;
				}
		
				// Rejected entries and those in StateNone are removed from the list itself and
				// committed; hidden auxiliary channels stay in it.
				if (AcceptChannel(channel) && channel.State != ObjectState.StateNone)
					view.Nodes.Add(new ChannelTreeNode(channel, channelDescriptor));
				else if (channel == null || !channel.IsAuxilary || channel.State == ObjectState.StateNone) removeChannels.Add(idx);
			}
			if (removeChannels.Count > 0)
			{
				foreach (int removeIdx in removeChannels)
					channelList.Channels.Remove(removeIdx);

				context.Add(channelList);
			}
			context.Commit();
		}
		#endregion
		#endregion

		#region Query Helper Methods
		/// <summary>
		/// Executed at most once per rebuild; UpdateChannels nulls the cache.
		/// </summary>
		private IQueryResult AllChannels
		{
			get
			{
				if (this._queryChannels == null)
				{
					IQuery query = new Query(typeof(Channel));
					this._queryChannels = query.Execute();
				}
				return this._queryChannels;
			}
		}

		private IQueryResult AllChannelLists
		{
			get
			{
				if (this._queryChannelLists == null)
				{
					IQuery query = new Query(typeof(ChannelList));
					this._queryChannelLists = query.Execute();
				}
				return this._queryChannelLists;
			}
		}
		
		#region Tree Helper Methods
		public TreeNode GetExistingTreeNode(ChannelList channelList)
		{
			return GetExistingTreeNode(Nodes, channelList);
		}

		public TreeNode GetExistingTreeNode(TreeNode parentNode, ChannelList channelList)
		{
			return GetExistingTreeNode(parentNode.Nodes, channelList);
		}

		/// <summary>
		/// Searches direct children only and matches the list by reference; returns null when none
		/// match.
		/// </summary>
		public TreeNode GetExistingTreeNode(TreeNodeCollection nodes, ChannelList channelList)
		{
			foreach (TreeNode node in nodes)
			{
				if (node is ChannelListTreeNode)
				{
					if ((node as ChannelListTreeNode).ChannelList == channelList)
						return node;
				}
			}
			return null;
		}

		/// <summary>
		/// Find-or-create at top level; the new node's Text is the translated list name.
		/// </summary>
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

		public TreeNode GetTreeNode(TreeNode parentNode, ChannelList channelList)
		{
			TreeNode node = GetExistingTreeNode(parentNode, channelList);
			if (node == null)
			{
				node = new ChannelListTreeNode(channelList);
				parentNode.Nodes.Add(node);
			}

			return node;
		}

		private TreeNode GetTreeNode(string name)
		{
			return GetTreeNode(Nodes, name);
		}

		private TreeNode GetTreeNode(TreeNode parentNode, string name)
		{
			return GetTreeNode(parentNode.Nodes, name);
		}

		/// <summary>
		/// Find-or-create by translated text among direct children only, with the first match
		/// winning. New nodes are SortedTreeNode, so they sort when expanded.
		/// </summary>
		private TreeNode GetTreeNode(TreeNodeCollection nodes, string name)
		{
			name = Global.Translated(name);

			foreach (TreeNode node in nodes)
			{
				if (node.Text == name)
					return node;
			}

			TreeNode newNode = new SortedTreeNode(name);
			nodes.Add(newNode);
			return newNode;

		}
		#endregion
		#endregion

		#region Event Handlers
		/// <summary>
		/// Accordion behaviour: before a node opens, every other expanded branch is closed.
		/// </summary>
		private void ChannelTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			Collapse(Nodes, e.Node);
		}

		/// <summary>
		/// An expanded node outside the target's path is collapsed; every other node is walked
		/// recursively.
		/// </summary>
		private void Collapse(TreeNodeCollection nodes, TreeNode nodeToExpand)
		{
			foreach (TreeNode node in nodes)
			{
				if (!IsChild(node, nodeToExpand) && node.IsExpanded)
					node.Collapse();
				else if (node.Nodes.Count > 0)
					Collapse(node.Nodes, nodeToExpand);
			}
		}

		/// <summary>
		/// True when childNode is parentNode itself or any node below it, searching the whole
		/// subtree depth-first.
		/// </summary>
		private bool IsChild(TreeNode parentNode, TreeNode childNode)
		{
			if (parentNode == childNode)
				return true;

			foreach (TreeNode node in parentNode.Nodes)
			{
				if (IsChild(node, childNode))
					return true;
			}
			return false;
		}

		private void ChannelTreeView_AfterExpand(object sender, TreeViewEventArgs e)
		{
			if (e.Node is SortedTreeNode)
				(e.Node as SortedTreeNode).Sort();
		}


		/// <summary>
		/// Guards against re-entry, because setting SelectedNode and calling Expand inside the
		/// handler can raise AfterSelect again.
		/// </summary>
		private bool _processSelect = false;
		/// <summary>
		/// The first AfterSelect is skipped, so it raises no SelectedItemChanged.
		/// </summary>
		private bool _ignoreFirstSelect = true;

		private void ChannelTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (_processSelect)
				return;

			if (_ignoreFirstSelect)
				_ignoreFirstSelect = false;
			else
			{
				_processSelect = true;
				if (SelectedNode != null)
				{
					// A node with children is reselected and expanded; exceptions there are
					// swallowed.
					if (SelectedNode.Nodes.Count > 0)
					{
						TreeNode selectedNode = SelectedNode;
						try
						{
							this.SelectedNode = selectedNode;
							selectedNode.Expand();
						}
						catch {}
					}
					// Any node that is not a ChannelTreeNode yields a null SelectedItem.
					SelectedItem = SelectedNode as ChannelTreeNode;
				}
				else
					SelectedItem = null;

				_processSelect = false;
			}
		}


		#region Multiselect Logic

		#region Private members
		private bool allowMultipleSelection = false;
		/// <summary>
		/// Ctrl and Shift states from the most recent key event; DoSelect and OnBeforeSelect read
		/// them.
		/// </summary>
		private bool isCtrlKeyPressed = false;
		private bool isShiftKeyPressed = false;
		private ChannelNodeList selectedNodes = new ChannelNodeList();
		/// <summary>
		/// Anchor of a Shift range; updated on each selection made without Shift.
		/// </summary>
		private TreeNode lastSingleSelectedNode = null;
		#endregion

		#region Public properties
		public bool AllowMultipleSelection
		{
			get { return allowMultipleSelection; }
			set { allowMultipleSelection = value; }
		}

		public ChannelNodeList SelectedChannelTreeNodes
		{
			get { return selectedNodes; }
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Dragging a node outside the highlighted set replaces the set with that node; dragging a
		/// highlighted node keeps the whole set.
		/// </summary>
		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			// Make sure dragged node gets selected
			TreeNode draggedNode = (TreeNode)e.Item;
			if (!this.IsNodeSelected(draggedNode))
			{
				this.UnselectAll();
				this.SelectedNode = draggedNode;
			}
			
			base.OnItemDrag(e);
		}
		#endregion

		#region Private methods

		private void ReadKeyStates(KeyEventArgs e)
		{
			isCtrlKeyPressed = e.Control;
			isShiftKeyPressed = e.Shift;
		}

		private bool IsNodeSelected(TreeNode n)
		{
			if (n == null)
				return false;

			return !(this.selectedNodes.IndexOf(n) == -1);
		}

		/// <summary>
		/// Highlights an unselected node and adds it to the list; with canToggle, an already
		/// selected node is unselected instead.
		/// </summary>
		private void SelectNode(TreeNode n, bool canToggle)
		{
			if (n == null)
				return;

			if (this.IsNodeSelected(n))
			{
				if (canToggle)
					this.UnselectNode(n);
			}
			else
			{
				n.BackColor = System.Drawing.SystemColors.Highlight;
				n.ForeColor = System.Drawing.SystemColors.HighlightText;
				this.selectedNodes.Add(n);
			}
		}

		private void UnselectNode(TreeNode n)
		{
			if (n == null)
				return;
			n.BackColor = System.Drawing.SystemColors.Window;
			n.ForeColor = System.Drawing.SystemColors.WindowText;
			this.selectedNodes.Remove(n);
		}

		/// <summary>
		/// Shift selects the range from the anchor to SelectedNode, keeping the existing set only
		/// if Ctrl is also held; Ctrl alone toggles; a plain selection replaces the set.
		/// </summary>
		private void DoSelect()
		{
			// Do multiselection
			if (this.isShiftKeyPressed)
			{
				// Unselect all if ctrl is not also pressed
				if (!this.isCtrlKeyPressed)
					this.UnselectAll();
				// Make range selection of nodes
				this.SelectRange();
			}
			else if (this.isCtrlKeyPressed)
			{
				// Toggle
				this.SelectNode(this.SelectedNode, true);
			}
			else
			{
				// Unselect all and select single
				this.UnselectAll();
				this.SelectNode(this.SelectedNode, false);
			}
		}

		/// <summary>
		/// Works only between siblings and includes both ends in either direction; for example,
		/// anchor 5 and current 2 give direction -1 and select 5, 4, 3 and 2.
		/// </summary>
		private void SelectRange()
		{
			if (this.lastSingleSelectedNode == null || this.SelectedNode == null)
				return;
			// Only makes sense if siblings
			if (this.lastSingleSelectedNode.Parent != this.SelectedNode.Parent)
				return;

			// Top-level siblings have a null Parent, so the control's own Nodes are used.
			TreeNodeCollection nodes = (this.lastSingleSelectedNode.Parent != null) ? this.lastSingleSelectedNode.Parent.Nodes : this.Nodes;
			// Determine direction
			int start = this.lastSingleSelectedNode.Index;
			int end = this.SelectedNode.Index;
			int direction = (start < end ? 1 : -1);

			for (int n = start; (direction == 1 ? n <= end : n >= end); n += direction)
				this.SelectNode(nodes[n], false);
		}

		private void UnselectAll()
		{
			// Always removes the first entry; UnselectNode also restores the colours and shrinks
			// the list.
			while (this.selectedNodes.Count != 0)
				this.UnselectNode((TreeNode)this.selectedNodes[0]);
		}
		#endregion

		#region Overriden handlers
		/// <summary>
		/// Ctrl+A highlights all siblings of the current channel node. Setting SelectedNode runs
		/// OnAfterSelect, which moves the anchor and toggles; the anchor is then reset to the first
		/// sibling and the set cleared before SelectRange.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (!allowMultipleSelection)
				return;

			this.ReadKeyStates(e);

			// Matches A with Control only; adding Shift makes it a different KeyData.
			if ((int)e.KeyData == ((int)Keys.A | (int)Keys.Control))
			{
				if (!(this.SelectedNode is ChannelTreeNode))
					return;
				TreeNodeCollection nodes = (this.SelectedNode.Parent != null) ? this.SelectedNode.Parent.Nodes : this.Nodes;
				this.SelectedNode = nodes[nodes.Count - 1];
				lastSingleSelectedNode = nodes[0];
				this.UnselectAll();
				this.SelectRange();
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);

			if (!allowMultipleSelection)
				return;
			ReadKeyStates(e);
		}

		/// <summary>
		/// Releasing a mouse button without Ctrl held clears the highlighted set.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			if (!allowMultipleSelection)
				return;

			if (this.isCtrlKeyPressed)
				return;

			this.UnselectAll();
		}

		/// <summary>
		/// A Ctrl-click on a highlighted channel node cancels the native selection and unhighlights
		/// the node.
		/// </summary>
		protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
		{
			base.OnBeforeSelect(e);

			if (!allowMultipleSelection)
				return;
			if (!(e.Node is ChannelTreeNode))
				return;

			if (this.isCtrlKeyPressed && this.IsNodeSelected(e.Node))
			{
				e.Cancel = true;
				this.UnselectNode(e.Node);
			}
		}

		/// <summary>
		/// Only channel nodes take part; the anchor moves unless Shift is held, and DoSelect then
		/// applies the key states.
		/// </summary>
		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);

			if (!allowMultipleSelection)
				return;
			if (!(e.Node is ChannelTreeNode))
				return;

			if (!this.isShiftKeyPressed)
				lastSingleSelectedNode = this.SelectedNode;

			DoSelect();
		}
		#endregion

		#endregion

		#endregion
	}
}
