/*
 * Keeps the table's columns in insertion order, plus a second list holding only the visible
 * columns, sorted by DisplayIndex and laid out left to right in pixels. Adding, removing,
 * clearing, moving a column or changing its visibility rebuilds that second list and raises
 * ColumnLayoutChanged. A width change only recomputes the pixel offsets. The collection subscribes
 * to each column's width and visibility events when the column is added and unsubscribes when it
 * is removed or cleared. SuspendLayout and ResumeLayout calls nest: while the count is above zero
 * these rebuilds are skipped, and the final ResumeLayout does one rebuild and raises one event.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Summary description for ColumnInfoCollection.
	/// </summary>
	[System.ComponentModel.DesignTimeVisible(false)]	
	public class ColumnInfoCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Rebuilt by RecalcDisplay. A position in this list is a display position, not a
		/// DisplayIndex value: hidden columns keep their DisplayIndex but take no slot here.
		/// </summary>
		ArrayList m_DisplayItems = new ArrayList();

		public event EventHandler ColumnLayoutChanged;

		#region Layout Properties
		public int DisplayCount
		{
			get { return m_DisplayItems.Count; }
		}
		
		/// <summary>
		/// The right edge of the last displayed column, or 0 when no column is visible.
		/// </summary>
		public int Right
		{
			get
			{
				int iResult = 0;
				if (DisplayCount > 0)
				{
					iResult = GetDisplayColumn(DisplayCount-1).Right;
				}
				return iResult;
			}
		}
		
		#endregion
		
		#region Layout Suspend
		int m_LayoutSuspendCount;
		
		public void SuspendLayout()
		{
			m_LayoutSuspendCount++;
		}
		
		/// <summary>
		/// Extra calls made while the count is already zero are ignored. After Suspend, Suspend,
		/// Resume, Resume, only the second Resume rebuilds the layout and raises the event.
		/// </summary>
		public void ResumeLayout()
		{
			if (m_LayoutSuspendCount > 0)
			{
				m_LayoutSuspendCount--;
				if (m_LayoutSuspendCount == 0)
				{
					RecalcDisplay();
					OnColumnLayoutChanged();
				}
			}
		}
		#endregion
		
		/// <summary>
		/// Takes a display position and returns null when it is out of range.
		/// </summary>
		public ColumnInfo GetDisplayColumn(int Index)
		{
			if (Index >= 0 && Index < m_DisplayItems.Count)
			{
				return m_DisplayItems[Index] as ColumnInfo;
			}
			return null;
		}
		
		/// <summary>
		/// Returns -1 for a hidden column or one not in the collection.
		/// </summary>
		public int DisplayPosition(ColumnInfo Info)
		{
			return m_DisplayItems.IndexOf(Info);
		}
		
		/// <summary>
		/// From and To are DisplayIndex values, and the columns between them shift by one to close
		/// the gap. With indices 0 to 3, moving 1 to 3 turns 2 and 3 into 1 and 2, and the moved
		/// column becomes 3. Moving 3 to 1 turns 1 and 2 into 2 and 3, and the moved column becomes
		/// 1. If no column has From, the others are still shifted and no column takes To.
		/// </summary>
		public void MoveDisplayIndex(int From, int To)
		{
			if (From == To)
				return;
			
			ColumnInfo moveInfo = null;
			foreach (ColumnInfo info in this)
			{
				if (info.DisplayIndex == From)
				{
					moveInfo = info;
					break;
				}
			}
			if (From < To)
			{
				foreach (ColumnInfo info in this)
				{
					if (info.DisplayIndex > From && info.DisplayIndex <= To)
					{
						info.DisplayIndex = info.DisplayIndex - 1;
					}
				}
			}
			else
			{
				foreach (ColumnInfo info in this)
				{
					if (info.DisplayIndex < From && info.DisplayIndex >= To)
					{
						info.DisplayIndex = info.DisplayIndex + 1;
					}
				}
			}
			if (moveInfo != null)
			{
				moveInfo.DisplayIndex = To;
			}
			RecalcDisplay();
			OnColumnLayoutChanged();
		}
		
		/// <summary>
		/// Returns a display position, not a collection index. Both edges are inclusive, so an X on
		/// a shared boundary matches the left column first. Returns int.MinValue when X is past
		/// every column.
		/// </summary>
		public int ColumnAtPosition(int X)
		{
			for (int nCounter = 0; nCounter<DisplayCount; nCounter++)
			{
				ColumnInfo ci = GetDisplayColumn(nCounter);
				if (ci.Visible)
				{
					if( ci.Left <= X && ci.Right >= X )
						return nCounter;
				}
			}
			return int.MinValue;
		}
		
		#region Collection Members
		public ColumnInfo this[int index]
		{
			get { return (ColumnInfo)List[index]; }
			set { List[index] = value; }
		}
		
		public int Add(ColumnInfo obj)
		{
			// New columns go to the end of the display order; Count includes hidden columns.
			obj.DisplayIndex = Count;
			int index = List.Add(obj);
			OnColumnsAdded(index, 1);
			return index;
		}
		
		public int IndexOf(ColumnInfo obj)
		{
			return List.IndexOf(obj);
		}
		
		/// <summary>
		/// DisplayIndex is set to Count, so the new column goes to the end of the display order
		/// even though it sits at index in the collection.
		/// </summary>
		public void Insert(int index, ColumnInfo obj)
		{
			obj.DisplayIndex = Count;
			List.Insert(index, obj);
			OnColumnsAdded(index, 1);
		}
		
		/// <summary>
		/// Each column takes the Count at the moment it is inserted, so the DisplayIndex values are
		/// consecutive. For example, with Count 3, two inserted columns get 3 and 4. OnColumnsAdded
		/// then subscribes the whole range in one call.
		/// </summary>
		public void Insert(int index, ColumnInfo[] objs)
		{
			int insertIndex = index;
			for (int nCounter = 0; nCounter < objs.Length; nCounter++)
			{
				ColumnInfo info = objs[nCounter];
				info.DisplayIndex = Count;
				List.Insert(insertIndex++, info);
			}
			OnColumnsAdded(index, objs.Length);
		}
		
		/// <summary>
		/// The index is read before removal. Event unsubscription happens in OnRemove, which
		/// CollectionBase calls from List.Remove.
		/// </summary>
		public void Remove(ColumnInfo obj)
		{
			int index = IndexOf(obj);
			List.Remove(obj);
			OnColumnsRemoved(index, 1);
		}
		
		public bool Contains(ColumnInfo obj)
		{
			return List.Contains(obj);
		}
		#endregion
		
		#region Interna
		/// <summary>
		/// Called by CollectionBase before the item leaves the list, so a removed column no longer
		/// triggers layout work here.
		/// </summary>
		protected override void OnRemove( int index, object value )
		{
			((ColumnInfo)value).ColumnWidthChanged -= new ColumnInfoEventHandler(OnColumnWidthChanged);
			((ColumnInfo)value).ColumnVisibleChanged -= new ColumnInfoEventHandler(OnColumnVisibleChanged);
			
			base.OnRemove (index, value);
		}

		/// <summary>
		/// OnClear runs before the items are removed, so they can still be read through the indexer
		/// to unsubscribe.
		/// </summary>
		protected override void OnClear() 
		{
			for (int nCounter=0; nCounter<Count; nCounter++)
			{
				this[nCounter].ColumnWidthChanged -= new ColumnInfoEventHandler(OnColumnWidthChanged);
				this[nCounter].ColumnVisibleChanged -= new ColumnInfoEventHandler(OnColumnVisibleChanged);
			}
			
			base.OnClear ();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			// A count of -1 just signals everything, since OnColumnsRemoved ignores the range and
			// rebuilds the whole display list.
			OnColumnsRemoved(0, -1);
		}

		
		/// <summary>
		/// Subscribes the columns at start through start+count-1 even while layout is suspended;
		/// only the rebuild is deferred.
		/// </summary>
		public void OnColumnsAdded(int start, int count)
		{
			for (int nCounter= start; nCounter<start+count; nCounter++)
			{
				this[nCounter].ColumnWidthChanged += new ColumnInfoEventHandler(OnColumnWidthChanged);
				this[nCounter].ColumnVisibleChanged += new ColumnInfoEventHandler(OnColumnVisibleChanged);
			}
			if (m_LayoutSuspendCount > 0)
				return;
			
			RecalcDisplay();
			OnColumnLayoutChanged();
		}
		
		public void OnColumnsRemoved(int start, int count)
		{
			if (m_LayoutSuspendCount > 0)
				return;
			
			RecalcDisplay();
			OnColumnLayoutChanged();
		}
		
		/// <summary>
		/// A width change alters neither which columns show nor their order, so only the offsets
		/// are recomputed.
		/// </summary>
		protected void OnColumnWidthChanged(object sender, ColumnInfoEventArgs e)
		{
			if (m_LayoutSuspendCount > 0)
				return;
			
			RecalcLayout();
			OnColumnLayoutChanged();
		}
		
		protected void OnColumnVisibleChanged(object sender, ColumnInfoEventArgs e)
		{
			if (m_LayoutSuspendCount > 0)
				return;
			
			RecalcDisplay();
			OnColumnLayoutChanged();
		}
		
		protected void OnColumnLayoutChanged()
		{
			if (ColumnLayoutChanged != null)
				ColumnLayoutChanged(this, new EventArgs());
		}
		
		/// <summary>
		/// With visible widths 100, 80 and 120, the Left values become 0, 100 and 180.
		/// </summary>
		private void RecalcLayout()
		{
			// List contains only visible columns
			int iLeft = 0;
			foreach (ColumnInfo info in m_DisplayItems)
			{
				if (info.Visible)
				{
					info.Left = iLeft;
					iLeft += info.Width;
				}					
			}
		}
		
		/// <summary>
		/// Visible columns are collected in collection order and then sorted. ArrayList.Sort is not
		/// stable, so columns that share a DisplayIndex may end up in any order.
		/// </summary>
		private void RecalcDisplay()
		{
			m_DisplayItems.Clear();
			for (int nCounter = 0; nCounter<Count; nCounter++)
			{
				ColumnInfo info = this[nCounter];
				if (info.Visible)
				{
					m_DisplayItems.Add(this[nCounter]);
				}
			}
			m_DisplayItems.Sort(new ColumnDisplayIndexComparer());
			RecalcLayout();
		}
		#endregion
	}

	/// <summary>
	/// Orders columns by ascending DisplayIndex, for RecalcDisplay.
	/// </summary>
	class ColumnDisplayIndexComparer : IComparer
	{
		#region IComparer Members

		public int Compare(object x, object y)
		{
			int indexX = ((ColumnInfo)x).DisplayIndex;
			int indexY = ((ColumnInfo)y).DisplayIndex;

			if (indexX < indexY)
				return -1;
			if (indexX > indexY)
				return 1;
			return 0;
		}
		#endregion
	}
}
