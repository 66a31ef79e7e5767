/*
 * A Windows Forms tool that lists the stored channels, shows the guide entries of the selected
 * channel, and creates a recording task for the selected entry. The constructor sets up the
 * persistence layer before the first channel query runs. Selecting a channel sets CurrentChannel,
 * whose setter reloads the entry list. Selecting an entry sets CurrentEPGEntry, which enables the
 * Record button and the Program Task menu item. Entries with no end time get a duration taken from
 * the next entry's start, and a task is only created when the conflict detector reports nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.Schedule;

namespace BraviVia.LORRETOR.Tools.EPGBrowser
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.ColumnHeader columnHeaderType;
		private System.Windows.Forms.ColumnHeader columnHeaderGenre;
		private System.Windows.Forms.Label labelProgram;
		private System.Windows.Forms.ListView listView2;
		private System.Windows.Forms.ColumnHeader columnHeaderStartTime;
		private System.Windows.Forms.ColumnHeader columnHeaderDuration;
		private System.Windows.Forms.ColumnHeader columnHeaderTitle;
		private System.Windows.Forms.Button buttonRecord;
		/// <summary>
		/// Both selection fields are meant to be set through the CurrentChannel and CurrentEPGEntry
		/// properties, which keep the lists and record controls in step.
		/// </summary>
		private Channel _currentChannel = null;
		private EPGEntry _currentEPGEntry = null;					
		private System.Windows.Forms.Label labelInfo;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// List row that keeps its Channel so the selection handler can get the object back; it
		/// fills the name and media type cells and leaves the Genre column empty.
		/// </summary>
		private class ChannelListViewItem : System.Windows.Forms.ListViewItem
		{
			private Channel _channel = null;

			public ChannelListViewItem(Channel channel) : base()
			{
				_channel = channel;
				this.Text = channel.Name;
				this.SubItems.Add(channel.MediaType.ToString());
			}

			public Channel Channel
			{
				get
				{
					return _channel;
				}
			}
		}

		private class EPGEntryListViewItem : System.Windows.Forms.ListViewItem
		{
			private EPGEntry _epgEntry = null;

			/// <summary>
			/// The start time is shown in local time; the Duration cell is added only when EndTime
			/// differs from DateTime.MinValue, so otherwise the row has two cells.
			/// </summary>
			public EPGEntryListViewItem(EPGEntry epgEntry)
			{
				_epgEntry = epgEntry;
				this.Text = epgEntry.Title;
				this.SubItems.Add(epgEntry.StartTime.ToLocalTime().ToString());
				if (epgEntry.EndTime != DateTime.MinValue)
					this.SubItems.Add(epgEntry.Duration.ToString());
			}

			public EPGEntry EPGEntry
			{
				get
				{
					return _epgEntry;
				}
			}
		}

		private class EPGEntryComparer : System.Collections.IComparer 
		{   
			/// <summary>
			/// Orders entries by ascending StartTime, and equal start times compare as 0;
			/// UpdateEPGEntryList sorts with it before deriving durations.
			/// </summary>
			public int Compare(Object x, Object y)
			{
				EPGEntry a = x as EPGEntry;
				EPGEntry b = y as EPGEntry;
				if(a.StartTime < b.StartTime) 
					return -1;
				else if (a.StartTime > b.StartTime)
					return 1;
				else
					return 0;
			}
		}

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemProgramTask;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItemRefresh;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItemEPG;

		/// <summary>
		/// Controls must exist before they are disabled, and the persistence layer must be ready
		/// before UpdateChannelList runs its query; the record controls stay disabled until an
		/// entry is selected.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
			buttonRecord.Enabled = false;
			menuItemProgramTask.Enabled = false;
			InitializePersistenceLayer();
			UpdateChannelList();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuItemEPG = new System.Windows.Forms.MenuItem();
			this.menuItemProgramTask = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItemRefresh = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderGenre = new System.Windows.Forms.ColumnHeader();
			this.labelProgram = new System.Windows.Forms.Label();
			this.listView2 = new System.Windows.Forms.ListView();
			this.columnHeaderTitle = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderStartTime = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDuration = new System.Windows.Forms.ColumnHeader();
			this.buttonRecord = new System.Windows.Forms.Button();
			this.labelInfo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemFile,
																					  this.menuItemEPG});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemExit});
			this.menuItemFile.Text = "File";
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 0;
			this.menuItemExit.Text = "Exit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItemEPG
			// 
			this.menuItemEPG.Index = 1;
			this.menuItemEPG.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemProgramTask,
																						 this.menuItem5,
																						 this.menuItemRefresh});
			this.menuItemEPG.Text = "EPG";
			// 
			// menuItemProgramTask
			// 
			this.menuItemProgramTask.Index = 0;
			this.menuItemProgramTask.Text = "Program Task";
			this.menuItemProgramTask.Click += new System.EventHandler(this.menuItemProgramTask_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.Text = "-";
			// 
			// menuItemRefresh
			// 
			this.menuItemRefresh.Index = 2;
			this.menuItemRefresh.Text = "Refresh";
			this.menuItemRefresh.Click += new System.EventHandler(this.menuItemRefresh_Click);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(696, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Channels";
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnHeaderName,
																						this.columnHeaderType,
																						this.columnHeaderGenre});
			this.listView1.Location = new System.Drawing.Point(8, 32);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(704, 128);
			this.listView1.TabIndex = 1;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			// 
			// columnHeaderName
			// 
			this.columnHeaderName.Text = "Channel Name";
			this.columnHeaderName.Width = 483;
			// 
			// columnHeaderType
			// 
			this.columnHeaderType.Text = "Type";
			// 
			// columnHeaderGenre
			// 
			this.columnHeaderGenre.Text = "Genre";
			this.columnHeaderGenre.Width = 156;
			// 
			// labelProgram
			// 
			this.labelProgram.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelProgram.Location = new System.Drawing.Point(8, 176);
			this.labelProgram.Name = "labelProgram";
			this.labelProgram.Size = new System.Drawing.Size(704, 23);
			this.labelProgram.TabIndex = 2;
			this.labelProgram.Text = "Program";
			// 
			// listView2
			// 
			this.listView2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnHeaderTitle,
																						this.columnHeaderStartTime,
																						this.columnHeaderDuration});
			this.listView2.Location = new System.Drawing.Point(8, 200);
			this.listView2.Name = "listView2";
			this.listView2.Size = new System.Drawing.Size(704, 280);
			this.listView2.TabIndex = 3;
			this.listView2.View = System.Windows.Forms.View.Details;
			this.listView2.SelectedIndexChanged += new System.EventHandler(this.listView2_SelectedIndexChanged);
			// 
			// columnHeaderTitle
			// 
			this.columnHeaderTitle.Text = "Title";
			this.columnHeaderTitle.Width = 420;
			// 
			// columnHeaderStartTime
			// 
			this.columnHeaderStartTime.Text = "StartTime";
			this.columnHeaderStartTime.Width = 130;
			// 
			// columnHeaderDuration
			// 
			this.columnHeaderDuration.Text = "Duration";
			this.columnHeaderDuration.Width = 130;
			// 
			// buttonRecord
			// 
			this.buttonRecord.Location = new System.Drawing.Point(632, 488);
			this.buttonRecord.Name = "buttonRecord";
			this.buttonRecord.TabIndex = 4;
			this.buttonRecord.Text = "Record";
			this.buttonRecord.Click += new System.EventHandler(this.menuItemProgramTask_Click);
			// 
			// labelInfo
			// 
			this.labelInfo.Location = new System.Drawing.Point(8, 488);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(584, 23);
			this.labelInfo.TabIndex = 5;
			this.labelInfo.Text = "";
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(720, 521);
			this.Controls.Add(this.labelInfo);
			this.Controls.Add(this.buttonRecord);
			this.Controls.Add(this.listView2);
			this.Controls.Add(this.labelProgram);
			this.Controls.Add(this.listView1);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.Text = "MainForm";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Windows Forms needs the single-threaded apartment on its UI thread.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new MainForm());
		}

		/// <summary>
		/// Handles both the Program Task menu item and the Record button, which InitializeComponent
		/// wires to this same handler; it does nothing when no entry is selected.
		/// </summary>
		private void menuItemProgramTask_Click(object sender, System.EventArgs e)
		{
			bool adjustedDuration = false;

			EPGEntry epgEntry = this.CurrentEPGEntry;
			if (epgEntry == null)
				return;
					
			// Create the record task
			SchedulerRecordTask task = new SchedulerRecordTask();

			// Set the channel
			task.Channel = epgEntry.Channel;
					
			// Set the duration and start time
			task.StartTime = epgEntry.StartTime;
			// With no end time, the duration is first derived from the next row in the list, so
			// the task gets that value rather than whatever Duration held before.
			if (epgEntry.EndTime == DateTime.MinValue)
			{
				this.AdjustEntryDuration(epgEntry);
				adjustedDuration = true;
			}		
			task.Duration = epgEntry.Duration;

			// Set the title
			task.Title = epgEntry.Title;

			// Set the description
			task.ShortDescription = epgEntry.ShortDescription;

			// Store the reference back to epgEntry so we don't have to 
			// query them again when rendering the tasklist					
			task.EPGEntry = epgEntry;
		
			// check to see wether there are any conflicts with other tasks
			ConflictDetector conflictDetector = ConflictDetector.CreateConflictDetector();
			System.Collections.ICollection conflictCollection = 
				conflictDetector.GetConflicts(task);
			// A null or empty conflict collection both count as no conflict; only then is the task
			// created and committed.
			if ((conflictCollection == null) || (conflictCollection.Count == 0))
			{
				// then create/persist the task
				task.Create();
				task.Commit();
			}
			else
				MessageBox.Show(this, "conflict detected. task not created", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

			// The list is reloaded only when an entry was changed and committed above.
			if (adjustedDuration)
				this.UpdateEPGEntryList();
		}


		/// <summary>
		/// Uses the row right after the entry's row in listView2 as its successor, so it depends on
		/// the rows being in start-time order; an entry that is not found or is in the last row
		/// stays unchanged. Example: an entry at 20:00 followed by one at 20:45 gets a duration of
		/// 45 minutes, which is then committed.
		/// </summary>
		private void AdjustEntryDuration(EPGEntry entry)
		{
			int index = this.GetEPGEntryIndex(entry);
			if (index == -1 || index == this.listView2.Items.Count - 1)
				return;

			EPGEntry nextEntry = (this.listView2.Items[index + 1] as EPGEntryListViewItem).EPGEntry;
			entry.Duration = new TimeSpan(nextEntry.StartTime.Ticks - entry.StartTime.Ticks);
			entry.Commit();
		}

		/// <summary>
		/// Linear search comparing each row's entry with ==; returns -1 when no row holds the
		/// entry.
		/// </summary>
		private int GetEPGEntryIndex(EPGEntry entry)
		{
			for (int i = 0; i < this.listView2.Items.Count; ++i)
			{
				EPGEntryListViewItem listViewItem = this.listView2.Items[i] as EPGEntryListViewItem;
				if (listViewItem.EPGEntry == entry)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Rebuilds the channel list from the store.
		/// </summary>
		private void menuItemRefresh_Click(object sender, System.EventArgs e)
		{
			this.UpdateChannelList();			
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		#region Persistence Layer Initialization

		/// <summary>
		/// Order matters: plug-ins are located and initialized first, so that their object ID types
		/// and wrappers can be registered. After that, each of the four object types gets a
		/// manager, and only then does InitializeAll run.
		/// </summary>
		private void InitializePersistenceLayer()
		{
			IPersistenceManager p;
			// The program's plug-ins are loaded as the sample player's start loads them, so that
			// their stores (such as the GIST guide's entries) and object ID types join these.
			PluginManager.Instance.LocatePlugins(Application.StartupPath);
			PluginManager.Instance.InitializeComponents();
			foreach (IObjectID id in PluginManager.Instance.FindComponents(typeof(IObjectID)))
				ObjectIDManager.Instance.AddType(id.GetType());
			System.Collections.ArrayList wrappers = PluginManager.Instance.FindComponents(typeof(IWrapper));
			if (wrappers.Count > 0)
				BasePersistenceManager.AddWrappers(wrappers);
			p = BasePersistenceManager.GetPersistenceManagerForObject(typeof(DbConnection));
			// A default manager is constructed only when no plug-in already supplied one for the
			// type.
			if (p == null)
				p = new DbConnectionPersistenceManager();
			ObjectIDManager.Instance.AddType(typeof(DbConnectionObjectID));
			p = BasePersistenceManager.GetPersistenceManagerForObject(typeof(Channel));
			if (p == null)
				p = new ChannelPersistenceManager();
			ObjectIDManager.Instance.AddType(typeof(ChannelObjectID));
			p = BasePersistenceManager.GetPersistenceManagerForObject(typeof(EPGEntry));
			if (p == null)
				p = new EPGEntryPersistenceManager();
			ObjectIDManager.Instance.AddType(typeof(EPGEntryObjectID));
			p = BasePersistenceManager.GetPersistenceManagerForObject(typeof(SchedulerRecordTask));
			if (p == null)
				p = new SchedulerTaskPersistenceManager();
			ObjectIDManager.Instance.AddType(typeof(SchedulerRecordTaskObjectID));
			BasePersistenceManager.InitializeAll();
			// The stored channels get their tuners' descriptors, as in the other programs' starts,
			// so the plug-ins' conflict check finds their recorders.
			BraviVia.PMC.Base.Player.ChannelFinderProcess.InitializeChannels();
		}

		#endregion Persistence Layer Initialization

		/// <summary>
		/// Clears the rows and queries every stored channel; a null result clears the current
		/// channel and returns with the list empty.
		/// </summary>
		private void UpdateChannelList()
		{            
			this.listView1.Items.Clear();
            
			IQuery query = new Query(typeof(Channel));
			IQueryResult queryResult = query.Execute();

			if (queryResult == null)
			{
				this.CurrentChannel = null;
				return;
			}
			this.labelInfo.Text = "Updating Channels ...";
			foreach (Channel channel in queryResult)
			{
				this.listView1.Items.Add(new ChannelListViewItem(channel));
			}			
			this.listView1.Sort();
			this.labelInfo.Text = "";
		}

		/// <summary>
		/// Clears the rows, returns with an empty list when no channel is selected, and otherwise
		/// queries the entries whose ChannelID equals the channel's ObjectID.
		/// </summary>
		private void UpdateEPGEntryList()
		{			
			this.listView2.Items.Clear();

			if (this.CurrentChannel == null)
				return;

			this.labelInfo.Text = "Updating EPGEntries ...";
			IQuery query = new Query(typeof(EPGEntry));
			query.And(new QueryExpressionEqual("ChannelID", this.CurrentChannel.ObjectID));
			IQueryResult queryResult = query.Execute();

			if (queryResult == null)
			{
				// A null result also drops the selected entry, which disables the record controls
				// through the property setter.
				this.CurrentEPGEntry = null;
				return;
			}

			// Adjust the duration of the epgEntries
			queryResult.Items.Sort(new EPGEntryComparer());
			// The loop stops one short of the end because the last entry has no successor to take
			// a duration from. Example: three entries at 18:00, 18:30 and 19:15 with no end times
			// give 30 and 45 minutes, and the third is left unchanged.
			for (int i = 0; i < queryResult.Items.Count - 1; ++i)
			{
				EPGEntry entry = queryResult.Items[i] as EPGEntry;
				if (entry.EndTime == DateTime.MinValue)
				{
					EPGEntry nextEntry = queryResult.Items[i + 1] as EPGEntry;
					entry.Duration = new TimeSpan(nextEntry.StartTime.Ticks - entry.StartTime.Ticks);
					entry.Commit();
				}
			}

			foreach (EPGEntry epgEntry in queryResult)
			{				
				this.listView2.Items.Add(new EPGEntryListViewItem(epgEntry));
			}
			this.labelInfo.Text = "";
		}


		/// <summary>
		/// Takes the first selected row; no selection, or a row of another type, sets the channel
		/// to null, which empties the entry list.
		/// </summary>
		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!( sender is ListView))
				return;

			Channel channel = null;          
			ListView listView = sender as ListView;
            
			if (listView.SelectedItems.Count > 0)
			{
				object listViewItem = ((sender as ListView).SelectedItems[0]);
				if (listViewItem is ChannelListViewItem)
				{
					channel = (listViewItem as ChannelListViewItem).Channel;
				}
			}

			this.CurrentChannel = channel;
		}

		/// <summary>
		/// Same pattern for entries: no selection sets the current entry to null and disables the
		/// record controls.
		/// </summary>
		private void listView2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!(sender is ListView))
				return;

			EPGEntry epgEntry = null;          
			ListView listView = sender as ListView;
            
			if (listView.SelectedItems.Count > 0)
			{
				object listViewItem = ((sender as ListView).SelectedItems[0]);
				if (listViewItem is EPGEntryListViewItem)
				{
					epgEntry = (listViewItem as EPGEntryListViewItem).EPGEntry;
				}
			}

			this.CurrentEPGEntry = epgEntry;
		}

		/// <summary>
		/// The setter acts only on a real change: it reloads the entry list for the new channel and
		/// then clears the stored entry field.
		/// </summary>
		private Channel CurrentChannel
		{
			get
			{
				return _currentChannel;
			}
			set
			{
				if (value != _currentChannel)
				{
					_currentChannel = value;					
					this.UpdateEPGEntryList();
					_currentEPGEntry = null;
				}
			}
		}

		/// <summary>
		/// The record button and menu item are enabled exactly when an entry is set, and only on a
		/// change of value.
		/// </summary>
		private EPGEntry CurrentEPGEntry
		{
			get
			{
				return _currentEPGEntry;
			}
			set
			{
				if (value != _currentEPGEntry)
				{
					_currentEPGEntry = value;
					this.buttonRecord.Enabled = !(_currentEPGEntry == null);
					this.menuItemProgramTask.Enabled = !(_currentEPGEntry == null);
				}
			}
		}
	}
}
