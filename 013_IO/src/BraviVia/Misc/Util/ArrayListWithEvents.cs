/*
 * Makes ArrayList observable: each overridden mutator first lets the base list change, then raises
 * ListChanged with a ListChangedType and the affected index, so listeners always see the updated
 * contents.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace BraviVia.Misc.Util
{
    /// <summary>
    /// ArrayList that raises ListChanged after each change made through it.
    /// </summary>
    public class ArrayListWithEvents : ArrayList
    {
        public event ListChangedEventHandler ListChanged;

        public override int Add(object value)
        {
            int index = base.Add(value);
            OnListChanged(ListChangedType.ItemAdded, index);
            return index;
        }

        public override void Insert(int index, object value)
        {
            base.Insert(index, value);
            OnListChanged(ListChangedType.ItemAdded, index);
        }

        public override void RemoveAt(int index)
        {
            base.RemoveAt(index);
            OnListChanged(ListChangedType.ItemDeleted, index);
        }

        public override void Remove(object obj)
        {
            // Remove goes through RemoveAt, so a removal raises exactly one ItemDeleted with the
            // position the item had. An object not in the list raises nothing.
            int index = IndexOf(obj);
            if (index >= 0)
                RemoveAt(index);
        }

        public override void Clear()
        {
            base.Clear();
            // Reset with index -1 tells listeners to reread the whole list instead of one
            // position.
            OnListChanged(ListChangedType.Reset, -1);
        }

        public override object this[int index]
        {
            get { return base[index]; }
            set
            {
                base[index] = value;
                OnListChanged(ListChangedType.ItemChanged, index);
            }
        }

        /// <summary>
        /// Subclasses can override this to react to every change; calling base keeps the event
        /// firing.
        /// </summary>
        protected virtual void OnListChanged(ListChangedType type, int index)
        {
            if (ListChanged != null)
                ListChanged(this, new ListChangedEventArgs(type, index));
        }
    }
}
