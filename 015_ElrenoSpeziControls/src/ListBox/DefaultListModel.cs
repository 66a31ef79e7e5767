using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace Elreno.Spezi.Controls.ListBox
{
	/// <summary>
	/// This is a "standard" implementation of the IListModel interface,
	/// implemented using an ArrayList.
	/// </summary>
	[Serializable]
	public class DefaultListModel : ArrayList, IListModel
	{
		/// <summary>
		/// This event handler recieves notification when the model has changed.
		/// </summary>
		public event ModelChangedHandler ModelChanged;

		/// <summary>
		/// This method raises the <c>ModelChanged</c> event.
		/// </summary>
		/// <param name="args">The <c>ModelChangedArgs</c> object that stores the event data.</param>
		protected virtual void OnModelChanged(ModelChangedArgs args)
		{
			// Without subscribers the event is null, and invoking it would throw.
			if (ModelChanged != null)
			{
				ModelChanged(this, args);
			}
		}

		/// <summary>
		/// Accesses the elements in this list.
		/// </summary>
		/// <value> The element at the specified index. </value>
		public override Object this[int index]
		{
			// Only the setter is overridden. Reads fall through to ArrayList, and the event fires
			// after the store so handlers see the new value.
			set
			{
				base[index] = value;
				ModelChangedArgs args = new ModelChangedArgs(index, index, ModelOperation.Update);
				OnModelChanged(args);
			}
		}

		/// <summary>
		/// Removes the element at the specified row.
		/// </summary>
		/// <param name="index">The index of the element to remove.</param>
		public override void RemoveAt(int index)
		{
			// The event is raised after removal and carries the position the item had.
			base.RemoveAt(index);
			ModelChangedArgs args = new ModelChangedArgs(index, index, ModelOperation.Remove);
			OnModelChanged(args);
		}

		/// <summary>
		/// Inserts an item into the list at a particular row.
		/// </summary>
		/// <param name="index">The index at which the element should be inserted.</param>
		/// <param name="value">The object to insert.</param>
		public override void Insert(int index, Object value)
		{
			base.Insert(index, value);
			ModelChangedArgs args = new ModelChangedArgs(index, index, ModelOperation.Add);
			OnModelChanged(args);
		}

		/// <summary>
		/// Removes the first (and only the first) occurrence of a specific object from the
		/// underlying model.
		/// </summary>
		/// <param name="value">The object to remove from the list.</param>
		public override void Remove(Object value)
		{
			// The index is taken before removal because the item cannot be found afterwards. If
			// the value is absent, nothing is removed and no event fires.
			int index = IndexOf(value);
			if (index >= 0)
			{
				base.RemoveAt(index);
				ModelChangedArgs args = new ModelChangedArgs(index, index, ModelOperation.Remove);
				this.OnModelChanged(args);
			}
		}

		/// <summary>
		/// Removes all the elements from this model.
		/// </summary>
		public override void Clear()
		{
			// The count is captured before clearing. On an empty model the event range is 0 to -1.
			int stop = Count;
			base.Clear();
			ModelChangedArgs args = new ModelChangedArgs(0, stop - 1, ModelOperation.Remove);
			this.OnModelChanged(args);
		}

		/// <summary>
		/// Adds an item to the end of the model.
		/// </summary>
		/// <param name="value">The object to add to the underlying model.</param>
		/// <returns>The index of the item that was added.</returns>
		public override int Add(Object value)
		{
			int row = base.Add(value);
			ModelChangedArgs args = new ModelChangedArgs(row, row, ModelOperation.Add);
			this.OnModelChanged(args);
			return row;
		}
	}
}
