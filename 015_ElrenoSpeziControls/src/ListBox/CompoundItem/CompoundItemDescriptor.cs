#region Using directives

using System;
using System.Collections;
using System.Drawing;

#endregion

namespace Elreno.Spezi.Controls.ListBox.CompoundItem
{
	/// <summary>
	/// Descriptor for list items.
	/// </summary>
	public class CompoundItemDescriptor : ICompoundItemDescriptor
	{
		#region Constructors
		/// <summary>
		/// Constructor for CompoundItemDescriptor.  
		/// </summary>
		public CompoundItemDescriptor()
		{
			// The 10 is an initial capacity, not a limit; more subitems can be added.
			subItems = new ArrayList(10);
		}
		#endregion
		#region Instance methods
		

		#endregion
		#region Instance properties
	
		/// <summary>
		/// Gets or sets the size of the item as designed.
		/// </summary>
		public Size ItemDesignedSize
		{
			set { itemSize = value; }
			get { return itemSize; }
		}

		/// <summary>
		/// The subitem is returned as given, so a caller can add and configure it in one
		/// expression. Duplicates and nulls are accepted as they are.
		/// </summary>
		public ISubItemDescriptor AddSubItem(
			ISubItemDescriptor subitem)
		{
			subItems.Add(subitem);
			return subitem;
		}

		public int SubItemsCount
		{
			get {return subItems.Count;}
		}

		public ISubItemDescriptor this[int index]
			// Index Property
		{
			// An index outside the range throws, and so does an entry that is not an
			// ISubItemDescriptor.
			get { return (ISubItemDescriptor)subItems[index]; }
		}

		public void Clear()
		{
			subItems.Clear();
		}

		#endregion
		#region Instance variables

		private ArrayList subItems;
		private Size itemSize;

		#endregion
	}
}
