using System;

namespace Elreno.Spezi.Controls.ListBox
{
	/// <summary>
	/// This is a strongly typed event data argument class for item size
	/// requests. This class wraps the event data required to calculate
	/// item size.
	/// </summary>
	public class ItemSizeArgs
	{
		/// <summary>
		/// This constructor stores the row index of the item that requires
		/// a size to be returned.
		/// </summary>
		/// <param name="index">The row index of the item.</param>
		public ItemSizeArgs(int index)
		{
			// Immutable after construction. The index is the row of the item being measured.
			this.index = index;
		}

		/// <summary>
		/// This property provides access to the item index.
		/// </summary>
		public int Index
		{
			get { return index; }
		}

		private int index;
	}
}
