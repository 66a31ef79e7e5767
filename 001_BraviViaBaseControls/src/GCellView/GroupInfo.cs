/*
 * Describes the groups that a grouped cell view lays out, and keeps them in a typed, sortable
 * list. A GroupInfo holds a group's identifier, display name and item list, plus the layout values
 * the view assigns: bounds, header and data heights, cell counts and the collapsed flag. Header
 * and data rectangles are derived from these values. MappedGroupInfo instead shows selected
 * indexes of a shared list: indexes are staged with AddMapIndex and take effect only when
 * UpdateMapping runs. GroupInfoList accepts only GroupInfo instances and sorts them by comparing
 * their identifiers.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;

namespace BraviVia.BaseControls.GCellView
{
	public class GroupInfo : IComparable
	{
		private object m_GroupIdentifier;
		private string m_DisplayName;
		private bool m_bCanCollapse = false;
		private bool m_bCollapsed = false;
		private bool m_HeaderVisible = false;

		private Rectangle m_Bounds;
		private int m_HeaderHeight;
		private int m_DataHeight;

		/// <summary>
		/// Items of this group; the base CellCount counts them, but MappedGroupInfo counts its
		/// mapping array instead.
		/// </summary>
		private IList m_List = null;

		private int m_XCount;
		private int m_YCount;

		public GroupInfo(IList AList, object GroupIdentifier, string DisplayName, bool CanCollapse)
		{
			m_List = AList;
			m_GroupIdentifier = GroupIdentifier;
			m_DisplayName = DisplayName;
			m_bCanCollapse = CanCollapse;
		}

		public object GroupIdentifier
		{
			get { return m_GroupIdentifier; }
		}

		public string DisplayName
		{
			get { return m_DisplayName; }
		}

		public IList List
		{
			get { return m_List; }
			set { m_List = value; }
		}

		//get the display position according to the given index
		//for derived class, should re-implement this function
		public virtual int IndexToPosition(int Index)
		{
			return Index;
		}

		//get the index according to the given display position
		//for derived class, should re-implement this function
		public virtual int PositionToIndex(int Position)
		{
			return Position;
		}

		public int CellsX
		{
			get { return m_XCount; }
			set { m_XCount = value; }
		}

		public int CellsY
		{
			get { return m_YCount; }
			set { m_YCount = value; }
		}

		public virtual int CellCount
		{
		    get { return m_List != null ? m_List.Count : 0; }
		}
	    
		public bool Collapsed
		{
			get { return m_bCollapsed; }
			set { m_bCollapsed = value; }
		}

		//whether header is visible, for derived class, should re-implement this function
		public virtual bool HeaderVisible
		{
			get { return m_HeaderVisible; }
			set { m_HeaderVisible = value; }
		}

		public Rectangle Bounds
		{
			get { return m_Bounds; }
			set { m_Bounds = value; }
		}

		/// <summary>
		/// Reports 0 while the header is hidden, so a hidden header adds no height; the stored
		/// value comes back once HeaderVisible is true again.
		/// </summary>
		public int HeaderHeight
		{
			get { return HeaderVisible ? m_HeaderHeight : 0; }
			set { m_HeaderHeight = value; }
		}

		public int DataHeight
		{
			get { return m_DataHeight; }
			set { m_DataHeight = value; }
		}

		public Rectangle HeaderRectangle
		{
			get 
			{
				return HeaderVisible ? new Rectangle(m_Bounds.X, m_Bounds.Y, m_Bounds.Width, m_HeaderHeight) : Rectangle.Empty;
			}
		}

		/// <summary>
		/// Collapsed wins over everything and gives an empty rectangle; with a header, the data
		/// area starts below it, e.g. Bounds (0,0,200,100) with header 20 and data 80 gives
		/// (0,20,200,80); without a header it is the whole Bounds.
		/// </summary>
		public Rectangle DataRectangle
		{
			get 
			{
				return Collapsed
							? Rectangle.Empty
							: HeaderVisible
								? new Rectangle(m_Bounds.X, m_Bounds.Y + m_HeaderHeight, m_Bounds.Width, m_DataHeight)
								: m_Bounds;
			}
		}

		/// <summary>
		/// In the base class, indexes and positions are identical, so valid indexes are 0 to
		/// CellCount-1.
		/// </summary>
		public virtual bool ContainsIndex(int Index)
		{
			return Index >= 0 && Index < CellCount;
		}

		#region IComparable Members

		/// <summary>
		/// Orders groups by identifier for GroupInfoList.Sort; anything that is not a GroupInfo
		/// throws, and a group whose identifier is not IComparable compares equal to every other
		/// group.
		/// </summary>
		public int CompareTo(object obj)
		{
			GroupInfo other = obj as GroupInfo;

			if (other == null) {
				throw new ArgumentException(); }

			IComparable IdentifierCompare = m_GroupIdentifier as IComparable;
			return IdentifierCompare != null ? IdentifierCompare.CompareTo(other.GroupIdentifier) : 0;
		}

		#endregion
	}

	/// <summary>
	/// A group over a subset of list indexes: position i in the group shows list index
	/// m_Position2Index[i], and its header is always visible.
	/// </summary>
	public class MappedGroupInfo : GroupInfo
	{
		/// <summary>
		/// Built only by UpdateMapping; until then CellCount is 0 and the lookup methods have no
		/// array to read.
		/// </summary>
		private int[] m_Position2Index;
		/// <summary>
		/// Staging area for AddMapIndex; its contents are not used until UpdateMapping copies them.
		/// </summary>
		private ArrayList m_TempMap = new ArrayList();

		public MappedGroupInfo(IList AList, object GroupIdentifier, string DisplayName, bool CanCollapse)
			: base(AList, GroupIdentifier, DisplayName, CanCollapse)
		{
		}

		//whether header is visible, for derived class, should re-implement this function
		public override bool HeaderVisible
		{
			get { return true; }
		}

		public override int CellCount
		{
			get { return m_Position2Index != null ? m_Position2Index.Length : 0; }
		}

		public override bool ContainsIndex(int Index)
		{
			return IndexToPosition(Index) != -1;
		}

		public void AddMapIndex(int Index)
		{
			m_TempMap.Add(Index);
		}

		/// <summary>
		/// Freezes the staged indexes, in the order they were added, as the position order, and
		/// empties the staging list so the next round starts fresh.
		/// </summary>
		public void UpdateMapping()
		{
			m_Position2Index = (int[])m_TempMap.ToArray(typeof(int));
			m_TempMap.Clear();
		}

		//get the display position according to the given index
		//for derived class, should re-implement this function
		public override int IndexToPosition(int Index)
		{
			// A linear scan that returns the first position holding Index, so when an index was
			// added twice, the earlier position wins; -1 means the group does not show it.
			for(int i=0; i<m_Position2Index.Length; i++){
				if (m_Position2Index[i] == Index){
					return i; }			
			}
			return -1;
		}

		//get the index according to the given display position
		//for derived class, should re-implement this function
		public override int PositionToIndex(int Position)
		{
			// Position must lie in 0 to CellCount-1 of the last UpdateMapping.
			return m_Position2Index[Position];
		}
	}

	/// <summary>
	/// Collection of groups; the OnInsert, OnSet and OnValidate hooks reject any value that is not
	/// a GroupInfo or a derived type such as MappedGroupInfo.
	/// </summary>
	public class GroupInfoList : CollectionBase
	{
		public GroupInfo this[int index]
		{
			get { return (GroupInfo) List[index]; }
			set { List[index] = value; }
		}

		public int Add(GroupInfo value)
		{
			return List.Add(value);
		}

		public void AddRange(ICollection Collection)
		{
			foreach(GroupInfo Group in Collection){
				List.Add(Group);
			}
		}

		public int IndexOf(GroupInfo value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Finds the first group whose identifier compares equal; an identifier that is not
		/// IComparable is never found and gives -1.
		/// </summary>
		public int IndexOfGroupIdentifier(object Identifier)
		{
			if (Identifier is IComparable){
				for (int i=0; i<List.Count; i++){
					if (((IComparable)Identifier).CompareTo(this[i].GroupIdentifier) == 0){
						return i; }
				}
			}
			return -1;
		}

		public void Insert(int index, GroupInfo value)
		{
			List.Insert(index, value);
		}

		public void Remove(GroupInfo value)
		{
			List.Remove(value);
		}

		public bool Contains(GroupInfo value)
		{
			return List.Contains(value);
		}

		protected override void OnInsert(int index, Object value)
		{
			if (!typeof(GroupInfo).IsAssignableFrom(value.GetType()))
				throw new ArgumentException("value must be of type GroupInfo.", "value");
		}

		protected override void OnRemove(int index, Object value)
		{
			if (!typeof(GroupInfo).IsAssignableFrom(value.GetType()))
				throw new ArgumentException("value must be of type GroupInfo.", "value");
		}

		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			if (!typeof(GroupInfo).IsAssignableFrom(newValue.GetType()))
				throw new ArgumentException("newValue must be of type GroupInfo.", "newValue");
		}

		protected override void OnValidate(Object value)
		{
			if (!typeof(GroupInfo).IsAssignableFrom(value.GetType()) )
				throw new ArgumentException("value must be of type GroupInfo.");
		}

		/// <summary>
		/// Sorts the inner ArrayList with GroupInfo.CompareTo, so groups end up in identifier
		/// order.
		/// </summary>
		public void Sort()
		{
			InnerList.Sort();
		}
	}
}
