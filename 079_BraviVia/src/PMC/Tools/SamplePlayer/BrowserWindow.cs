/*
 * Shows persisted channel lists, TV, audio, image and news channels, and video, music and photo
 * media items in one tree, and lets the user create, edit, delete and play them. The constructor
 * builds the tree once and then subscribes to create, change and delete events from the Channel
 * and ChannelList persistence managers; each event records that a change arrived and runs a full
 * rebuild on the window's thread through Invoke. UpdateTreeView clears the tree and rebuilds every
 * section. The suspendUpdate flag blocks rebuilds both during bulk work (channel scan, removing
 * inactive channels) and while a rebuild is running, and _refreshedWhileSuspended lets
 * ResumeUpdate run a rebuild that was skipped. Channel and channel-list editors dock to the right,
 * disable their related menu items and allow dragging from the tree until they close, and a
 * double-click hands the selected channel, descriptor or media item to the player process.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

using BraviVia.QUASL;

using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.LORRETOR.Tools.SamplePlayer.Channels;

namespace BraviVia.PMC.Tools.SamplePlayer
{
	/// <summary>
	/// Summary description for BrowserWindow.
	/// </summary>
	public class BrowserWindow : CustomizableToolbox
	{
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemChannelScan;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItemChannelNew;
		private System.Windows.Forms.MenuItem menuItemChannelNewAudio;
		private System.Windows.Forms.MenuItem menuItemChannelNewVideo;
		private System.Windows.Forms.MenuItem menuItemChannelEdit;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItemChannelRemoveAllInactive;
		private System.Windows.Forms.MenuItem menuItemChannelRemoveSelected;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItemChannelListNew;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItemChannelListEdit;
		private System.Windows.Forms.MenuItem menuItemChannelListDelete;
		/// <summary>
		/// Set by every persistence event and cleared by SuspendUpdate and ResumeUpdate; if it is
		/// still true when ResumeUpdate runs, one more rebuild is made.
		/// </summary>
		private bool _refreshedWhileSuspended;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// While true, UpdateTreeView returns at once; set by SuspendUpdate and by UpdateTreeView
		/// itself for the length of a rebuild, and cleared only by ResumeUpdate.
		/// </summary>
		private bool suspendUpdate = false;

		/// <summary>
		/// Initialize window
		/// </summary>
		public BrowserWindow()
		{
			// Must run first because the tree and menu items it creates are used by
			// UpdateTreeView, which sets the enabled state of the "Remove all inactive" item.
			InitializeComponent();
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			
			// Update tree
			UpdateTreeView();

			// Setup persistent object monitoring
			IPersistenceManager pm;
			// Subscriptions come after the first build, so only later changes trigger rebuilds; a
			// null manager means that type is never watched and its changes show only on the next
			// explicit rebuild.
			pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(Channel));
			if (pm != null)
			{
				// Create, change and delete all go to one handler because each of them is answered
				// with the same full rebuild.
				pm.ObjectChangeDetected += new ObjectPersistencyEventHandler(pm_ObjectChangeDetected);
				pm.ObjectCreateDetected += new ObjectPersistencyEventHandler(pm_ObjectChangeDetected);
				pm.ObjectDeleteDetected += new ObjectPersistencyEventHandler(pm_ObjectChangeDetected);
				pm.EnableWatcher = true;
			}
			pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(ChannelList));
			if (pm != null)
			{
				pm.ObjectChangeDetected += new ObjectPersistencyEventHandler(pm_ObjectChangeDetected);
				pm.ObjectCreateDetected += new ObjectPersistencyEventHandler(pm_ObjectChangeDetected);
				pm.ObjectDeleteDetected += new ObjectPersistencyEventHandler(pm_ObjectChangeDetected);
				pm.EnableWatcher = true;
			}


		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
					components.Dispose();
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
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemChannelScan = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemChannelNew = new System.Windows.Forms.MenuItem();
			this.menuItemChannelNewAudio = new System.Windows.Forms.MenuItem();
			this.menuItemChannelNewVideo = new System.Windows.Forms.MenuItem();
			this.menuItemChannelEdit = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemChannelRemoveAllInactive = new System.Windows.Forms.MenuItem();
			this.menuItemChannelRemoveSelected = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemChannelListNew = new System.Windows.Forms.MenuItem();
			this.menuItemChannelListEdit = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItemChannelListDelete = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.ImageIndex = -1;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = -1;
			this.treeView1.Size = new System.Drawing.Size(192, 363);
			this.treeView1.Sorted = true;
			this.treeView1.TabIndex = 0;
			this.treeView1.AllowDrop = true;
			this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
			this.treeView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView1_ItemDrag);
			this.treeView1.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView1_DragOver);
			this.treeView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView1_DragDrop);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem2,
																					  this.menuItem3});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemChannelScan});
			this.menuItem1.Text = "Options";
			// 
			// menuItemChannelScan
			// 
			this.menuItemChannelScan.Index = 0;
			this.menuItemChannelScan.Text = "Channel scan ...";
			this.menuItemChannelScan.Click += new System.EventHandler(this.menuItemChannelScan_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItemChannelNew,
																					   this.menuItemChannelEdit,
																					   this.menuItem4,
																					   this.menuItemChannelRemoveAllInactive,
																					   this.menuItemChannelRemoveSelected});
			this.menuItem2.Text = "Channels";
			// 
			// menuItemChannelNew
			// 
			this.menuItemChannelNew.Index = 0;
			this.menuItemChannelNew.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							   this.menuItemChannelNewVideo,
																							   this.menuItemChannelNewAudio});
			this.menuItemChannelNew.Text = "New";
			// 
			// menuItemChannelNewAudio
			// 
			this.menuItemChannelNewAudio.Index = 1;
			this.menuItemChannelNewAudio.Text = "Audio/Radio.";
			this.menuItemChannelNewAudio.Click += new System.EventHandler(this.menuItemChannelNewAudio_Click);
			// 
			// menuItemChannelNewVideo
			// 
			this.menuItemChannelNewVideo.Index = 0;
			this.menuItemChannelNewVideo.Text = "Video/TV";
			this.menuItemChannelNewVideo.Click += new System.EventHandler(this.menuItemChannelNewVideo_Click);
			// 
			// menuItemChannelEdit
			// 
			this.menuItemChannelEdit.Index = 1;
			this.menuItemChannelEdit.Text = "Properties...";
			this.menuItemChannelEdit.Click += new System.EventHandler(this.menuItemChannelEdit_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			this.menuItem4.Text = "-";
			// 
			// menuItemChannelRemoveAllInactive
			// 
			this.menuItemChannelRemoveAllInactive.Index = 3;
			this.menuItemChannelRemoveAllInactive.Text = "Remove all inactive";
			this.menuItemChannelRemoveAllInactive.Click += new System.EventHandler(this.menuItemChannelRemoveAllInactive_Click);
			// 
			// menuItemChannelRemoveSelected
			// 
			this.menuItemChannelRemoveSelected.Index = 4;
			this.menuItemChannelRemoveSelected.Text = "Remove selected";
			this.menuItemChannelRemoveSelected.Click += new System.EventHandler(this.menuItemChannelRemoveSelected_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItemChannelListNew,
																					   this.menuItemChannelListEdit,
																					   this.menuItem7,
																					   this.menuItemChannelListDelete});
			this.menuItem3.Text = "ChannelLists";
			// 
			// menuItemChannelListNew
			// 
			this.menuItemChannelListNew.Index = 0;
			this.menuItemChannelListNew.Text = "New ...";
			this.menuItemChannelListNew.Click += new System.EventHandler(this.menuItemChannelListNew_Click);
			// 
			// menuItemChannelListEdit
			// 
			this.menuItemChannelListEdit.Index = 1;
			this.menuItemChannelListEdit.Text = "Edit ...";
			this.menuItemChannelListEdit.Click += new System.EventHandler(this.menuItemChannelListEdit_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 2;
			this.menuItem7.Text = "-";
			// 
			// menuItemChannelListDelete
			// 
			this.menuItemChannelListDelete.Index = 3;
			this.menuItemChannelListDelete.Text = "Delete";
			this.menuItemChannelListDelete.Click += new System.EventHandler(this.menuItemChannelListDelete_Click);
			// 
			// BrowserWindow
			// 
			this.ClientSize = new System.Drawing.Size(192, 363);
			this.Controls.Add(this.treeView1);
			this.Menu = this.mainMenu1;
			this.Name = "BrowserWindow";
			this.Text = "Browser";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Channel nodes built for a specific device carry a descriptor and yield it, plain channel
		/// nodes yield their Channel, media item nodes yield their item; section headers, channel
		/// list nodes and a null selection yield null.
		/// </summary>
		private object GetObjectToPlay(object selectedNode)
		{
			// Get selected object
			ChannelTreeNode ctn = selectedNode as ChannelTreeNode;
			if (ctn != null)
			{
				if (ctn.ChannelDescriptor != null) 
					return ctn.ChannelDescriptor;
				else
					return ctn.Channel;
			}
			else
			{
				MediaItemTreeNode mtn = selectedNode as MediaItemTreeNode;
				if (mtn != null)
					return mtn.MediaItem;
			}
			return null;
		}

		/// <summary>
		/// Suspend updates
		/// </summary>
		public void SuspendUpdate()
		{
			// Clearing the flag here means only changes that arrive after this call cause a
			// rebuild on resume.
			suspendUpdate = true;
			_refreshedWhileSuspended = false;
		}

		/// <summary>
		/// Resume updates
		/// </summary>
		public void ResumeUpdate()
		{
			// Lifting the block comes first so the rebuild below is not rejected by its own guard.
			suspendUpdate = false;
			if (_refreshedWhileSuspended)
			{
				_refreshedWhileSuspended = false;
				// Invoke runs UpdateTreeView on the window's thread, synchronously when the caller
				// is already on that thread.
				this.Invoke(new UpdateTreeViewDelegate(UpdateTreeView));
			}

		}

		/// <summary>
		/// Main routine to update contents of TreeView
		/// </summary>
		public void UpdateTreeView()
		{
			// A skipped rebuild is not lost when it came from a persistence event, since that
			// event has already set _refreshedWhileSuspended.
			if (suspendUpdate) return;


			// Because suspendUpdate blocks reentry, the counter normally goes from 0 to 1 and
			// back, so a value above 5 is only traced as an error and does not stop the rebuild.
			_updateCount++;
			PTrace.D2("UpdateCount: " + _updateCount);
			if (_updateCount > 5)
				PTrace.DERR("Too many updates");

			// Blocks nested rebuilds while nodes are being added; the ResumeUpdate call at the end
			// is what clears it again.
			suspendUpdate = true;

			// -- show wait cursor ---
			this.Cursor = Cursors.WaitCursor;

			// Delete all nodes
			treeView1.Nodes.Clear();

			// Sections are built in this order, but treeView1.Sorted is true, so the tree shows
			// nodes sorted by their text.
			UpdateTreeView_ChannelLists();

			UpdateTreeView_Channels_TV();
			UpdateTreeView_Channels_Audio();
			UpdateTreeView_Channels_Image();
			UpdateTreeView_Channels_News();

			UpdateTreeView_Videos();
			UpdateTreeView_Audio();
			UpdateTreeView_Image();

			// -- remove hourglass cursor
			this.Cursor = null;

			_updateCount--;
			// With the counter back at 0, ResumeUpdate lifts the block set above and rebuilds once
			// more if a change event was recorded.
			if (_updateCount < 1)
				ResumeUpdate();

		}

		int _updateCount = 0;

		/// ////////////////////////////////////////
		/// Channel Lists
		/// ////////////////////////////////////////
		private void UpdateTreeView_ChannelLists()
		{
    		// Reads every persisted ChannelList; the built-in lists named AllVideo and AllAudio
    		// get a new query object on every rebuild, and if either is missing it is created and
    		// stored here.
    		TreeNode tn = new TreeNode("Channel lists");
			treeView1.Nodes.Add(tn);

			IQuery qcl = new Query(typeof(ChannelList));
			IQueryResult r = qcl.Execute();

			bool foundAllVideo = false;
			bool foundAllAudio = false;
		
			if (r != null && r.Count > 0)
			{
				foreach (ChannelList channelList in r)
				{
					// The names are compared exactly, so a list named "allvideo" is treated as an
					// ordinary list.
					if (channelList.Name == "AllVideo")
					{
						channelList.Query = new ChannelQuery_AllVideo();
						foundAllVideo = true;
					}
					else if (channelList.Name == "AllAudio")
					{
						channelList.Query = new ChannelQuery_AllAudio();
						foundAllAudio = true;
					}
					// Only lists that have a query get Update and Commit before display; lists
					// without one are shown as loaded.
					if (channelList.Query != null)
					{
						channelList.Update();
						channelList.Commit();
					}
					UpdateTreeView_ChannelList(tn, channelList);
				}
			}

			// Create 'AllVideo' if it doesn't exist
			ChannelList allVideoList;
			// A failed creation returns null, so the list is just left out of this rebuild and
			// creation is tried again on the next one.
			if (!foundAllVideo)
			{
				allVideoList = CreateChannelList(
					"AllVideo",
					new ChannelQuery_AllVideo());
				if (allVideoList != null)
					UpdateTreeView_ChannelList(tn, allVideoList);
			}

			// Create 'AllAudio' if it doesn't exist
			ChannelList allAudioList;
			if (!foundAllAudio)
			{
				allAudioList = CreateChannelList(
					"AllAudio",
					new ChannelQuery_AllAudio());
				if (allAudioList != null)
					UpdateTreeView_ChannelList(tn, allAudioList);
			}
		}

		/// <summary>
		/// Adds one node for the list and one child per entry in Channels, passing the channel
		/// number it is stored under; Cleanup runs before the entries are read, and entries that
		/// are not a Channel or throw while read are skipped.
		/// </summary>
		private void UpdateTreeView_ChannelList(TreeNode parentNode, ChannelList cl)
		{
			ChannelListTreeNode cltn = new ChannelListTreeNode(cl);
			parentNode.Nodes.Add(cltn);

			// Create tree
			cl.Cleanup();

			Channel c;
			foreach (int channelNumber in cl.Channels.Keys)
			{
				try {
					c = cl.Channels[channelNumber] as Channel;
					if (c != null)
						cltn.Nodes.Add(new ChannelTreeNode(c, channelNumber));
				} catch {}
			}

			// Debugging
			PTrace.D2("ChannelList: " + cl.Name + " (" + cl.State + ")");
			cl.Commit();
		}

		/// <summary>
		/// Sets name and query, then calls Update, Create and Commit in that order; any exception
		/// is swallowed and null returned, which both callers check for.
		/// </summary>
		private ChannelList CreateChannelList(string name, IQuery query)
		{
			try {

				// Create channel list
				ChannelList cl = new ChannelList();
				cl.Name = name;
				cl.Query = query;
				cl.Update();
				cl.Create();
				cl.Commit();

				// Return channel list
				return cl;

			} catch {
			}
			return null;
		}

		/// ////////////////////////////////////////
		/// Channels
		/// ////////////////////////////////////////

		private void UpdateTreeView_Channels_TV()
		{
    		// The header node is added before the query runs, so the section shows even when no
    		// channels match.
    		TreeNode tn = new TreeNode("TV Channels");
			treeView1.Nodes.Add(tn);

			// Create query
			IQuery q = new ChannelQuery_AllVideo();

			// Execute query
			IQueryResult r = q.Execute();
			if (r == null || r.Count == 0) return;
			UpdateTreeView_Channels(tn, r);
		}

		private void UpdateTreeView_Channels_Image()
		{
    		TreeNode tn = new TreeNode("Image Channels");
			treeView1.Nodes.Add(tn);

			// Create query
			IQuery q = new ChannelQuery_AllImage();

			// Execute query
			IQueryResult r = q.Execute();
			if (r == null || r.Count == 0) return;
			UpdateTreeView_Channels(tn, r);
		}

		private void UpdateTreeView_Channels_News()
		{
    		TreeNode tn = new TreeNode("News Channels");
			treeView1.Nodes.Add(tn);

			// Create query
			IQuery q = new Query(typeof(Channel));
			// News channels are selected by comparing the stored MediaType with the string form of
			// MediaItemType.Text.
			q.And(new QueryExpressionEqual(
				"MediaType", MediaItemType.Text.ToString()));

			// Execute query
			IQueryResult r = q.Execute();
			if (r == null || r.Count == 0) return;
			UpdateTreeView_Channels(tn, r);
		}

		private void UpdateTreeView_Channels_Audio()
		{
			TreeNode tn = new TreeNode("Audio Channels");
			treeView1.Nodes.Add(tn);

			// Create query
			IQuery q = new ChannelQuery_AllAudio();

			// Execute query
			IQueryResult r = q.Execute();
			if (r == null || r.Count == 0) return;
			UpdateTreeView_Channels(tn, r);
		}

		/// <summary>
		/// Every active channel is listed under "Active Channels" and again once per descriptor
		/// under a device node placed directly below the section node; inactive channels go under a
		/// second node that is added only if it has children.
		/// </summary>
		private void UpdateTreeView_Channels(TreeNode parentNode, IQueryResult r)
		{
			// Subnodes
    		TreeNode tnActive = new TreeNode("Active Channels");
    		TreeNode tnInactive = new TreeNode("Inactivate Channels");
			parentNode.Nodes.Add(tnActive);

			// Create channels
			Channel c;
			string deviceName;
			string errorMessage;
			TreeNode tnDevice;

			foreach (object o in r)
			{
				// Get channel
				c = (Channel)o;

				// Check if channel is active
				if (c.Active)
				{
					// Create and add node
					tnActive.Nodes.Add(new ChannelTreeNode(c));

					// Create one node for each 'device' (capture card)
					// the channel is available on
					foreach (IChannelDescriptor ncd in c.ChannelDescriptors)
					{
						try
						{
							// URL descriptors are grouped under "Streaming"; others read
							// DeviceName and, if readable, append TunerName, so device "Card A"
							// with tuner "T1" gives the node text "Card A (T1)".
							deviceName = null;
							if (ncd is URLChannelDescriptor) deviceName = "Streaming";
							if (deviceName == null)
							{
								// If DeviceName cannot be read, the exception is caught below and
								// this descriptor gets no device node.
								deviceName = PropertyHelper.GetValue(ncd, "DeviceName").ToString();
								try 
								{
									errorMessage = PropertyHelper.GetValue(ncd, "TunerName").ToString();
									deviceName += " (" + errorMessage + ")";
								} 
								catch 
								{}
							}

							if (deviceName != null)
							{
								// Descriptors with the same device text share one node, found by
								// exact text among the section's direct children.
								tnDevice = GetNode(parentNode, deviceName);
								if (tnDevice == null)
								{
									tnDevice = new TreeNode(deviceName);
									parentNode.Nodes.Add(tnDevice);
								}
								tnDevice.Nodes.Add(new ChannelTreeNode(c, ncd));
							}
						}
						catch
						{}
					}
				}
				else
				{
					// Create and add node to deactive group
					tnInactive.Nodes.Add(new ChannelTreeNode(c));
				}
			}

			// This runs once per non-empty channel section, so the menu item's state ends up set
			// by the last such section built in UpdateTreeView.
			if (tnInactive.Nodes.Count > 0) 
			{
				parentNode.Nodes.Add(tnInactive);
				menuItemChannelRemoveAllInactive.Enabled = true;
			}
			else
				menuItemChannelRemoveAllInactive.Enabled = false;

			return;
		}

		private TreeNode GetNode(TreeNode parentNode, string name)
		{
			// Iterate tree
			TreeNode tn = parentNode.FirstNode;
			// Scans only direct children, in their current order, and stops at the first exact
			// text match; returns null when none matches.
			for (; tn != null && tn.Text != name; tn = tn.NextNode);
			return tn;
		}

		/// ////////////////////////////////////////
		/// Video
		/// ////////////////////////////////////////

		private void UpdateTreeView_Videos()
		{
    		// Items that throw while their node is built are skipped, so one bad item does not
    		// empty the section.
    		TreeNode tn = new TreeNode("Videos");
			treeView1.Nodes.Add(tn);

			// Create query
			BaseMediaItemQuery_AllVideo q = new BaseMediaItemQuery_AllVideo();

			// Execute query
			IQueryResult r = q.Execute();
			if (r == null || r.Count == 0) return;

			foreach (BaseMediaItem bmi in r)
			{
				try {
					// Create node
					tn.Nodes.Add(new MediaItemTreeNode(bmi));
				} catch {}
			}
		}

		/// ////////////////////////////////////////
		/// Audio
		/// ////////////////////////////////////////

		private void UpdateTreeView_Audio()
		{
    		TreeNode tn = new TreeNode("Music");
			treeView1.Nodes.Add(tn);

			// Create query
			BaseMediaItemQuery_AllAudio q = new BaseMediaItemQuery_AllAudio();

			// Execute query
			IQueryResult r = q.Execute();
			if (r == null || r.Count == 0) return;

			foreach (BaseMediaItem bmi in r)
			{
				try {
					// Create node
					tn.Nodes.Add(new MediaItemTreeNode(bmi));
				} catch {}
			}
		}

		/// ////////////////////////////////////////
		/// Images
		/// ////////////////////////////////////////

		private void UpdateTreeView_Image()
		{
			TreeNode tn = new TreeNode("Photos");
			treeView1.Nodes.Add(tn);

			// Create query
			BaseMediaItemQuery_AllImage q = new BaseMediaItemQuery_AllImage();

			// Execute query
			IQueryResult r = q.Execute();
			if (r == null || r.Count == 0) return;

			foreach (BaseMediaItem bmi in r)
			{
				try {
					// Create node
					tn.Nodes.Add(new MediaItemTreeNode(bmi));
				} catch {}
			}
		}

		/// ////////////////////////////////////////////////////////////
		/// Handle persistency events
		/// ////////////////////////////////////////////////////////////
		private void pm_ObjectChangeDetected(object sender, ObjectPersistencyEventArgs args)
		{
			// The flag is set before the rebuild so that, if updates are suspended, ResumeUpdate
			// still rebuilds later; Invoke blocks the caller until the rebuild has run on the
			// window's thread.
			_refreshedWhileSuspended = true;
			this.Invoke(new UpdateTreeViewDelegate(UpdateTreeView));
		}

		/// ////////////////////////////////////////////////////////////
		/// Main menu
		/// ////////////////////////////////////////////////////////////

		/// <summary>
		/// Start channel scan
		/// </summary>
		private void menuItemChannelScan_Click(object sender, System.EventArgs e)
		{
			// Suspending around the modal dialog means change events during the scan only set the
			// flag, and at most one rebuild follows when it closes.
			this.SuspendUpdate();
			ChannelScanWindow csw = new ChannelScanWindow();
			csw.ShowDialog(this);
			this.ResumeUpdate();
		}

		/// <summary>
		/// Add new video channel
		/// </summary>
		private void menuItemChannelNewVideo_Click(object sender, System.EventArgs e)
		{
			// Create Channel
			Channel c = new Channel();
			c.MediaType = MediaItemType.Video;
			// Create is called before the editor opens; no Commit is made here.
			c.Create();

			ShowChannelEditor(c);
		}

		/// <summary>
		/// Add new audio channel
		/// </summary>
		private void menuItemChannelNewAudio_Click(object sender, System.EventArgs e)
		{
			// Create Channel
			Channel c = new Channel();
			c.MediaType = MediaItemType.Audio;
			c.Create();

			ShowChannelEditor(c);
		}

		private void menuItemChannelEdit_Click(object sender, System.EventArgs e)
		{
			// Device nodes yield a descriptor rather than a Channel, so editing does nothing
			// unless the channel's own node is selected.
			Channel c = GetObjectToPlay(treeView1.SelectedNode) as Channel;
			if (c == null) return;
			ShowChannelEditor(c);
		}

		/// <summary>
		/// Show channel editor
		/// </summary>
		private void ShowChannelEditor(Channel c)
		{
			// The editor is not modal, so these items stay disabled until properties_Closed
			// enables them again, and dragging from the tree is allowed only while it is open.
			menuItemChannelEdit.Enabled = false;
			menuItemChannelRemoveAllInactive.Enabled = false;
			menuItemChannelRemoveSelected.Enabled = false;

			ChannelProperties cp = new ChannelProperties();
			cp.Closed += new EventHandler(properties_Closed);
			cp.Channel = c;

			// Attach to parent
			cp.AttachToWindow(this, DockPosition.Right);
			cp.Show();
			_bAlloDrag = true;
		}

		private void properties_Closed(object sender, System.EventArgs e)
		{
			_bAlloDrag = false;
			
			menuItemChannelEdit.Enabled = true;
			menuItemChannelRemoveAllInactive.Enabled = true;
			menuItemChannelRemoveSelected.Enabled = true;
		}

		private void menuItemChannelRemoveAllInactive_Click(object sender, System.EventArgs e)
		{
			// Only video channels are queried here; each inactive one is deleted and committed
			// while rebuilds are suspended.
			IQuery q = new ChannelQuery_AllVideo();
			IQueryResult r = q.Execute();
			// Returning before SuspendUpdate keeps suspend and resume paired.
			if (r == null || r.Count == 0) return;

			bool deletedChannels = false;
			SuspendUpdate();
			foreach (Channel c in r)
				if (!c.Active) 
				{
					deletedChannels = true;
					c.Delete();
					c.Commit();
				}
			// The 200 ms pause happens only when something was deleted; ResumeUpdate then rebuilds
			// once if any delete event was recorded.
			if (deletedChannels) Thread.Sleep(200);
			ResumeUpdate();
		}

		private void menuItemChannelRemoveSelected_Click(object sender, System.EventArgs e)
		{
			// Only a Channel result is deleted; no rebuild is called here, so the tree changes
			// only through the delete event from the persistence manager.
			object o = GetObjectToPlay(treeView1.SelectedNode);
			if (o is Channel)
			{
				Channel c = o as Channel;
				c.Delete();
				c.Commit();
			}
		}

		private void menuItemChannelListNew_Click(object sender, System.EventArgs e)
		{
			ChannelList cl = new ChannelList();
			// The new list is neither created nor committed here; it is handed to the editor with
			// the full editing mode.
			cl.Name = "unnamed";
			EditChannelList(cl, false);
		}

		private void menuItemChannelListEdit_Click(object sender, System.EventArgs e)
		{
			ChannelListTreeNode cltn = treeView1.SelectedNode as ChannelListTreeNode;
			if (cltn == null) return;

			// The two built-in lists open in the editor's compact mode.
			bool compactOnly = ((cltn.ChannelList.Name == "AllVideo") || (cltn.ChannelList.Name == "AllAudio"));
			EditChannelList(cltn.ChannelList, compactOnly);
		}

		private void EditChannelList(ChannelList cl, bool compactOnly)
		{
			menuItemChannelListDelete.Enabled = false;
			menuItemChannelListEdit.Enabled = false;
			menuItemChannelListNew.Enabled = false;

			ChannelListEditorWindow editor = new ChannelListEditorWindow();
			editor.Closed += new EventHandler(editor_Closed);
			editor.ChannelList = cl;
			// The list is set before docking and CompactOnly after it, and the editor is shown
			// without blocking.
			editor.AttachToWindow(this, DockPosition.Right);
			editor.CompactOnly = compactOnly;
			editor.Show();
			_bAlloDrag = true;
		}

		private void editor_Closed(object sender, System.EventArgs e)
		{
			_bAlloDrag = false;
			
			menuItemChannelListDelete.Enabled = true;
			menuItemChannelListEdit.Enabled = true;
			menuItemChannelListNew.Enabled = true;
		}

		private void menuItemChannelListDelete_Click(object sender, System.EventArgs e)
		{
			ChannelListTreeNode cltn = treeView1.SelectedNode as ChannelListTreeNode;
			if (cltn == null) return;
			// The built-in lists and the list currently used by the player control window cannot
			// be deleted; any other list is deleted, committed and followed by an explicit
			// rebuild.
			if (cltn.ChannelList.Name == "AllVideo" || cltn.ChannelList.Name == "AllAudio") 
				MessageBox.Show(this, "Cannot delete default channel lists");
			else if (cltn.ChannelList == MainAppEntry.PlayerControlWindow.CurrentChannelList) 
				MessageBox.Show(this, "Cannot delete selected channel lists");
			else 
			{
				cltn.ChannelList.Delete();
				cltn.ChannelList.Commit();
				this.UpdateTreeView();
			}
		}

		private void treeView1_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// Dragging is possible only while a channel or channel-list editor is open; descriptor
			// nodes drag the node itself and plain channel nodes drag their Channel, both as a
			// copy.
			if (!_bAlloDrag) return;
			if (e.Item is ChannelTreeNode) 
			{
				ChannelTreeNode ctn = e.Item as ChannelTreeNode;
				if (ctn.ChannelDescriptor != null) 
					DoDragDrop(ctn, DragDropEffects.Copy);
				else
					DoDragDrop(ctn.Channel, DragDropEffects.Copy);
			}
		}

		private void treeView1_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = DragDropEffects.None;

			if (e.AllowedEffect == DragDropEffects.Copy)
			{
				if (e.Data.GetDataPresent(typeof(ChannelTreeNode)))
				{
					ChannelTreeNode ctn = treeView1.GetNodeAt(e.X, e.Y) as ChannelTreeNode;
					if (ctn != null)
					{
					}
				}
				else if (e.Data.GetDataPresent(typeof(Channel)))
				{
					ChannelListTreeNode cltn = treeView1.GetNodeAt(e.X, e.Y) as ChannelListTreeNode;
					if (cltn != null)
					{
					}
				}
			}
		}

		private void treeView1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.AllowedEffect == DragDropEffects.Copy)
			{
				if (e.Data.GetDataPresent(typeof(ChannelTreeNode)))
				{
				}
				else if (e.Data.GetDataPresent(typeof(Channel)))
				{
				}
			}
		}
		/// <summary>
		/// True only between opening an editor in ShowChannelEditor or EditChannelList and its
		/// Closed handler.
		/// </summary>
		private bool _bAlloDrag = false;

		private void treeView1_DoubleClick(object sender, System.EventArgs e)
		{
			// Nodes that yield null do nothing; any failure while adding the object or starting
			// playback is shown in an error box.
			object o = GetObjectToPlay(treeView1.SelectedNode);
			if (o != null)
			{
				try {
					PlayerProcess.Instance.AddPlaybackObject(o);
					PlayerProcess.Instance.StartPlayback();
				} 
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, 
						"PMC.SamplePlayer", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Lets Invoke run UpdateTreeView on the window's thread.
		/// </summary>
		public delegate void UpdateTreeViewDelegate();
	}
}
