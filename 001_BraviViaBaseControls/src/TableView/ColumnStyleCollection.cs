/*
 * A typed wrapper over CollectionBase for ColumnStyle entries. Each member casts and forwards to
 * the inner list, adding no ordering, duplicate checks or change events of its own.
 */
using System;
using System.Collections;

namespace BraviVia.BaseControls.TableView
{
	[System.ComponentModel.DesignTimeVisible(false)]	
	public class ColumnStyleCollection : System.Collections.CollectionBase
	{
		public ColumnStyle this[int index]
		{
            get { return (ColumnStyle)List[index]; }
            set { List[index] = value; }
        }
        
        /// <summary>
        /// Returns the index where the style was stored.
        /// </summary>
        public int Add(ColumnStyle obj)
        {
            return List.Add(obj);
        }

        public int IndexOf(ColumnStyle obj)
        {
            return List.IndexOf(obj);
        }

        public void Insert(int index, ColumnStyle obj)
        {
            List.Insert(index, obj);
        }

        public void Remove(ColumnStyle obj)
        {
            List.Remove(obj);
        }
        
        public bool Contains(ColumnStyle obj)
        {
            return List.Contains(obj);
        }
	}
}
