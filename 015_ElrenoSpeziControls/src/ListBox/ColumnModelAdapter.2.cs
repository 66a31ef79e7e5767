/*
 * Presents one column of a flat IListModel as a read-only list of its own: column c of n holds the
 * items at flat indexes c, c+n, c+2n and so on. The indexer, Count and IndexOf convert between row
 * and flat index on every call, so the view reads the wrapped model directly instead of keeping a
 * copy. Every read throws InvalidOperationException while no model is set.
 */
using System;
using System.Collections;

namespace Elreno.Spezi.Controls.ListBox
{
    public class ColumnModelAdapter : IListModel
    {
        public event ModelChangedHandler ModelChanged
        {
            add
            {
            }
            remove
            {
            }
        }

        private IListModel m_listModel;
        private int m_maxColumns;
        private int m_columnIndex;

        /// <summary>
        /// maxColumns is the stride and must be nonzero, because Count and IndexOf divide by it;
        /// rows map as described only for columnIndex in 0 to maxColumns-1.
        /// </summary>
        public ColumnModelAdapter(IListModel listModel, int maxColumns, int columnIndex)
        {
            m_listModel = listModel;
            m_maxColumns = maxColumns;
            m_columnIndex = columnIndex;
        }

        public object this[int index]
        {
            get
            {
                if (m_listModel == null)
                    throw new InvalidOperationException("Model not initialized");
                // Converts a row to a flat index: with 3 columns, row 2 of column 1 is 2*3+1 = 7.
                // A row past the end of the model yields null instead of throwing.
                int nextIndex = index * m_maxColumns + m_columnIndex;
                if (nextIndex >= m_listModel.Count)
                    return null;
                else
                    return m_listModel[nextIndex];
            }
            set
            {
            }
        }

        public int Count
        {
            get
            {
                if (m_listModel == null)
                    throw new InvalidOperationException("Model not initialized");

                // Counts the full rows, plus one when this column gets part of the last row: 10
                // items over 3 columns gives 3 each, and 10 % 3 = 1 adds one more to column 0
                // only, so the counts are 4, 3 and 3.
                int numItems = m_listModel.Count / m_maxColumns;

                if (m_columnIndex < m_listModel.Count % m_maxColumns)
                    ++numItems;

                return numItems;
            }
        }

        public int Add(object value)
        {
            return -1;
        }

        public void Clear()
        {

        }

        public bool Contains(object value)
        {
            return false;
        }

        public int IndexOf(object value)
        {
            if (m_listModel == null)
                throw new InvalidOperationException("Model not initialized");

            // A missing value gives -1, and -1 % n is -1 in C#, so it matches no column and -1 is
            // returned; an item that belongs to another column also returns -1.
            int externalIndex = m_listModel.IndexOf(value);
            int column = externalIndex % m_maxColumns;

            if (column != m_columnIndex)
                return -1;

            return externalIndex / m_maxColumns;
        }

        public void Insert(int index, object value)
        {

        }

        public void Remove(object value)
        {

        }

        public void RemoveAt(int index)
        {

        }

        #region ICollection Members

        /// <summary>
        /// The view reports itself as read-only and fixed-size; the mutating members above change
        /// nothing.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        public bool IsFixedSize
        {
            get
            {
                return true;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return false; //not synchronized
            }
        }

        public object SyncRoot
        {
            get
            {
                return null;
            }
        }

        public void CopyTo(Array array, int index)
        {
            if (m_listModel == null)
                throw new InvalidOperationException("Model not initialized");

            for (int i = 0; i < Count; ++i)
            {
                array.SetValue(this[i], i + index);
            }
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            if (m_listModel == null)
                throw new InvalidOperationException("Model not initialized");

            IEnumerator wholeCollection = m_listModel.GetEnumerator();
            ArrayList columnItems = new ArrayList();
            for (int i = 0; wholeCollection.MoveNext(); ++i)
            {
                if (m_columnIndex == i % m_maxColumns)
                {
                }
            }
            return columnItems.GetEnumerator();
        }

        #endregion
    }
}
