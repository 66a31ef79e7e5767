/*
 * Tracks the current item of a list model and moves the selection forward or backward with
 * wrap-around. When the assigned model supports selection, its SelectionChanged events are
 * forwarded through this object's own SelectionChanged event, which is also raised on each model
 * change. CreatePlaylistContextManager hands out one shared instance.
 */
using System;
using System.Collections;

namespace BraviVia.PMC.Base.MediaItems
{
	
	public class PlaylistContextManager
	{
		#region static
		private static PlaylistContextManager _instance = null;

		public static PlaylistContextManager CreatePlaylistContextManager()
		{
			if( _instance == null )
			{
				_instance = new PlaylistContextManager();
				
			}
			return _instance;
		}
		#endregion

		private IListModel _listModel = null;
		private ISelectableListModel _selectionModel = null;

		public PlaylistContextManager() : base()
		{
		}

		#region events
		private EventHandler m_SelectionChangedHandler;

		public event EventHandler SelectionChanged
		{
			add
			{
				m_SelectionChangedHandler += value;
			}
			remove
			{
				m_SelectionChangedHandler -= value;
			}
		}
		#endregion

		public IListModel Model
		{
			get
			{
				return _listModel;
			}
			set
			{
				if( _listModel != value )
				{
					_listModel = value;

					// A model without selection support leaves navigation inactive and CurrentItem
					// null.
					_selectionModel = _listModel as ISelectableListModel;

					if( _selectionModel != null )
					{
						// Earlier models are not unsubscribed; the handler ignores events whose
						// sender is not the current selection model.
						_selectionModel.SelectionChanged += new EventHandler(_selectionModel_SelectionChanged);
					}
					RaiseSelectionChangedEvent();
				}
			}
		}

		public object CurrentItem
		{
			get
			{
				if( _selectionModel == null )
				{
					return null;
				}

				ArrayList l = _selectionModel.SelectedItems;

				// With no selected item, or with several, there is no current item, so navigation
				// restarts at index 0.
				if( l != null && l.Count == 1 )
				{
					return l[0];
				}
				return null;
			}
		}

		public void SelectNext()
		{
			if( _selectionModel == null )
			{
				return;
			}

			object curr = CurrentItem;
			
			if( curr != null )
			{
				int index = _listModel.IndexOf( curr );

				index++;
				// With 5 items and the current item at index 4, the next index 5 wraps to 0.
				if( index >= _listModel.Count )
				{
					index = 0;
				}

				_selectionModel.SelectItem(index);
			}
			else
			{
				_selectionModel.SelectItem(0);
			}
		}

		public void SelectPrev()
		{
			if( _selectionModel == null )
			{
				return;
			}

			object curr = CurrentItem;
			
			if( curr != null )
			{
				int index = _listModel.IndexOf( curr );

				index--;
				// At index 0, the previous index wraps to Count - 1.
				if( index < 0)
				{
					index = _listModel.Count -1;
				}
				
				_selectionModel.SelectItem(index);
			}
			else
			{
				_selectionModel.SelectItem(0);
			}
		}
	
		private void RaiseSelectionChangedEvent()
		{
			try
			{
				EventArgs eArgs = new EventArgs();
				m_SelectionChangedHandler( this, eArgs );
			}
			catch(Exception)
			{
			}
		}

		private void _selectionModel_SelectionChanged(object sender, EventArgs e)
		{
			if( sender == _selectionModel )
			{
				RaiseSelectionChangedEvent();
			}
		}

	}
}
