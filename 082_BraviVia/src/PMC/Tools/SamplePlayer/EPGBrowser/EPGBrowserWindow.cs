/*
 * Lists the upcoming EPG entries of a chosen video channel, grouped into day categories, shows the
 * picked entry in a docked detail view, and runs EPG sync jobs behind a progress dialog. The
 * constructor fills the channel combo box. A channel selection rebuilds the entry list. The
 * Options menu starts an EPGSyncProcess whose end events are marshalled back to the UI thread,
 * where the dialog is closed, the menus are re-enabled and the list is refreshed. The _process
 * field holds the running job and allows only one sync at a time.
 */
using System.Windows.Forms;
using System;

using BraviVia.OOF;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;

using BraviVia.PMC.Tools.SamplePlayer.Controls;
using BraviVia.LORRETOR.Tools.SamplePlayer.Channels;

using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.Tools.SamplePlayer.EPGBrowser
{
  public class EPGBrowserWindow : CustomizableToolbox
	{
    private System.Windows.Forms.Label labelChannel;
    private System.Windows.Forms.ComboBox comboBox1;
    private System.Windows.Forms.ListView listView1;
    private System.Windows.Forms.ColumnHeader columnHeaderTitle;
    private System.Windows.Forms.ColumnHeader columnHeaderStartTime;
    private System.Windows.Forms.MainMenu mainMenu1;
    private System.Windows.Forms.MenuItem menuItem1;
    private System.Windows.Forms.MenuItem menuItem2;
    private System.Windows.Forms.MenuItem menuItemDecodeSelected;
    private System.Windows.Forms.MenuItem menuItemDecodeAll;
    private System.Windows.Forms.MenuItem menuItemDeleteAll;
    /// <summary>
    /// Displays the entries as Category panels, each holding its own ListView; its size is
    /// recomputed by EPGBrowserWindow_Layout.
    /// </summary>
    private CategoryView categoryViewEpgEntries;

    private ProgressDialog _progressDialog;
    private EPGEntryView _epgView;
    /// <summary>
    /// Non-null while a sync job exists; both decode handlers return early when it is set, and only
    /// CloseProgressDialog clears it.
    /// </summary>
    private EPGSyncProcess _process;
    private EPGEntry _selectedEPGEntry;

		private System.ComponentModel.Container components = null;
    
    public EPGBrowserWindow()
		{
      InitializeComponent();

      // Must follow InitializeComponent because it fills comboBox1; selecting an item there raises
      // SelectedValueChanged, which builds the entry list.
      UpdateChannelList();
		}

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

		private void InitializeComponent()
		{
      this.labelChannel = new System.Windows.Forms.Label();
      this.comboBox1 = new System.Windows.Forms.ComboBox();
      this.listView1 = new System.Windows.Forms.ListView();
      this.columnHeaderTitle = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderStartTime = new System.Windows.Forms.ColumnHeader();
      this.mainMenu1 = new System.Windows.Forms.MainMenu();
      this.menuItem1 = new System.Windows.Forms.MenuItem();
      this.menuItem2 = new System.Windows.Forms.MenuItem();
      this.menuItemDecodeSelected = new System.Windows.Forms.MenuItem();
      this.menuItemDecodeAll = new System.Windows.Forms.MenuItem();
      this.menuItemDeleteAll = new System.Windows.Forms.MenuItem();
      this.categoryViewEpgEntries = new BraviVia.PMC.Tools.SamplePlayer.CategoryView();
      this.SuspendLayout();
      // 
      // labelChannel
      // 
      this.labelChannel.Location = new System.Drawing.Point(16, 16);
      this.labelChannel.Name = "labelChannel";
      this.labelChannel.Size = new System.Drawing.Size(56, 21);
      this.labelChannel.TabIndex = 0;
      this.labelChannel.Text = "Channel";
      this.labelChannel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // comboBox1
      // 
      this.comboBox1.Location = new System.Drawing.Point(72, 16);
      this.comboBox1.Name = "comboBox1";
      this.comboBox1.Size = new System.Drawing.Size(200, 21);
      this.comboBox1.TabIndex = 1;
      this.comboBox1.Text = "comboBox1";
      this.comboBox1.SelectedValueChanged += new System.EventHandler(this.comboBox1_SelectedValueChanged);
      // 
      // listView1
      // 
      this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                this.columnHeaderTitle,
                                                                                this.columnHeaderStartTime});
      this.listView1.FullRowSelect = true;
      this.listView1.HideSelection = false;
      this.listView1.Location = new System.Drawing.Point(8, 56);
      this.listView1.MultiSelect = false;
      this.listView1.Name = "listView1";
      this.listView1.Size = new System.Drawing.Size(440, 352);
      this.listView1.TabIndex = 2;
      this.listView1.View = System.Windows.Forms.View.Details;
      this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
      // 
      // categoryViewEpgEntries
      // 
      this.categoryViewEpgEntries.Location = new System.Drawing.Point(8, 56);
      this.categoryViewEpgEntries.Name = "categoryViewEpgEntries";
      this.categoryViewEpgEntries.Size = new System.Drawing.Size(440, 352);
      // 
      // columnHeaderTitle
      // 
      this.columnHeaderTitle.Text = "Title";
      this.columnHeaderTitle.Width = 250;
      // 
      // columnHeaderStartTime
      // 
      this.columnHeaderStartTime.Text = "StartTime";
      this.columnHeaderStartTime.Width = 120;
      // 
      // mainMenu1
      // 
      this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                              this.menuItem1});
      // 
      // menuItem1
      // 
      this.menuItem1.Index = 0;
      this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                              this.menuItemDecodeSelected,
                                                                              this.menuItemDecodeAll,
                                                                              this.menuItem2,
                                                                              this.menuItemDeleteAll});
      this.menuItem1.Text = "Options";
      // 
      // menuItemDecodeSelected
      // 
      this.menuItemDecodeSelected.Index = 0;
      this.menuItemDecodeSelected.Text = "Decode selected channel";
      this.menuItemDecodeSelected.Click += new System.EventHandler(this.menuItemDecodeSelected_Click);
      // 
      // menuItemDecodeAll
      // 
      this.menuItemDecodeAll.Index = 1;
      this.menuItemDecodeAll.Text = "Decode all channels";
      this.menuItemDecodeAll.Click += new System.EventHandler(this.menuItemDecodeAll_Click);
      // 
      // menuItem2
      // 
      this.menuItem2.Index = 2;
      this.menuItem2.Text = "-";
      // 
      // menuItemDeleteAll
      // 
      this.menuItemDeleteAll.Index = 3;
      this.menuItemDeleteAll.Text = "Clear database";
      this.menuItemDeleteAll.Click += new System.EventHandler(this.menuItemDeleteAll_Click);
      // 
      // EPGBrowserWindow
      // 
      this.ClientSize = new System.Drawing.Size(354, 416);
      this.Controls.Add(this.categoryViewEpgEntries);
      this.Controls.Add(this.comboBox1);
      this.Controls.Add(this.labelChannel);
      this.Name = "EPGBrowserWindow";
      this.Menu = this.mainMenu1;
      this.Text = "EPGBrowserWindow";
      this.Layout += new System.Windows.Forms.LayoutEventHandler(this.EPGBrowserWindow_Layout);
      this.ResumeLayout(false);

    }

    /// <summary>
    /// The detail view is a separate window attached to this one, so it is hidden here whenever
    /// this window hides.
    /// </summary>
    protected override void SetVisibleCore(bool value)
    {
      if (!value)
      {
        if (_epgView != null)
          _epgView.Hide();
      }

      base.SetVisibleCore (value);
    }

    /// <summary>
    /// Preselects the combo item for the channel the player is currently on, falling back to the
    /// first item; if the query yields no channels the combo stays empty with nothing selected.
    /// </summary>
    private void UpdateChannelList()
    {
      comboBox1.Items.Clear();

      IQuery query = new ChannelQuery_AllVideo();
      IQueryResult result = query.Execute();

      if (result == null || result.Count == 0)
        return;

      Channel currentChannel = CurrentChannel;
      foreach (Channel channel in result)
      {
        ListViewItem item = new ChannelListViewItem(channel);

        comboBox1.Items.Add(item);

        if (channel == currentChannel)
          comboBox1.SelectedItem = item;
      }

      if (comboBox1.SelectedItem == null && comboBox1.Items.Count > 0)
        comboBox1.SelectedItem = comboBox1.Items[0];
    }

    /// <summary>
    /// Resolves the player's current object to a Channel: directly, or via the first channel mapped
    /// from a channel descriptor; otherwise null.
    /// </summary>
    private Channel CurrentChannel
    {
      get
      {
        object currObject = PlayerProcess.Instance.CurrentObject;

        if (currObject is Channel)
          return (currObject as Channel);

        if (currObject is IChannelDescriptor)
        {
          System.Collections.ArrayList channels = Channel.GetChannelFromChannelDescriptor(currObject);
          if (channels != null && channels.Count>0)
            return channels[0] as Channel;
        }

        return null;
      }
    }

    private void UpdateEPGEntryList()
    {
      categoryViewEpgEntries.RemoveAll();

      Channel channel = SelectedChannel;
      if (channel!=null)
      {
        IQuery query = new Query(typeof(EPGEntry));
        query.And(new QueryExpressionEqual("ChannelID", channel.ObjectID));
        // Compares EndTime rather than StartTime against the current UTC time, so a programme
        // already running is still listed.
        query.And(new QueryExpressionGreater("EndTime", DateTime.Now.ToUniversalTime()));

        IQueryResult result = query.Execute();
        if (result == null || result.Count == 0)
          return;

        System.Collections.ArrayList objects = new System.Collections.ArrayList(result.Items);
        objects.Sort(new EPGEntryComparer(EPGEntryCompareMethod.StartTime));
      
        Category category = null;
        ListView listView = null;
        // Grouping state: each new category advances currentCompareDate by step, and step goes 0,
        // 1, 7, so the labels run Today, Tomorrow, then Later.
        DateTime currentCompareDate = DateTime.Now.ToUniversalTime().Date;
        int step = 0;

        foreach (EPGEntry entry in objects)
        {
          // Traced with today as day 10: the first entry opens Today (date stays 10, step becomes
          // 1); the first entry dated after 10 opens Tomorrow (date 11, step 7); the first dated
          // after 11 opens Later (date 18); later entries open another Later category only after
          // day 18.
          if (category == null || entry.StartTime.Date > currentCompareDate)
          {
            bool firstCategory = (category == null);

            currentCompareDate = currentCompareDate.AddDays (step);

            category = new Category();

            if (step == 0)
            {
              step = 1;
              category.Text = "Today";
            }
            else if (step == 1)
            {
              step = 7;
              category.Text = "Tomorrow";
            }
            else
              category.Text = "Later";

            ColumnHeader titleHeader = new ColumnHeader();
            titleHeader.Text = "Title";
            titleHeader.Width = 200;

            ColumnHeader startTimeHeader = new ColumnHeader();
            startTimeHeader.Text = "StartTime";
            startTimeHeader.Width = 60;

            listView = new ListView();
            listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                startTimeHeader,
                                                                                titleHeader});
            listView.FullRowSelect = true;
            listView.HideSelection = false;
            listView.MultiSelect = false;
            listView.View = System.Windows.Forms.View.Details;
            // Every per-day list shares this handler, which reads the sender, so it works for
            // whichever list was clicked.
            listView.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            listView.Dock = DockStyle.Fill;

            category.ContentArea.Controls.Add (listView);
            categoryViewEpgEntries.Add (category);
          }

          listView.Items.Add (new EPGEntryListViewItem(entry));
          // Grows the category's content area by 14 pixels per added row so its height follows the
          // number of entries.
          category.ContentArea.Size = new System.Drawing.Size (category.ContentArea.Width, category.ContentArea.Height + 14);

        }
      }
    }

    private Channel SelectedChannel
    {
      get 
      {
        ChannelListViewItem item = comboBox1.SelectedItem as ChannelListViewItem;
        if (item==null)
          return null;

        return item.Channel;
      }
    }

    private EPGEntry SelectedEPGEntry 
    {
      get { return _selectedEPGEntry; }
      set { _selectedEPGEntry = value; }
    }

    private void comboBox1_SelectedValueChanged(object sender, EventArgs e)
    {
      // Enables the single-channel decode only when a channel is selected.
      if (sender!=comboBox1)
        return;

      menuItemDecodeSelected.Enabled = (SelectedChannel!=null);
      
      UpdateEPGEntryList();
    }

    private void listView1_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Cleared first so that a deselection or an unexpected item leaves no stale selected entry.
      this.SelectedEPGEntry = null;

      ListView view = sender as ListView;
      if (view == null)
        return;

      if (view.SelectedItems.Count == 0)
        return;

      EPGEntryListViewItem item = view.SelectedItems[0] as EPGEntryListViewItem;
      if (item == null)
        return;

      this.SelectedEPGEntry = item.EPGEntry;

      if (this.SelectedEPGEntry != null)
      {
        // The detail view is created once on first selection, docked to the right at the same
        // height, and reused afterwards.
        if (_epgView == null)
        {
          _epgView = new EPGEntryView();
          _epgView.AttachToWindow (this, DockPosition.Right, DockFlags.SameHeight);
        }

        _epgView.Show();
        _epgView.CurrentEPGEntry = this.SelectedEPGEntry;
      }
      else
      {
        if (_epgView != null)
          _epgView.Hide();
      }
    }

    private void EPGBrowserWindow_Layout(object sender, LayoutEventArgs e)
    {
      // The view's left offset serves as the margin on both sides and at the bottom; with Left 8,
      // Top 56 and a 354x416 client area the size becomes 338x352.
      int margin = categoryViewEpgEntries.Left;

      categoryViewEpgEntries.Size = new System.Drawing.Size (ClientSize.Width - 2*margin, ClientSize.Height - categoryViewEpgEntries.Top - margin);
    }

    private void menuItemDecodeSelected_Click(object sender, EventArgs e)
    {
      if (_process != null)
        return;

      // All three menu items stay disabled until CloseProgressDialog restores them.
      menuItemDeleteAll.Enabled = false;
      menuItemDecodeAll.Enabled = false;
      menuItemDecodeSelected.Enabled = false;

      _process = new EPGSyncProcess();
      // Both events go to the same handler, so either one ends the job from the window's point of
      // view.
      _process.ProcessEnding += new EventHandler(process_ProcessEnding);
      _process.WorkerDone += new EventHandler(process_ProcessEnding);
      
      _progressDialog = new ProgressDialog();
      // The dialog is bound to the process's progress object before Start so that it sees all
      // updates.
      _progressDialog.CurrentProgress = _process.Progress;
      _progressDialog.Aborted+=new EventHandler(_progressDialog_Aborted);
      _progressDialog.Show();


      // Only this variant sets Channel; the decode-all handler starts the process with none set.
      _process.Channel = this.SelectedChannel;
      _process.Start();
    }

    private void menuItemDecodeAll_Click(object sender, EventArgs e)
    {
      if (_process != null)
        return;

      menuItemDeleteAll.Enabled = false;
      menuItemDecodeAll.Enabled = false;
      menuItemDecodeSelected.Enabled = false;

      _process = new EPGSyncProcess();
      _process.ProcessEnding += new EventHandler(process_ProcessEnding);
      _process.WorkerDone += new EventHandler(process_ProcessEnding);

      _progressDialog = new ProgressDialog();
      _progressDialog.CurrentProgress = _process.Progress;
      _progressDialog.Aborted+=new EventHandler(_progressDialog_Aborted);
      _progressDialog.Show();

      _process.Start();
    }

    /// <summary>
    /// Deletes and commits every EPGEntry of every channel, one entry at a time, then rebuilds the
    /// visible list.
    /// </summary>
    private void menuItemDeleteAll_Click(object sender, EventArgs e)
    {
      IQuery query = new Query(typeof(EPGEntry));

      IQueryResult result = query.Execute();
      if (result == null || result.Count == 0)
        return;
      
      foreach (EPGEntry entry in result)
      {
        entry.Delete();
        entry.Commit();
      }

      UpdateEPGEntryList();
    }

    private void process_ProcessEnding(object sender, EventArgs e)
    {
      // Invoke runs CloseProgressDialog on the window's UI thread and blocks the caller until it
      // has finished.
      Invoke (new CloseProgressDialogMethod(CloseProgressDialog));
    }

    private void CloseProgressDialog()
    {
      menuItemDeleteAll.Enabled = true;
      menuItemDecodeAll.Enabled = true;
      menuItemDecodeSelected.Enabled = true;

      _progressDialog.Close();
      _progressDialog = null;

      // Removing with a new delegate works because delegates with the same target and method
      // compare equal.
      _process.ProcessEnding -= new EventHandler(process_ProcessEnding);
      _process.WorkerDone -= new EventHandler(process_ProcessEnding);
      // Clearing the field re-allows the decode handlers to start a new job.
      _process = null;

      UpdateEPGEntryList();
    }

    private void _progressDialog_Aborted(object sender, EventArgs e)
    {
      // Only a running process is stopped; the dialog itself is closed later by
      // CloseProgressDialog.
      if (_process != null && _process.IsRunning ())
        _process.Stop();
    }

    private delegate void CloseProgressDialogMethod();
  }

  /// <summary>
  /// The first column shows the entry's start time converted to local time of day, such as
  /// 20:15:00, and the second shows the title, matching the column order built in
  /// UpdateEPGEntryList.
  /// </summary>
  public class EPGEntryListViewItem : System.Windows.Forms.ListViewItem
  {
    private EPGEntry _epgEntry;
    public EPGEntryListViewItem(EPGEntry epgEntry)
    {
      Text = epgEntry.StartTime.ToLocalTime().TimeOfDay.ToString();
      _epgEntry = epgEntry;
      SubItems.Add (epgEntry.Title);
    }
    public EPGEntry EPGEntry
    {
      get { return _epgEntry; }
    }
  }
}
