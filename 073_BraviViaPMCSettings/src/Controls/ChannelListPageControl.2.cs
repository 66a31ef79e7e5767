using System;
using System.Windows.Forms;
using System.Collections;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Settings.Controls
{
	/// <summary>
	/// Create a new <see cref="PageControl" /> for displaying a list of channel descriptors.
	/// </summary>
	public class ChannelListPageControl : PageControl
	{
		// Fields
		ChannelList _channelList;
		ListView _view;

		// Events
		public event EventHandler SelectedIndexChanged;
		public event EventHandler ReorderedList;
		public event RenameChannelEventHandler Rename;
		public event DeleteChannelsEventHandler DeleteSelected;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ChannelListPageControl( ChannelList channelList )
		{
			_channelList = channelList;

			_view = new ListView();
			_view.Name = ChannelList.Name;
			_view.FullRowSelect = true;
			_view.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			_view.HideSelection = false;
			_view.MultiSelect = true;
			_view.Scrollable = true;
			_view.View = System.Windows.Forms.View.Details;
			_view.Columns.Add( Global.Translated( "ChannelList.Index" ), 30, HorizontalAlignment.Right );
			_view.Columns.Add( Global.Translated( "ChannelList.Name" ), 100, HorizontalAlignment.Left );
			// Sorting uses item text, which ChannelListViewItem zero-pads, so ascending order
			// matches channel index order.
			_view.Sorting = System.Windows.Forms.SortOrder.Ascending;
			_view.Layout += new LayoutEventHandler( view_ColumnLayout );
			_view.SelectedIndexChanged += new EventHandler( _view_SelectedIndexChanged );

			// Handle drag n drop
			_view.AllowDrop = true;
			_view.ItemDrag += new ItemDragEventHandler( _view_ItemDrag );
			_view.DragOver += new DragEventHandler( _view_DragOver );
			_view.KeyDown += new KeyEventHandler( _view_KeyDown );
			
			// This must run after the view is named and configured, because Initialize takes the
			// name and header text from it and places it at Controls[1].
			Initialize( _view );

			// Listen to changes in the list
			ChannelList.PropertyChange += new OOF.PropertyChangeEventHandler( channelList_PropertyChange );
		}

		/// <summary>
		/// The <see cref="ListView" /> displayed by this control.
		/// </summary>
		public ListView View
		{
			get
			{
				return _view;
			}
		}

		public ChannelList ChannelList
		{
			get
			{
				return _channelList;
			}
		}

		private void view_ColumnLayout( object sender, LayoutEventArgs e )
		{
			ListView view = sender as ListView;
			if ( view.Columns.Count > 1 )
				view.Columns[ 1 ].Width = -2;
			else
				view.Columns[ 0 ].Width = view.ClientSize.Width - 5;
		}

		private void channelList_PropertyChange( object sender, OOF.PropertyChangeEventArgs args )
		{
			if ( args.PropertyName == "Name" )
			{
				Text = Global.Translated( ChannelList.Name );
			}
		}

		/// <summary>
		/// The <see cref="ListViewItem" /> selected in the embedded <see cref="ListView" />
		/// or null if no item is selected.
		/// </summary>
		public object SelectedItem
		{
			get
			{
				if ( _view.SelectedItems.Count > 0 )
					return _view.SelectedItems[ 0 ];
				return null;
			}
		}

		/// <summary>
		/// The single <see cref="Channel" /> selected in the embedded <see cref="ListView" />
		/// or null if no channel is selected.
		/// </summary>
		public Channel SelectedChannel
		{
			get
			{
				// With several items selected, only the first selected item is used.
				ChannelListViewItem lvi = SelectedItem as ChannelListViewItem;
				if ( lvi != null )
					return lvi.Channel;

				return null;
			}
		}

		/// <summary>
		/// An array list containing all the <see cref="Channel">channels</see> selected in the embedded <see cref="ListView" />,
		/// which is empty if no channel is selected.
		/// </summary>
		public ArrayList SelectedChannels
		{
			get
			{
				ArrayList selectedChannels = new ArrayList( _view.SelectedItems.Count );
				for ( int i = 0, max = _view.SelectedItems.Count; i < max; i++ )
				{
					ChannelListViewItem item = _view.SelectedItems[ i ] as ChannelListViewItem;
					// Items that are not ChannelListViewItem are skipped, so the result can be
					// shorter than the selection.
					if ( item != null )
						selectedChannels.Add( item.Channel );
				}
				return selectedChannels;
			}
		}

		/// <summary>
		/// Move a list of channels in the channel list.
		/// </summary>
		public void MoveChannels( ArrayList channelsToMove, int newIndex )
		{
			// With an empty list nothing is moved, committed or raised.
			if ( channelsToMove.Count == 0 )
				return;

			// Shift the lists to make room for them.
			// This is important to maintain top -> bottom or bottom -> top ordering of the list that's being moved.
			int j;
			// Each channel is stepped one index at a time from its current position towards
			// newIndex, in the order given.
			for ( j = 0; j < channelsToMove.Count; j++ )
			{
				Channel ch = (Channel)channelsToMove[ j ];
				int i = _channelList.IndexOf( ch );

				int step = ( newIndex < i ) ? -1 : 1;
				for ( int index = i; step == 1 ? index <= newIndex : index >= newIndex; index += step )
					_channelList.SetIndex( ch, index );
			}

			// Place the channels
			int k = newIndex;
			// The channels are then placed one after another from newIndex in list order. For
			// example, three channels with newIndex 4 end at 4, 5 and 6.
			for ( j = 0; j < channelsToMove.Count; j++ )
			{
				Channel ch = ( Channel )channelsToMove[ j ];
				_channelList.SetIndex( ch, k );
				k++;
			}

			// Commit runs before ReorderedList is raised.
			_channelList.Commit();
			
			// Refresh list order
			if ( ReorderedList != null )
				ReorderedList( this, EventArgs.Empty );
		}

		private void _view_SelectedIndexChanged( object sender, EventArgs e )
		{
			if ( SelectedIndexChanged != null )
			{
				try
				{
					SelectedIndexChanged( sender, e );
				}
				catch {}
			}
		}

		private void _view_ItemDrag( object sender, ItemDragEventArgs e )
		{
			ArrayList selectedChannels = SelectedChannels;
			if ( selectedChannels.Count == 0 )
				return;

			// DoDragDrop blocks until the drag ends, and its result decides whether a move
			// happens.
			DragDropEffects r = _view.DoDragDrop( selectedChannels, DragDropEffects.Move );

			if ( r == DragDropEffects.Move )
			{
				// The target is read from the cursor after the drop. Dropping on empty space falls
				// back to the last item, which exists because a selection was present.
				System.Drawing.Point cp = _view.PointToClient( System.Windows.Forms.Control.MousePosition );
				System.Windows.Forms.ListViewItem dragToItem = _view.GetItemAt( cp.X, cp.Y );
	
				if ( dragToItem == null )
					dragToItem = _view.Items[ _view.Items.Count - 1 ];
	
				ChannelListViewItem dragToDescriptor = dragToItem as ChannelListViewItem;
				if ( dragToDescriptor == null )
					return;
	
				MoveChannels( selectedChannels, _channelList.IndexOf( dragToDescriptor.Channel ) );
			}
		}

		private void _view_DragOver( object sender, DragEventArgs e )
		{
			// Move is always accepted while over the view.
			e.Effect = DragDropEffects.Move;

			// Additional eye-candy to help identify which items are being dragged and where.
			if ( _view.Items.Count == 0 )
				return;

			// TopItem is used below, so the empty-list return above is required.
			System.Drawing.Point cp = _view.PointToClient( System.Windows.Forms.Control.MousePosition );
			// Find the topmost visible item
			int topPos = _view.GetItemRect( _view.TopItem.Index ).Top;

			// Upward scrolling
			bool scrollUp = cp.Y < ( topPos + 3 );
			// Within 3 pixels above the top item, scroll up one row. Nothing happens at the first
			// item.
			if ( scrollUp )
			{
				if ( _view.TopItem.Index > 0 )
					_view.EnsureVisible( _view.TopItem.Index - 1 );
				return;
			}

			// Downward scrolling
			bool scrollDown = cp.Y >= _view.ClientSize.Height - 3;
			// Within 3 pixels of the bottom edge, reveal the item after the hovered one. No
			// scrolling happens if there is no item under the cursor.
			if ( scrollDown )
			{
				ListViewItem hoverItem = _view.GetItemAt( cp.X, cp.Y );
				if ( hoverItem == null )
					return;
				if ( hoverItem.Index + 1 < _view.Items.Count )
					_view.EnsureVisible( hoverItem.Index + 1 );
			}
		}

		private void _view_KeyDown( object sender, KeyEventArgs e )
		{
			Keys selectAll = Keys.Control | Keys.A;
			// KeyData must match exactly, so Ctrl+Shift+A is not treated as select-all.
			if ( e.KeyData == selectAll )
			{
				foreach ( ListViewItem item in _view.Items )
					item.Selected = true;
			}
			else if ( e.KeyData == Keys.Delete )
			{
				if ( DeleteSelected != null )
				{
					// Delete and F2 only raise events and leave the actual change to subscribers.
					ArrayList a = this.SelectedChannels;
					DeleteSelected( this, a );
				}
			}
			else if ( e.KeyData == Keys.F2 )
			{
				// SelectedChannel is null when nothing is selected.
				if ( Rename != null )
					Rename( this, SelectedChannel );
			}
		}
	}
}
