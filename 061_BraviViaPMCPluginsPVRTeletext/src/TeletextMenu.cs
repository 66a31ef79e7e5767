/*
 * A menu node that keeps its entries in one ArrayList and passes every ICollection member on to
 * that list. Entries can be any object; TeletextTOP.Update puts TeletextMenuItem objects in it.
 */
using System;
using System.Collections;
using BraviVia.PMC.Base.Teletext;

namespace BraviVia.PMC.Plugins.PVR.Teletext
{
	public class TeletextMenu :  System.Collections.ICollection
	{
		private System.Collections.ArrayList _items;

		/// <summary>
		/// The list is created on first access, so Count, CopyTo and GetEnumerator work even before
		/// anything has been added.
		/// </summary>
		public System.Collections.ArrayList Items
		{
			get
			{
				if ( _items == null )
				{
					_items = new ArrayList();
				}

				return _items;
			}
		}


		#region implement ICollection
		public bool IsSynchronized
		{
			get
			{
				return Items.IsSynchronized;
			}
		}

		public int Count
		{
			get
			{
				return Items.Count;
			}
		}

		public void CopyTo(System.Array array, int index)
		{
			Items.CopyTo( array, index );
		}

		public object SyncRoot
		{
			get
			{
				return Items.SyncRoot;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return Items.GetEnumerator();
		}
		#endregion
	}
}
