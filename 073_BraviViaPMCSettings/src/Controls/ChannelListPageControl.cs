/*
 * Shows one channel list as a multi-select details list of index and name, and lets the user
 * reorder it by dragging. A drag ends in MoveChannels, which rewrites indexes on the ChannelList,
 * commits it and raises ReorderedList. Delete and F2 only raise DeleteSelected and Rename for
 * subscribers to act on. The header text follows the list's Name through its PropertyChange event.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.OOF;

namespace BraviVia.PMC.Settings.Controls
{
	using Channel = BraviVia.PMC.Base.MediaItems.Channel;
	public class ChannelListPageControl : PageControl
	{
		public ChannelListPageControl(ChannelList channelList)
		{
			_channelList = channelList;

			_view = new ListView();
			// ChannelList reads the field set just above. Initialize later uses this name as the
			// page name and as the translated header text.
			_view.Name = ChannelList.Name;

			_view.FullRowSelect	= true;
			_view.HeaderStyle	= ColumnHeaderStyle.Nonclickable;
			_view.HideSelection	= false;
			_view.MultiSelect	= true;
			_view.Scrollable	= true;
			_view.View			= System.Windows.Forms.View.Details;

			_view.Columns.Add(Global.Translated("ChannelList.Index"), 40, HorizontalAlignment.Right); 
			_view.Columns.Add(Global.Translated("ChannelList.Name"), 100, HorizontalAlignment.Left); 
			// Ascending sorting orders rows by their Text, which is the index column, compared as
			// strings. UpdateChannelItems turns sorting off before refilling.
			_view.Sorting		= SortOrder.Ascending;
			_view.Layout		+= new LayoutEventHandler(view_ColumnLayout);
			_view.SelectedIndexChanged +=new EventHandler(_view_SelectedIndexChanged);

			_view.AllowDrop = true;
			_view.ItemDrag += new ItemDragEventHandler(_view_ItemDrag);
			_view.DragOver += new DragEventHandler(_view_DragOver);			

			_view.KeyDown += new KeyEventHandler(_view_KeyDown);

			channelList.PropertyChange += new PropertyChangeEventHandler(channelList_PropertyChange);

			Initialize(_view);
		}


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


		/// <summary>
		/// A width of -2 makes WinForms stretch the last column over the remaining width. A lone
		/// column gets the client width minus 5.
		/// </summary>
		private void view_ColumnLayout(object sender, LayoutEventArgs e)
		{
			ListView view = sender as ListView;
			if( view.Columns.Count > 1 )
				view.Columns[1].Width = -2;
			else
				view.Columns[0].Width = view.ClientSize.Width - 5;
		}

		private void channelList_PropertyChange(object sender, BraviVia.OOF.PropertyChangeEventArgs args)
		{
			if( args.PropertyName == "Name" )
				base.Text = Global.Translated(ChannelList.Name);
		}

		public object SelectedItem
		{
			get
			{
				if( _view.SelectedItems.Count > 0 )
					return _view.SelectedItems[0];
				else
					return null;
			}
		}

		public Channel SelectedChannel
		{
			get
			{
				ChannelListViewItem item = SelectedItem as ChannelListViewItem;
				if( item != null )
					return item.Channel;

				return null;
			}
		}

		/// <summary>
		/// Rows that are not ChannelListViewItem are skipped. With no selection the result is
		/// empty, not null.
		/// </summary>
		public ArrayList SelectedChannels
		{
			get
			{
				ArrayList channels = new ArrayList(_view.SelectedItems.Count);

				int itemCount = _view.SelectedItems.Count;
				for( int i=0; i<itemCount; i++ )
				{
					ChannelListViewItem item = _view.SelectedItems[i] as ChannelListViewItem;
					if( item == null )
						continue;
					
					channels.Add(item.Channel);
				}
				return channels;
			}
		}

		public event EventHandler SelectedIndexChanged;

		public event EventHandler	ReorderedList;		

		public event RenameChannelEventHandler Rename;

		public event DeleteChannelsEventHandler DeleteSelected;

		/// <summary>
		/// Each channel is stepped one index at a time through SetIndex, from its current index to
		/// newIndex. Its index is looked up again after earlier moves. The second pass puts the
		/// channels on consecutive indexes in the given order, so moving [A, B] to 5 leaves A at 5
		/// and B at 6. An empty list returns without Commit and raises no event.
		/// </summary>
		public void MoveChannels(ArrayList channelsToMove, int newIndex)
		{
			if( channelsToMove.Count == 0 )
				return;

			// e.g for multiple selection: move items below moved index down (reverse), silimar with others above moved index and then start all moved items with new index
			for( int i=0; i<channelsToMove.Count; i++ )
			{
				Channel channel = channelsToMove[i] as Channel;
				
				int oldIndex = _channelList.IndexOf(channel);

				int direction = 1;
				if( newIndex < oldIndex )
					direction = -1;

				for( int j=oldIndex; direction == 1 ? j <= newIndex : j >= newIndex; j+=direction )
					_channelList.SetIndex(channel, j); 
			}

			int _newIndex = newIndex;
			for( int i=0; i<channelsToMove.Count; i++ )
			{
				Channel channel = channelsToMove[i] as Channel;
				_channelList.SetIndex(channel, _newIndex);
				_newIndex++;
			}
			
			_channelList.Commit();

			if( ReorderedList != null )
				ReorderedList(this, System.EventArgs.Empty);
		}

		#region event handlers

		private void _view_SelectedIndexChanged(object sender, EventArgs e)
		{
			if( SelectedIndexChanged != null )
				try
				{
					SelectedIndexChanged(sender, e);
				}
				catch{}
		}

		private void _view_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.Move;			

			if( _view.Items.Count == 0 )
				return;

			Point mousePos = _view.PointToClient(Control.MousePosition);

			// itemHeight is the top edge of the first visible row. A pointer within 3 pixels of it
			// scrolls one row up. A pointer within 3 pixels of the bottom edge scrolls to the row
			// after the one under it.
			int itemHeight = _view.GetItemRect(_view.TopItem.Index).Top;
			if( mousePos.Y < itemHeight + 3 )
			{
				if( _view.TopItem.Index > 0 )
					_view.EnsureVisible(_view.TopItem.Index - 1);
			}
			else
				if( mousePos.Y >= _view.ClientSize.Height - 3 )
				{
					ListViewItem item = _view.GetItemAt(mousePos.X, mousePos.Y);
					if( item == null )
						return;
					if( item.Index + 1 < _view.Items.Count )
						_view.EnsureVisible(item.Index + 1);
				}
		}

		private void _view_ItemDrag(object sender, ItemDragEventArgs e)
		{
			// get draged items
			ArrayList selectedChannels = SelectedChannels;
			if( selectedChannels.Count == 0 )
				return;
			
			// do data drag and drop
			DragDropEffects effect = _view.DoDragDrop(selectedChannels, DragDropEffects.Move);
			// DoDragDrop returns after the drop, so the move is made here from the pointer
			// position at that moment. A drop below the rows targets the last row, and the
			// target's ChannelList index becomes newIndex.
			if( effect == DragDropEffects.Move )
			{
				// update channel list
				// move channels to new position
				Point mousePos = _view.PointToClient(Control.MousePosition);
				ListViewItem dropItem = _view.GetItemAt(mousePos.X, mousePos.Y);
				if( dropItem == null )
					dropItem = _view.Items[_view.Items.Count-1];
				
				ChannelListViewItem item = dropItem as ChannelListViewItem;
				if( item == null )
					return;
				
				MoveChannels(selectedChannels, _channelList.IndexOf(item.Channel));
			}
		}

		private void _view_KeyDown(object sender, KeyEventArgs e)
		{	
			Keys keySelectAll = Keys.A | Keys.Control;
			// Delete passes SelectedChannels, which may be empty. F2 passes SelectedChannel, which
			// is null when nothing is selected.
			if( e.KeyData == keySelectAll )
			{
				foreach( ListViewItem item in _view.Items )
					item.Selected = true;
			}
			else if( e.KeyData == Keys.Delete )
			{
				if( DeleteSelected != null )
					DeleteSelected(this, SelectedChannels);
			}
			else if( e.KeyData == Keys.F2 && Rename != null )
				Rename(this, SelectedChannel);
		}

		#endregion event handlers

		private ChannelList _channelList;
		private ListView _view;
	}
}
