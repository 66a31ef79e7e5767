using System;
using System.Collections;
using BraviVia.OOF;

namespace BraviVia.PMC.Base
{
	/// <summary>
	/// List that raises ListChanged on edits and tracks selected items by reference. Editable is
	/// only reported; nothing here enforces it.
	/// </summary>
	public class DefaultListModel : ArrayList, ISelectableListModel
	{
		#region fields
		protected bool			 _editable = true;
		protected object		 _header = null;
		protected ArrayList	 _selectedItems = null;
		protected ListSelectMode _selectMode = ListSelectMode.Single;
		private EventHandler	 _eventListChanged;
		private EventHandler	 _eventSelectionChanged;
		#endregion

		/// <summary>
		/// DefaultListModel constructor
		/// </summary>
		/// <param name="editable">true: list can be changed by inserting and removing items</param>
		public DefaultListModel(bool editable)
		{
			_editable = editable;
			_selectedItems = new ArrayList();
		}

		/// <summary>
		/// DefaultListModel constructor
		/// </summary>
		public DefaultListModel() : this(true)
		{
		}

		/// <summary>
		/// overridded base to handle BaseComplexAttribute with child objects
		/// </summary>
		public override object this[int index]
		{
			get
			{
				// A BaseComplexAttribute is replaced in place by its child object on first read,
				// so later reads and selection see the child.
				object item = base[index];
				if (item is  BaseComplexAttribute)
				{
					item = ( item as BaseComplexAttribute).ChildObject;
					base[index] = item;
				}
				return item;
			}
			set
		    {
				// Setting an item fires ListChanged but leaves the selection untouched, so a
				// replaced item can stay selected.
				base[index] = value;
				FireChangeEvent();
			}
		}

		/// <summary>
		/// ListModel Add
		/// </summary>
		public override int Add(object o)
		{
			int ret = base.Add(o);
			FireChangeEvent();
			return ret;
		}
    
		/// <summary>
		/// adds all items from source list
		/// </summary>
		public void AddList(IList list)
		{
			// Items are added through base.Add so only one ListChanged fires for the whole batch,
			// even for an empty source.
			foreach( object o in list)
			{
				base.Add(o);
			}
			FireChangeEvent();
		}
    
		/// <summary>
		/// ListModel Clear
		/// </summary>
		public override void Clear()
		{
			// Clearing an empty list fires no events. Clearing the selection first keeps it from
			// pointing at removed items.
			if (this.Count > 0)
			{
				if (_selectedItems != null && _selectedItems.Count > 0)
				{
					_selectedItems.Clear();
					FireSelectEvent();
				}
				base.Clear();
				FireChangeEvent();
			}
		}
    
		/// <summary>
		/// ListModel Insert
		/// </summary>
		public override void Insert(int index, object o)
		{
			base.Insert(index, o);
			FireChangeEvent();
		}
    
		/// <summary>
		/// ListModel Remove
		/// </summary>
		public override void Remove(object o)
		{
			// The count before removal shows whether anything was removed; ArrayList.Remove does
			// nothing when the item is absent.
			int countBefore = this.Count;
			base.Remove(o);
			// only fire event if object was removed
			if (countBefore != this.Count)
				FireChangeEvent();
		}
    
		/// <summary>
		/// ListModel Remove
		/// </summary>
		public override void RemoveAt(int index)
		{
			int countBefore = this.Count;
			base.RemoveAt(index);
			// only fire event if object was removed
			if (countBefore != this.Count)
				FireChangeEvent();
		}
   
		#region ISelectableListModel Members

		public event EventHandler ListChanged
		{
			add		{ _eventListChanged += value;}
			remove	{ _eventListChanged -= value;}
		}
		public event System.EventHandler SelectionChanged
		{ 
			add		{ _eventSelectionChanged += value; }
			remove	{ _eventSelectionChanged -= value; }
		}

		public bool Editable{ get{return _editable;} }

		public object Header
		{
			get { return _header; }
			set { _header = value; }
		}

		public ListSelectMode SelectMode
		{ 
			get{return _selectMode;} 
			set{_selectMode = value;} 
		}

		public ArrayList SelectedItems
		{ 
			get{return _selectedItems;} 
		}

		public bool IsSelected(int index)
		{
			if (_selectedItems == null)
				return false;
			try
			{
				// Any failure, such as an out-of-range index, is read as not selected.
				return _selectedItems.Contains(this[index]);
			}
			catch (Exception)		//ignore if index out of bounds
			{
				return false;
			}
		}
	
		public void SelectItem(int index)
		{
			if (_selectedItems == null)
				return;
			// Selecting an item that is already selected fires nothing. In Single mode the new
			// item replaces the earlier selection.
			if (!_selectedItems.Contains(this[index]))
			{
				if(_selectMode == ListSelectMode.Single)
					_selectedItems.Clear();
				_selectedItems.Add(this[index]);
				FireSelectEvent();
			}
		}

		public void UnselectItem(int index)
		{
			if (_selectedItems == null)
				return;

			if (_selectedItems.Contains(this[index]))
			{
				// In AlwaysOne mode the last selected item cannot be unselected.
				if(_selectMode == ListSelectMode.AlwaysOne 
					&& _selectedItems.Count == 1)
					// item is only selected item and selectmode is AlwaysOne
					return;
				else
				{
					_selectedItems.Remove(this[index]);
					FireSelectEvent();
				}
			}
		}

		public void ClearSelection()  
		{
			if (_selectedItems == null)
				return;
			// in case mode is "always one" just clear items above one!
			if(_selectMode == ListSelectMode.AlwaysOne)
			{
				// AlwaysOne keeps the most recently added selection because the oldest entries are
				// removed first.
				if (_selectedItems.Count > 1)
				{
					while (_selectedItems.Count > 1)
						_selectedItems.RemoveAt(0);
					FireSelectEvent();
				}
			}
			else if (_selectedItems.Count > 0)
			{
				_selectedItems.Clear();
				FireSelectEvent();
			}
		}
		#endregion

		protected void FireChangeEvent() 
		{
			EventArgs arg = new EventArgs();
			// With no subscribers the delegate is null, and the resulting exception is swallowed
			// along with any handler exception.
			try
			{
				_eventListChanged(this, arg);
			}
			catch (Exception)
			{
			}
		}

		protected void FireSelectEvent() 
		{
			EventArgs arg = new EventArgs();
			try
			{
				_eventSelectionChanged(this, arg);
			}
			catch (Exception)
			{
			}
		}
	}
}
