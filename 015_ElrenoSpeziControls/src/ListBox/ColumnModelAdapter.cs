using System;
using System.Collections;

namespace Elreno.Spezi.Controls.ListBox
{
	/// <summary>
	/// This is an implementation of the IListModel interface that serves as an adapter for
	/// multiple column support. Given multiple columns, this class allows access to only
	/// a single column by properly indexing the underlying IListModel. When multiple columns
	/// are used, the column order starts at the first row from left to right, then from the
	/// second row, left to right, and so on.
	/// </summary>
	public class ColumnModelAdapter : IListModel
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

		#region members

		private IListModel model;

		/// <summary>
		/// Must be positive: every index and count below divides or multiplies by it, so zero
		/// throws DivideByZeroException.
		/// </summary>
		private int maxColumns;

		/// <summary>
		/// Expected range is 0 to maxColumns - 1; other values give a column that matches no
		/// underlying index.
		/// </summary>
		private int colIndex;

		#endregion

		#region construction

		/// <summary>
		/// This constructor must be supplied the IListModel to operate on,
		/// the column count of that IListModel, and the column index that this
		/// this adapter will provide access to.
		/// </summary>
		/// <param name="model">The underlying IListModel to index.</param>
		/// <param name="maxColumns">The number of columns in that model.</param>
		/// <param name="colIndex">The particular column to provide access to.</param>
		public ColumnModelAdapter(IListModel model, int maxColumns, int colIndex)
		{
			this.model = model;
			// Every change to the shared model reaches this handler, whether it came through this
			// adapter, a sibling column or the model itself.
			this.model.ModelChanged += new ModelChangedHandler(OnInnerModelChanged);
			this.maxColumns = maxColumns;
			this.colIndex = colIndex;
		}

		#endregion

		#region properties

		/// <summary>
		/// Obtains a value indicating whether this list is read-only.
		/// </summary>
		/// <value> <c>true</c> if the list is read-only. </value>
		public bool IsReadOnly
		{
			get { return model.IsReadOnly; }
		}

		/// <summary>
		/// Accesses the elements in this list. The index is properly translated to
		/// access the element at the column index specified in the constructor.
		/// </summary>
		/// <value> The element at the specified index. </value>
		public object this[int index]
		{
			// Row-major mapping. With 3 columns and colIndex 1, row 2 maps to 1 + 3 * 2 = 7.
			get { return model[colIndex + maxColumns * index]; }
			set { model[colIndex + maxColumns * index] = value; }
		}

		/// <summary>
		/// Removes the element at the specified row.
		/// </summary>
		/// <param name="index">The index of the element to remove.</param>
		public void RemoveAt(int index)
		{
			// Removing one underlying item shifts every later item back by one, so items in the
			// other columns move across columns too.
			model.RemoveAt(colIndex + maxColumns * index);
		}

		/// <summary>
		/// Inserts an item into the list at a particular row.
		/// </summary>
		/// <param name="index">The index at which the element should be inserted.</param>
		/// <param name="value">The object to insert.</param>
		public void Insert(int index, Object value)
		{
			// Inserting shifts every later underlying item forward by one, so items in the other
			// columns also change column.
			model.Insert(colIndex + maxColumns * index, value);
		}

		/// <summary>
		/// Removes the first (and only the first) occurrence of a specific object from the
		/// underlying model.
		/// </summary>
		/// <param name="value">The object to remove from the list.</param>
		public void Remove(Object value)
		{
			model.Remove(value);
		}

		/// <summary>
		/// Determines whether a value is in the underlying model.
		/// </summary>
		/// <param name="value">The value to locate in the underlying model.</param>
		/// <returns><c>true</c> if the value is found in the underlying model;<c>false</c> otherwise.</returns>
		public bool Contains(Object value)
		{
			return model.Contains(value);
		}

		/// <summary>
		/// Removes all of the elements from the underlying model.
		/// </summary>
		public void Clear()
		{
			model.Clear();
		}

		/// <summary>
		/// Searches for the specified object within the underlying model for the
		/// specified column and returns the index of the first occurrence.
		/// </summary>
		/// <param name="value">The object to locate in the underlying model.</param>
		/// <returns>The index of the value for the appropriate column,
		/// or -1 if the value is not found.</returns>
		public int IndexOf(Object value)
		{
			int index = model.IndexOf(value);
			if (index == -1)
			{
				return index;
			}
			// Only the first match in the whole model decides. With 3 columns, a match at 7 is row
			// 2 for column 1 and -1 for columns 0 and 2.
			if (index % maxColumns != this.colIndex)
			{
				return -1;	// This object is not in this column. While it is present
				// in the underlying model, the index is not in the range for
				// this column.
			}
			return index / maxColumns;
		}

		/// <summary>
		/// Adds an item to the end of the model.
		/// </summary>
		/// <param name="value">The object to add to the underlying model.</param>
		/// <returns>The position in the underlying model.</returns>
		public int Add(Object value)
		{
			// The value is appended to the underlying model, so it lands in column index %
			// maxColumns, which need not be this one. Index 7 with 3 columns returns row 2.
			return (model.Add(value) / maxColumns);
		}

		/// <summary>
		/// Returns <c>false</c> indicating that items may added or
		/// removed from the underlying model.
		/// </summary>
		public bool IsFixedSize
		{
			get { return false; }
		}

		/// <summary>
		/// Obtains a value indicating whether access to the Model is synchronized (thread-safe).
		/// </summary>
		/// <value> <c>true</c> if access to the Model is synchronized (thread-safe);
		/// otherwise, <c>false</c>. </value>
		public bool IsSynchronized
		{
			get { return model.IsSynchronized; }
		}

		/// <summary>
		/// Determines the number of items in this column. The count is
		/// determined by the underlying model size and the number of columns.
		/// </summary>
		public int Count
		{
			// 10 items across 3 columns: 10 / 3 = 3 full rows, and remainder 1 adds a row only for
			// column 0, giving 4, 3 and 3.
			get { return (model.Count / maxColumns) + ((model.Count % maxColumns) > colIndex ? 1 : 0); }
		}
		#endregion

		#region methods

		/// <summary>
		/// Copies the elements of the ICollection to an Array, starting at a particular Array
		/// index. For this implementation, this method throws a 'not implemented' exception.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			throw new NotImplementedException("Array copy not implemented");
		}

		/// <summary>
		/// Gets an object that can be used to synchronize access to the Model.
		/// </summary>
		/// <value> An object that can be used to synchronize access to the Model. </value>
		public object SyncRoot
		{
			get { return model.SyncRoot; }
		}

		/// <summary>
		/// For this implementation, this method throws a 'not implemented' exception.
		/// </summary>
		/// <returns>An <c>IEnumerator</c> that represents this list.</returns>
		public IEnumerator GetEnumerator()
		{
			throw new NotImplementedException("Enumerator not implemented");
		}

		/// <summary>
		/// This method is the event handler called whenever the underlying model changes.
		/// It notifies the original event issuer if the changes affect this column.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="args">The event arguments from the underlying model indicating the changes.</param>
		private void OnInnerModelChanged(object sender, ModelChangedArgs args)
		{
			// Underlying indices become rows. Start 7 with 3 columns gives row 2. Clear on an
			// empty model sends stop -1, which truncates to row 0.
			int minRow = (args.StartIndex) / maxColumns;
			int maxRow = (args.StopIndex) / maxColumns;
			int candidateSelectedCol = (args.StartIndex) % maxColumns;
			// Filter out operations that only touch the other columns (so that this component
			// isn't needlessly redrawn to no real gain).
			if (args.OperationType == ModelOperation.Update && candidateSelectedCol != colIndex)
			{
				return;
			}
			// Adds and removes are always forwarded because they shift items across every column.
			// Only updates to another column are dropped.
			ModelChangedArgs newArgs = new ModelChangedArgs(minRow, maxRow, args.OperationType);
			this.OnModelChanged(newArgs);
		}

		#endregion
	}
}
