/*
 * Builds and refreshes a vertical stack of channel pages. UpdateChannels drops the cached channel
 * and channel-list queries, clears every list view, then fills pages for each name in Content.
 * Those names cover all channels, video or audio channels, one page per device, or one
 * ChannelListPageControl per stored channel list. Pages are created on first use and found by page
 * name or by list. Selecting a row in any view updates SelectedItem, which raises
 * SelectedItemChanged only when the item actually changes.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.OOF;

namespace BraviVia.PMC.Settings.Controls
{
	using Channel = BraviVia.PMC.Base.MediaItems.Channel;
	public class ChannelPageControl : VerticalPageControl
	{
		private System.ComponentModel.Container components = null;
		private ArrayList	 			_content;
		private ChannelListViewItem _selectedItem;
		/// <summary>
		/// Cached by AllChannels and AllChannelLists until UpdateChannels sets them back to null.
		/// </summary>
		private IQueryResult 		_queryChannels;
		private IQueryResult		 	_queryChannelLists;		
		private bool					_skipAuxilaryChannels = true;

		public ChannelPageControl()
		{
			InitializeComponent();			
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		public event EventHandler SelectedItemChanged;

		#region Public properties

		/// <summary>
		/// Names of the sections UpdateChannels fills; the list is created empty on first access.
		/// </summary>
		public ArrayList Content
		{
			get
			{
				if( _content == null )
					_content = new ArrayList();
				return _content;
			}
		}

		public ChannelListViewItem SelectedItem
		{
			get
			{
				return _selectedItem;
			}
			set
			{
				// Reference comparison, so assigning the current item again raises nothing.
				// Exceptions from subscribers are discarded.
				if( value != _selectedItem )
				{
					_selectedItem = value;

					// raise item change event
					if( SelectedItemChanged != null )
						try
						{
							SelectedItemChanged( this, System.EventArgs.Empty );
						}
						catch {}
				}
			}
		}

		public bool SkipAuxilaryChannels
		{
			get
			{
				return _skipAuxilaryChannels;
			}
			set
			{
				_skipAuxilaryChannels = value;
			}
		}

		#endregion Public properties

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{

			components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Finds the page by the list's name, so a page must already exist for that list. A null
		/// list or a missing page does nothing.
		/// </summary>
		public void Expand(ChannelList list)
		{
			if( list == null )
				return;

			PageControl pageCtrl = GetPageControl(list.Name);
			if( pageCtrl != null )
				Expand(pageCtrl);
		}

		/// <summary>
		/// Null is rejected. An auxiliary channel is rejected only while SkipAuxilaryChannels is
		/// true.
		/// </summary>
		public bool AcceptChannel(Channel channel)
		{
			if( channel == null )
				return false;

			if( SkipAuxilaryChannels == true && channel.IsAuxilary == true )
				return false;

			return true;
		}

		public void UpdateChannelItems()
		{
			// Acts only when the expanded page is a ChannelListPageControl. Otherwise the cast
			// gives null and nothing happens.
			UpdateChannelItems(ExpandedPage as ChannelListPageControl);
		}

		public void UpdateChannelItems(ChannelListPageControl pageCtrl)
		{
			if( pageCtrl == null )
				return;

			// Read before the items are cleared, because clearing drops the selection, which is
			// restored below by matching channels.
			ArrayList selectedChannels = pageCtrl.SelectedChannels;

			pageCtrl.View.BeginUpdate();
			pageCtrl.View.Items.Clear();
			
			ChannelList channelList = pageCtrl.ChannelList;
			ListViewItem selectedItem = null;

			// Sorting is turned off so rows keep the order of the sorted integer keys. ListView's
			// text order would put "10" before "9".
			pageCtrl.View.Sorting =  SortOrder.None;
			ArrayList channelIndexes = new ArrayList(channelList.Channels.Keys);
			channelIndexes.Sort();			
			foreach( int channelIndex in channelIndexes )
			{
				Object obj = channelList.Channels[channelIndex];
		
				Channel channel = obj as Channel;
				// Entries may be channels or ChannelReference wrappers, and a reference is
				// resolved to its channel. Anything else leaves channel null, which AcceptChannel
				// rejects.
				if(obj is ChannelReference)
					channel = (obj as ChannelReference).Channel;					
				
				if( AcceptChannel(channel) )
				{
					int index = channelIndex;

					// Example: a channel named "7" stored at key 3 shows 7. A name that fails to
					// parse keeps the key 3.
					if (Global.IsUSCountry)
					{
						
						//In US the list index of the channel is different from the its channel index and number. 
						//Make the channel number as its index as well.
						try
						{
							index = Convert.ToInt32(channel.Name);
						}
						catch{}
					}


					ChannelListViewItem item = new ChannelListViewItem(channel, index);
					
					pageCtrl.View.Items.Add(item);
					if (selectedChannels.IndexOf(channel) != -1)
					{
						item.Selected = true;
						// With several matches, the last one is the one scrolled into view.
						selectedItem = item;
					}
				}
			}
			// preserve scroll position
			if( selectedItem != null)
				pageCtrl.View.EnsureVisible(pageCtrl.View.Items.IndexOf(selectedItem));

			pageCtrl.View.EndUpdate();
		}

		public void UpdateChannels()
		{
			// reset queries
			_queryChannels			= null;
			_queryChannelLists	= null;

			
			// Every child is treated as a PageControl. Each ListView inside is cleared and put in
			// BeginUpdate here, and the finally block ends the update even if filling throws.
			foreach( PageControl sheet in this.Controls )
			{		
				foreach( Control view in sheet.Controls )				
				{
					if( view is ListView )
					{
						ListView listView = view as ListView;
						listView.BeginUpdate();
						listView.Items.Clear();
					}
				}
			}


			try
			{
				// update content
				foreach( string item in Content )
					UpdateContent(item);
			}
			finally
			{
				foreach( PageControl sheet in this.Controls )
				{				
					foreach( Control view in sheet.Controls )				
					{
						if( view is ListView )
						{
							ListView listView = view as ListView;
							listView.EndUpdate();
						}
					}
				}
			}
		}

		private void UpdateContent(string name)
		{
			if( name == "All" )
				UpdateChannelsAll();
			else
				if( name == "AllVideo" )
				UpdateChannelsAllVideo();
			else
				if( name == "AllAudio" )
				UpdateChannelsAllAudio();
			else
				if( name == "AllDevices" )
				UpdateChannelsAllDevices();
			else
				if( name == "AllChannelLists" )
				UpdateAllChannelLists();
			else
				if( name == "AllEditableChannelLists" )
				UpdateAllChannelLists(true);
		}

		private void UpdateChannelsAll()
		{
			ListView viewChannelsAll = GetListView("All");

			// The cached result is reused, and each accepted channel becomes a name-only row.
			IQueryResult channels = AllChannels;
			if( channels != null && channels.Count > 0 )
			{
				foreach( Channel channel in channels )
					if( AcceptChannel(channel) )
					viewChannelsAll.Items.Add(new ChannelListViewItem(channel));
			}
		}

		private void UpdateChannelsAllVideo()
		{
			ListView viewChannelsAllVideo = GetListView("AllVideo");

			IQueryResult channels = AllChannels;
			if( channels != null && channels.Count > 0 )
			{
				foreach( Channel channel in channels )
					if( channel.MediaType == MediaItemType.Video && AcceptChannel(channel) )
						viewChannelsAllVideo.Items.Add(new ChannelListViewItem(channel));
			}
		}

		private void UpdateChannelsAllAudio()
		{
			ListView viewChannelsAllAudio = GetListView("AllAudio");

			IQueryResult channels = AllChannels;
			if( channels != null && channels.Count > 0 )
			{
				foreach( Channel channel in channels )
					if( channel.MediaType == MediaItemType.Audio && AcceptChannel(channel) )
						viewChannelsAllAudio.Items.Add(new ChannelListViewItem(channel));
			}
		}

		private void UpdateChannelsAllDevices()
		{
			IQueryResult channels = AllChannels;
			if( channels != null && channels.Count > 0 )
			{
				foreach( Channel channel in channels )
				{
					if( AcceptChannel(channel) == false)
						continue;

					// A channel gets one row per descriptor that is not an IComponentProxy. The
					// row goes on the page named after that descriptor's translated DeviceName, so
					// a channel can appear on several device pages. Any exception while reading
					// the name or adding the row skips only that descriptor.
					foreach( IChannelDescriptor channelDescriptor in channel.ChannelDescriptors )
					{
						if( channelDescriptor is IComponentProxy )
							continue;

						try
						{							
							string deviceName =  PropertyHelper.GetValue(channelDescriptor, "DeviceName").ToString();
							deviceName = Global.Translated(deviceName);
							
							ListView viewChannelsAllDevices = GetListView(deviceName);							
							viewChannelsAllDevices.Items.Add(new ChannelListViewItem(channel, channelDescriptor));
						}
						catch{}
					}
				}
			}
		}

		private void UpdateAllChannelLists()
		{
			UpdateAllChannelLists(true);
		}		
		private void UpdateAllChannelLists(bool useAllChannelsLists)
		{
			// store any lists which cannot be accessed via query exposed by player (e.g. virtual channel lists)
			ArrayList lists = new ArrayList();

			// Starts with every current list page. Pages matched by a queried list are taken out
			// below, and the rest are removed afterwards, including the AllVideo and AllAudio
			// pages when those lists are skipped.
			foreach( Control ctrl in Controls )
				if( ctrl is ChannelListPageControl )
					lists.Add(ctrl);

		
			// update lists from player
			IQueryResult channelLists = AllChannelLists;
			if( channelLists != null && channelLists.Count > 0 )
			{
				foreach( ChannelList channelList in channelLists )
				{
					if( useAllChannelsLists == false && (channelList.Name == "AllVideo" || channelList.Name == "AllAudio") )
						continue;

					// These two lists get their channel query objects here, so
					// UpdateChannelListContent refreshes them through Update.
					if( channelList.Name == "AllVideo" )
						channelList.Query = new ChannelQuery_AllVideo();
					else
						if( channelList.Name == "AllAudio" )
						channelList.Query = new ChannelQuery_AllAudio();

					UpdateChannelListContent(channelList);

					for( int i=0; i<lists.Count; i++ )
					{
						// Pages are matched by reference to the ChannelList object.
						if( (lists[i] as ChannelListPageControl).ChannelList == channelList )
						{
							lists.RemoveAt(i);
							break;
						}
					}
				}
			}

			// remove remaining list views not found in player query
			foreach( Control listView in lists )
				Controls.Remove(listView);
		}

		public void UpdateChannelListContent(ChannelList channelList)
		{
			// Creates the page on first use. Rows are appended without clearing, so the view must
			// be cleared first, as UpdateChannels does.
			ListView listViewChannelList = GetListView(channelList);

			// init transaction
			TransactionContext context = new TransactionContext();
			// Only lists with a Query are refreshed and enrolled in the transaction before their
			// channels are read.
			if( channelList.Query != null )
			{
				channelList.Update();
				context.Add(channelList);
			}

			ArrayList removeList = new ArrayList();

			// update listview
			listViewChannelList.BeginUpdate();
			listViewChannelList.Sorting = SortOrder.None;

			ArrayList channelIndexes = new ArrayList(channelList.Channels.Keys);
			channelIndexes.Sort();			
			foreach( int channelIndex in channelIndexes )
			{
				Object obj = channelList.Channels[channelIndex];
		
				Channel channel = obj as Channel;
				if(obj is ChannelReference)
					channel = (obj as ChannelReference).Channel;					
				
				// Null references and StateNone channels are removed from the stored list and
				// committed. Auxiliary channels hidden by SkipAuxilaryChannels are kept but not shown.
				if( AcceptChannel(channel) == true && channel.State != ObjectState.StateNone )
					listViewChannelList.Items.Add(new ChannelListViewItem(channel, channelIndex));
				else if( channel == null || channel.State == ObjectState.StateNone )
					removeList.Add(channelIndex);
			}

			listViewChannelList.EndUpdate();

			// remove deleted channels
			if( removeList.Count > 0 )
			{
				// Keys are removed after the view is filled, and the list joins the transaction.
				// Commit runs whether or not anything was removed.
				foreach( int index in removeList )
					channelList.Channels.Remove(index);
				context.Add(channelList);
			}

			context.Commit();
			
			this.Refresh();
		}

		/// <summary>
		/// Runs the Channel query once and reuses the result until UpdateChannels clears the field.
		/// </summary>
		private IQueryResult AllChannels
		{
			get
			{
				if( _queryChannels == null )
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
				if( _queryChannelLists == null )
				{
					IQuery query = new Query(typeof(ChannelList));
					_queryChannelLists = query.Execute();
				}
				return _queryChannelLists;
			}
		}

		/// <summary>
		/// Only a newly created page gets the selection handler, so repeated lookups do not
		/// subscribe it twice. The first ListView child is returned.
		/// </summary>
		private ListView GetListView(ChannelList channelList)
		{
			bool addEvent = false;

			PageControl pageCtrl = GetPageControl(channelList);
			if( pageCtrl == null )
			{
				pageCtrl = new ChannelListPageControl(channelList);
				AddPageControl(pageCtrl);
				addEvent = true;
			}

			foreach( Control view in pageCtrl.Controls )
				if( view is ListView )
				{
					if( addEvent )
						(view as ListView).SelectedIndexChanged += new EventHandler(view_SelectedIndexChanged);
					return view as ListView;
				}

			return null;
		}
		
		/// <summary>
		/// An existing page with this name returns its ListView, or null if it has none. Otherwise
		/// a single-select, one-column view is built, wrapped in a plain PageControl named after
		/// it, and added.
		/// </summary>
		private ListView GetListView(string name)
		{
			PageControl pageCtrl = GetPageControl(name);

			if( pageCtrl != null )
			{
				foreach( Control view in pageCtrl.Controls )
					if( view is ListView )
						return view as ListView;

				return null;
			}
			else
			{
				ListView view = new ListView();
				view.Name		= name;

				view.FullRowSelect = true;
				view.HeaderStyle = ColumnHeaderStyle.Nonclickable;
				view.HideSelection = false;
				view.MultiSelect = false;
				view.Scrollable = true;
				view.View = View.Details;

				view.Columns.Add("Name", 100, HorizontalAlignment.Left); 				
				view.Layout += new LayoutEventHandler(view_ColumnLayout);
				view.Sorting = SortOrder.Ascending;

				view.SelectedIndexChanged += new EventHandler(view_SelectedIndexChanged);

				AddPageControl(new PageControl(view));

				return view;
			}
		}

		/// <summary>
		/// Page names come from their content control's name. List pages therefore match their
		/// ChannelList.Name, and device pages match their translated device name.
		/// </summary>
		private PageControl GetPageControl(string name)
		{
			foreach( PageControl sheet in this.Controls )
				if( sheet.Name == name )
					return sheet;
			return null;
		}

		private PageControl GetPageControl(ChannelList channelList)
		{
			foreach( PageControl sheet in Controls )
				if( sheet is ChannelListPageControl &&
					(sheet as ChannelListPageControl).ChannelList == channelList )
					return sheet;
			return null;
		}

		#region Event handlers

		private void view_ColumnLayout(object sender, LayoutEventArgs e)
		{
			ListView view = sender as ListView;
			// Example: a client width of 300 and a 40-pixel first column give the second column
			// 255.
			if( view.Columns.Count > 1 )
				view.Columns[1].Width = view.ClientSize.Width - 5 - view.Columns[0].Width;
			else
				view.Columns[0].Width = view.ClientSize.Width - 5;
		}

		private void view_SelectedIndexChanged(object sender, EventArgs e)
		{
			ListView view = sender as ListView;
			if( view == null )
				return;

			// The first selected row decides. A row that is not a ChannelListViewItem, or no
			// selection at all, clears SelectedItem.
			if( view.SelectedItems.Count > 0 )
			{
				ChannelListViewItem item = view.SelectedItems[0] as ChannelListViewItem;
				if( item == null )
					SelectedItem = null;
				else
					SelectedItem = item;
			}
			else
				SelectedItem = null;
		}

		#endregion Event handlers
	}

	#region ChannelListViewItem

	/// <summary>
	/// Row for one channel that follows the channel's Name changes through its PropertyChange
	/// event. It can also carry the device descriptor it was listed for.
	/// </summary>
	public class ChannelListViewItem : ListViewItem
	{		
		/// <summary>
		/// The index goes in Text (column 0) and the name in SubItems[1]. The name-only constructor
		/// creates no SubItems[1], so the rename handler writes to Text in that case.
		/// </summary>
		public ChannelListViewItem(Channel channel, int index) : base()
		{
			_channel = channel;
			_channel.PropertyChange += new PropertyChangeEventHandler(_channel_PropertyChange);
			Update(index);
		}

		/// <summary>
		/// Called from the constructor. It sets the index text and appends the name as a new
		/// subitem, which becomes SubItems[1].
		/// </summary>
		public void Update(int index)
		{
			base.Text = index.ToString();
			base.SubItems.Add(_channel.Name);
		}

		public ChannelListViewItem(Channel channel) : base()
		{
			_channel = channel;
			_channel.PropertyChange += new PropertyChangeEventHandler(_channel_PropertyChange);
			base.Text = channel.Name;
		}
		/// <summary>
		/// Chains to the name-only constructor, so these rows have no SubItems[1] and show the name
		/// in Text.
		/// </summary>
		public ChannelListViewItem(Channel channel, IChannelDescriptor channelDescriptor) : this(channel)
		{
			_ChannelDescriptor = channelDescriptor;
		}

		public Channel Channel
		{
			get
			{
				return _channel;
			}
		}

		public IChannelDescriptor ChannelDescriptor
		{
			get
			{
				 return _ChannelDescriptor;
			}
		}	
		
		#region event handlers		

		private void _channel_PropertyChange(object sender, BraviVia.OOF.PropertyChangeEventArgs args)
		{
			if( args.PropertyName == "Name" )
			{
				if( base.SubItems.Count > 1 )
					base.SubItems[1].Text = _channel.Name;
				else
					base.Text = _channel.Name;
			}
		}

		#endregion event handlers

		private Channel				_channel;		
		private IChannelDescriptor	_ChannelDescriptor;
	}


	#endregion ChannelListViewItem
}
