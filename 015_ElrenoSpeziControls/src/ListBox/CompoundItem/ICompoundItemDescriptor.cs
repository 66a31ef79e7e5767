using System.Drawing;

namespace Elreno.Spezi.Controls.ListBox.CompoundItem
{
    /// <summary>
    /// Describes one composite list item as a designed size and an indexed list of sub-items.
    /// </summary>
    public interface ICompoundItemDescriptor
    {
        /// <summary>
        /// All the subitems
        /// </summary>
        Size ItemDesignedSize
        {
            get;
            set;
        }

        /// <summary>
        /// Add subitems
        /// </summary>
        /// <param name="subitem"></param>
        ISubItemDescriptor AddSubItem( ISubItemDescriptor subitem );

        /// <summary>
        /// Clear all subitems
        /// </summary>
        void Clear();

        /// <summary>
        /// The number of items added
        /// </summary>
        int SubItemsCount
        {
            get;
        }

        /// <summary>
        /// Indexed accessor - made public for intellisense
        /// </summary>
        ISubItemDescriptor this[int index]
        {
            get;
        }
    }
}
