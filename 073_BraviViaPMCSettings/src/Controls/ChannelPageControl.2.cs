using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.PMC.Settings;

namespace BraviVia.PMC.Settings.Controls
{
	using Channel = BraviVia.PMC.Base.MediaItems.Channel;

	/// <summary>
	/// vertical page control showing channels grouped by channel list, media type or device.
	/// </summary>
	public class ChannelPageControl : VerticalPageControl
	{
		#region evt
		public event EventHandler									SelectedItemChanged;
		#endregion

		#region data
		private ArrayList											_content = null;
		private ChannelListViewItem									_selectedItem;
		private IQueryResult										_queryChannels;
		private IQueryResult										_queryChannelLists;
		private System.ComponentModel.Container components = null;
		private bool _skipAuxilaryChannels							= true;
		#endregion

		#region constructor
		public ChannelPageControl( )
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion

		#region Dispose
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
		#endregion

		#region R/W properties
		/// <summary>
		/// specify the content to be displayed
		/// </summary>
		public ArrayList Content
		{
			get
			{
				// This is created on first access, so callers never get null.
				if( _content == null )
					_content = new ArrayList(); ;
				return _content;
			}
		}

		/// <summary>
		/// force the specified item to be selected
		/// </summary>
		public ChannelListViewItem SelectedItem
		{
			get{ return _selectedItem; }
			set
			{
				// The event fires only on change, and handler exceptions are swallowed.
				if( value != _selectedItem )
				{
					_selectedItem	= value; 
					if( SelectedItemChanged != null )
					{
						try
						{
							//this is LayoutTransaction failure safe
							SelectedItemChanged( this, EventArgs.Empty ) ;
						}
						catch{}
					}
				}
			}
		}

		/// <summary>
		/// skip channels with <see cref="Channel.IsAuxilary"/> set to true
		/// </summary>
		public bool SkipAuxilaryChannels
		{
			get { return _skipAuxilaryChannels; }
			set
			{ _skipAuxilaryChannels  = value; }
		}
		#endregion

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		#region methods
		/// <summary>
		/// expand the corresponding page
		/// </summary>
		/// <param name="list"></param>
		public void Expand( ChannelList list )
		{
			if( list == null )
				return;
			// The page is looked up by the list's Name.
			PageControl		page	= GetPageControl( list.Name );
			if( page != null )
				this.Expand( page );
		}

		/// <summary>
		/// called internally to process the specified channel
		/// </summary>
		/// <param name="channel"></param>
		/// <returns></returns>
		public bool AcceptChannel( Channel channel )
		{
			// Null is always rejected. Auxiliary channels are rejected only while
			// SkipAuxilaryChannels is set, which is the default.
			if( channel == null )
				return false;
			if( this.SkipAuxilaryChannels && channel.IsAuxilary )
				return false;

			return true;
		}

		/// <summary>
		/// update the channel items for the currently expanded page
		/// </summary>
		public void UpdateChannelItems()
		{
			// This acts only when the expanded page is a ChannelListPageControl.
			UpdateChannelItems( this.ExpandedPage as ChannelListPageControl);
		}

		/// <summary>
		/// update the channel items for the supplied page
		/// </summary>
		/// <param name="pageCtrl"></param>
		public void UpdateChannelItems( ChannelListPageControl pageCtrl )
		{
			if( pageCtrl == null )
				return;
			// The selection is read before the items are cleared, so matching channels are
			// reselected. The last match is scrolled into view.
			ArrayList			arr		= pageCtrl.SelectedChannels;

			pageCtrl.View.BeginUpdate();
			pageCtrl.View.Items.Clear();
			ChannelList			cl		= pageCtrl.ChannelList;
			ListViewItem		selectedItem	= null;			
			// Keys are channel positions in the list and are stored on each item.
			foreach( int n in cl.Channels.Keys )
			{
				Channel		ch		= cl.Channels[n] as Channel;
				if( AcceptChannel( ch ) )
				{
					ListViewItem	item= new ChannelListViewItem( ch, n );
					pageCtrl.View.Items.Add( item );
					if( arr.IndexOf( ch ) != -1 )
					{
						item.Selected	= true;
						selectedItem	= item;
					}
				}
			}
			if( selectedItem != null )
				pageCtrl.View.EnsureVisible( pageCtrl.View.Items.IndexOf( selectedItem ) );
			pageCtrl.View.EndUpdate();
		}

		/// <summary>
		/// update the channels shown in the editor
		/// </summary>
		public void UpdateChannels()
		{
			// Cached results are dropped, so this refresh runs each query at most once and later
			// ones query again.
			_queryChannels			= null;
			_queryChannelLists		= null;
			foreach( PageControl p in this.Controls )
			{
				foreach( Control c in p.Controls )
				{
					if( c is ListView )
					{
						ListView	view = c as ListView;
						view.BeginUpdate();
						view.Items.Clear();
					}
				}
			}
			// finally ends the update on every view, so an exception from a content update does
			// not leave views suspended.
			try
			{
				// Entries must be strings; names not listed in UpdateContent are ignored.
				foreach( string w in this.Content )
					UpdateContent( w );
			}
			finally
			{
				foreach( PageControl p in this.Controls )
				{
					foreach( Control c in p.Controls )
					{
						if( c is ListView )
						{
							ListView	view = c as ListView;
							view.EndUpdate();	
						}
					}
				}
			}
		}

		/// <summary>
		/// update the specified content
		/// </summary>
		/// <param name="name"></param>
		private void UpdateContent( string name )
		{
			if( name == "All" )
				UpdateChannelsAll();
			else if( name == "AllVideo" )
				UpdateChannelsAllVideo();
			else if( name == "AllAudio" )
				UpdateChannelsAllAudio();
			else if( name == "AllDevices" )
				UpdateChannelsAllDevices();
			else if( name == "AllChannelLists" )
				UpdateAllChannelLists();
			else if( name == "AllEditableChannelLists" )
				UpdateAllChannelLists( true );
		}

		/// <summary>
		/// update the name "All" related content
		/// </summary>
		private void UpdateChannelsAll()
		{
			ListView		view		= GetListView( "All" );
			IQueryResult	result		= AllChannels ;
			if( result != null && result.Count > 0 )
			{
				foreach( Channel c in result )
				{
					if( AcceptChannel( c ) )
					{
						view.Items.Add( new ChannelListViewItem( c ) );
					}
				}
			}
		}

		/// <summary>
		/// update the name "AllVideo" related content
		/// </summary>
		private void UpdateChannelsAllVideo()
		{
			ListView		view		= GetListView( "AllVideo" );
			IQueryResult	result		= AllChannels ;
			if( result != null && result.Count > 0 )
			{
				foreach( Channel c in result )
				{
					// The media type is filtered here over all channels, not by a separate query.
					if( c.MediaType == MediaItemType.Video )
						if( AcceptChannel( c ) )
							view.Items.Add( new ChannelListViewItem( c ) );
				}
			}
		}

		/// <summary>
		/// update the name "AllAudio" related content
		/// </summary>
		private void UpdateChannelsAllAudio()
		{
			ListView		view		= GetListView( "AllAudio" );
			IQueryResult	result		= AllChannels ;
			if( result != null && result.Count > 0 )
			{
				foreach( Channel c in result )
				{
					if( c.MediaType == MediaItemType.Audio )
						if( AcceptChannel( c ) )
							view.Items.Add( new ChannelListViewItem( c ) );
				}
			}		
		}

		private void UpdateChannelsAllDevices()
		{
			IQueryResult	result		= AllChannels;
			if( result != null && result.Count > 0 )
			{
				foreach( Channel c in result )
				{
					if( AcceptChannel( c ) )
					{
						foreach( IChannelDescriptor desc in c.ChannelDescriptors )
						{
							try
							{
								// There is one page per translated device name, and a channel
								// appears once per descriptor. A descriptor whose DeviceName is
								// null, or whose lookup fails, is skipped by the catch.
								string		name		= PropertyHelper.GetValue( desc, "DeviceName" ).ToString() ;
								name					= Global.Translated( name );
								ListView	view		= GetListView( name ) ;
								view.Items.Add( new ChannelListViewItem( c, desc ) ) ;
							}catch{}
						}
					}
				}
			}
		}

		/// <summary>
		/// update the channel list related content
		/// </summary>
		private void UpdateAllChannelLists()
		{
			this.UpdateAllChannelLists( true );
		}
		private void UpdateAllChannelLists( bool useAllChannelsLists )
		{
			{
				// build list of Controls that are channel list page controls
				ArrayList		toRemove	= new ArrayList();
				// All existing channel-list pages are collected, each list still returned by the
				// query is struck off, and the pages left over are removed.
				foreach( Control c in base.Controls )
				{
					if( c is ChannelListPageControl )
						toRemove.Add( c as ChannelListPageControl );
				}

				// iterate over the used channel lists. those lists that will be processed are remove from the toRemove list

				IQueryResult	queryResult	= AllChannelLists;
				if( queryResult != null && queryResult.Count > 0 )
				{
					foreach( ChannelList chList in queryResult )
					{
						// Passing false leaves out the lists named AllVideo and AllAudio.
						if( !useAllChannelsLists &&
							(chList.Name == "AllVideo" || chList.Name == "AllAudio" ) )
							continue;
						// These two lists get a fresh query on every refresh, so their contents
						// are rebuilt from all channels.
						if( chList.Name == "AllVideo" )
							chList.Query	= new ChannelQuery_AllVideo();
						else if( chList.Name == "AllAudio" )
							chList.Query	= new ChannelQuery_AllAudio();

						UpdateChannelListContent( chList );

						for( int i=0;i<toRemove.Count;i++ )
							if( ((ChannelListPageControl)toRemove[i]).ChannelList == chList )
							{
								toRemove.RemoveAt(i);
								break;
							}
					}//for each
				}// if

				// discard controls that are not used anymore
				foreach( Control	c	in toRemove )
					Controls.Remove( c );
			}
		}

		/// <summary>
		/// update the content for the supplied channel list
		/// </summary>
		/// <param name="channelList"></param>
		public void UpdateChannelListContent( ChannelList channelList )
		{
			// fills new view
			ListView			view			= GetListView( channelList );
			// Lists with a query are re-run and committed before display. Null or StateNone
			// channels are then deleted from the list itself and committed; hidden auxiliary
			// channels stay in the stored list.
			if( channelList.Query != null )
			{	// if there is a query, execute; otherwise use existing channel list
				channelList.Update();
				channelList.Commit();
			}
			// Keys are removed only after the loop, because the collection is being enumerated.
			ArrayList			toRemove		= new ArrayList();
			view.BeginUpdate();
			foreach( int n in channelList.Channels.Keys )
			{
				Channel		c		= channelList.Channels[ n ] as Channel;
				if( AcceptChannel( c ) && c.State != ObjectState.StateNone )
				{
					view.Items.Add( new ChannelListViewItem( c, n ) );
				}
				else if( c == null || c.State == ObjectState.StateNone )
					toRemove.Add( n );
			}
			view.EndUpdate();
			if( toRemove.Count > 0 )
			{
				foreach( int n in toRemove )
					channelList.Channels.Remove( n );
				channelList.Commit();
			}

			Refresh();
		}
		#endregion

		#region private properties
		private IQueryResult AllChannels
		{
			get
			{
				if( _queryChannels == null )
				{
					IQuery		query	= new Query( typeof(Channel) );
					_queryChannels		= query.Execute();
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
					IQuery		query	= new Query( typeof(ChannelList) );
					_queryChannelLists	= query.Execute();
				}
				return _queryChannelLists;
			}
		}
		#endregion

		#region core methods
		/// <summary>
		/// get the listview for the supplied channel list
		/// </summary>
		/// <param name="channelList"></param>
		/// <returns></returns>
		private ListView GetListView( ChannelList channelList )
		{
			// The selection handler is attached only when the page is created here, so repeated
			// calls never attach it twice.
			bool				eventFlag	= false;
			PageControl			pageCtrl	= GetPageControl( channelList );
			if( pageCtrl == null )
			{
				pageCtrl				= new ChannelListPageControl( channelList );
				AddPageControl( pageCtrl );
				eventFlag				= true;
			}
			
			foreach( Control c in pageCtrl.Controls )
			{
				if( c is ListView )
				{
					if( eventFlag )
						(c as ListView).SelectedIndexChanged += new EventHandler( view_SelectedIndexChanged );
					return c as ListView;
				}
			}
			// This is null when the page holds no ListView.
			return null;
		}

		/// <summary>
		/// get the listview identified by the supplied name (creates the page if needed!)
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		private ListView GetListView( string name )
		{
			PageControl		pageCtrl = GetPageControl( name );
			if( pageCtrl != null )
			{
				foreach( Control c in pageCtrl.Controls )
				{
					if( c is ListView )
						return c as ListView;
				}
				return null;
			}
			else
			{
				ListView			view			= new ListView();
				view.Name						= name;
				view.FullRowSelect				= true;
				view.HeaderStyle				= ColumnHeaderStyle.Nonclickable;
				view.HideSelection				= false;
				view.MultiSelect				= false;
				view.Scrollable					= true;
				view.View						= View.Details;
				view.Columns.Add( "Name", 100, HorizontalAlignment.Left );
				view.Layout						+= new LayoutEventHandler(view_ColumnLayout);
				view.Sorting					= SortOrder.Ascending;
				view.SelectedIndexChanged		+= new EventHandler(view_SelectedIndexChanged);
				this.AddPageControl( new PageControl( view ) );
				return view;
			}
		}

		/// <summary>
		/// get the page control identified by the supplied name
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		private PageControl GetPageControl( string name )
		{
			// Every child must be a PageControl, or this cast throws.
			foreach( PageControl p in this.Controls )
			{
				if( p.Name == name )
					return p;
			}
			return null;
		}

		/// <summary>
		/// get the page control hosting the supplied channel list
		/// </summary>
		/// <param name="channelList"></param>
		/// <returns></returns>
		private PageControl GetPageControl( ChannelList channelList )
		{
			foreach( PageControl p in this.Controls )
			{
				if( p is ChannelListPageControl && (p as ChannelListPageControl).ChannelList == channelList )
					return p;
			}
			return null;
		}
		#endregion

		#region events
		private void view_ColumnLayout(object sender, LayoutEventArgs e)
		{
			ListView			view = sender as ListView;
			// The last column fills the width minus 5, e.g. 300 gives one column of 295, or 195
			// beside a first column of 100.
			if( view.Columns.Count > 1 )
				view.Columns[1].Width = view.ClientSize.Width - 5 - view.Columns[0].Width;
			else
				view.Columns[0].Width = view.ClientSize.Width - 5 ;
		}

		private void view_SelectedIndexChanged(object sender, EventArgs e)
		{
			ListView			view = sender as ListView;
			if( view == null )
				return;

			// With MultiSelect off there is at most one item. Anything other than a
			// ChannelListViewItem counts as no selection.
			if( view.SelectedItems.Count > 0 )
			{
				ChannelListViewItem	item = view.SelectedItems[0] as ChannelListViewItem;
				if( item == null )
					this.SelectedItem = null;
				else
					this.SelectedItem = item;
			}
			else
				this.SelectedItem = null ;
		}
		#endregion
	}
}
