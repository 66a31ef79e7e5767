/*
 * Defines a selection of integer indices and a base implementation that keeps them in an ArrayList
 * sorted ascending without duplicates, which is what lets BinarySearch serve both lookup and
 * insertion. Every addition goes through Insert, which drops out-of-range and duplicate indices
 * and enforces single selection. Each public mutator raises Changed at most once per call, and the
 * Set overloads raise it even when nothing changed. Ranges turns the sorted list back into runs of
 * consecutive indices.
 */
using System;
using System.Collections;

namespace BraviVia.Misc.Util
{
    /// <summary>
    /// A set of selected indices between 0 and Maximum - 1.
    /// </summary>
    public interface ISelection
    {
        /// <summary>
        /// Raised after every change of the selected indices.
        /// </summary>
        event EventHandler Changed;

        /// <summary>
        /// Without multiple selection, adding an index replaces the one selected before.
        /// </summary>
        bool AllowMultipleSelection { get; set; }

        /// <summary>
        /// Number of selectable indices; indices at or above it are dropped.
        /// </summary>
        int Maximum { get; set; }

        /// <summary>
        /// The selected indices in ascending order.
        /// </summary>
        int[] Selected { get; }

        /// <summary>
        /// The selected indices as IRange runs of consecutive indices.
        /// </summary>
        ICollection Ranges { get; }

        bool Contains(int index);
        void Add(int index);
        void Add(int[] indices);
        void Add(IRange range);
        void Remove(int index);
        void Set(int index);
        void Set(int[] indices);
        void Clear();
    }

    /// <summary>
    /// ISelection kept in a sorted list of indices.
    /// </summary>
    public class SelectionBase : ISelection
    {
        /// <summary>
        /// Boxed ints, ascending and unique. Contains, Remove, Insert, Maximum and Ranges all rely
        /// on this order.
        /// </summary>
        private ArrayList m_Indices = new ArrayList();
        private bool m_AllowMultipleSelection = true;
        private int m_Maximum = int.MaxValue;

        public event EventHandler Changed;

        public bool AllowMultipleSelection
        {
            get { return m_AllowMultipleSelection; }
            set
            {
                m_AllowMultipleSelection = value;
                // Because the list is sorted, switching to single selection keeps the lowest
                // index.
                if (!value && m_Indices.Count > 1)
                {
                    m_Indices.RemoveRange(1, m_Indices.Count - 1);
                    OnChanged();
                }
            }
        }

        public int Maximum
        {
            get { return m_Maximum; }
            set
            {
                m_Maximum = value;
                int n = m_Indices.Count;
                // The list is sorted, so trimming from the end until the last index is below
                // Maximum removes exactly the out-of-range ones. Example: {2,5,9} with Maximum 6
                // becomes {2,5}, and Changed is raised.
                while (m_Indices.Count > 0 && (int)m_Indices[m_Indices.Count - 1] >= m_Maximum)
                    m_Indices.RemoveAt(m_Indices.Count - 1);
                if (n != m_Indices.Count)
                    OnChanged();
            }
        }

        public int[] Selected
        {
            get { return (int[])m_Indices.ToArray(typeof(int)); }
        }

        public ICollection Ranges
        {
            get
            {
                // Walks the sorted list and extends a run while the next index is one more than
                // the run's end. Example: {1,2,3,7,8} gives 1..3 and 7..8. An empty selection
                // gives an empty collection.
                ArrayList ranges = new ArrayList();
                int i = 0;
                while (i < m_Indices.Count)
                {
                    int start = (int)m_Indices[i];
                    int end = start;
                    while (i + 1 < m_Indices.Count && (int)m_Indices[i + 1] == end + 1)
                        end = (int)m_Indices[++i];
                    ranges.Add(new Range(start, end));
                    i++;
                }
                return ranges;
            }
        }

        public bool Contains(int index)
        {
            return m_Indices.BinarySearch(index) >= 0;
        }

        public void Add(int index)
        {
            if (Insert(index))
                OnChanged();
        }

        public void Add(int[] indices)
        {
            bool changed = false;
            // Changed is raised once for the whole array, and only if some index was actually
            // inserted.
            foreach (int index in indices)
                changed |= Insert(index);
            if (changed)
                OnChanged();
        }

        public void Add(IRange range)
        {
            bool changed = false;
            // End is inclusive, and indices outside 0..Maximum-1 are skipped. Without multiple
            // selection each Insert replaces the previous one, so only the last valid index of the
            // range stays.
            for (int index = range.Start; index <= range.End; index++)
                changed |= Insert(index);
            if (changed)
                OnChanged();
        }

        public void Remove(int index)
        {
            int pos = m_Indices.BinarySearch(index);
            if (pos >= 0)
            {
                m_Indices.RemoveAt(pos);
                OnChanged();
            }
        }

        public void Set(int index)
        {
            m_Indices.Clear();
            Insert(index);
            // Changed is raised even if the index is rejected, in which case the selection ends up
            // empty, or if it was already the only one selected.
            OnChanged();
        }

        public void Set(int[] indices)
        {
            m_Indices.Clear();
            // A null array simply clears the selection.
            if (indices != null)
                foreach (int index in indices)
                    Insert(index);
            OnChanged();
        }

        public void Clear()
        {
            if (m_Indices.Count > 0)
            {
                m_Indices.Clear();
                OnChanged();
            }
        }

        protected virtual void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// False when the index was already there or lies outside 0..Maximum-1.
        /// </summary>
        private bool Insert(int index)
        {
            if (index < 0 || index >= m_Maximum)
                return false;
            // When the value is missing, BinarySearch returns the bitwise complement of its
            // insertion point, so ~pos is where index keeps the list in order.
            int pos = m_Indices.BinarySearch(index);
            if (pos >= 0)
                return false;
            if (!m_AllowMultipleSelection)
            {
                m_Indices.Clear();
                // After clearing, pos -1 makes ~pos equal 0, the start of the now empty list.
                pos = -1;
            }
            m_Indices.Insert(~pos, index);
            return true;
        }
    }
}

namespace BraviVia.Misc.Util
{
    /// <summary>
    /// An object that keeps a selection.
    /// </summary>
    public interface ISelectionStore
    {
        ISelection Selection { get; set; }
    }
}
