using System.Collections.Generic;
using System.Collections;

namespace LORRETOR.Controller.Browser
{
    /// <summary>
    /// Defines methods for objects representing items in the lists used in the browser.
    /// </summary>
    public interface IItem
    {
        /// <summary>
        /// Is called by item lists containing the item (for comparison).
        /// </summary>
        /// <param name="anItem">The other item.</param>
        /// <returns>True if items are equal, false otherwise.</returns>
        bool IsEqual(IItem anItem);

        /// <summary>
        /// Gets the display name that is used in the GUI.
        /// </summary>
        string DisplayName
        {
            get;
        }

        string FullPath
        {
            get;
        }

        IFolder Parent
        {
            get;
        }

        bool IsPlayable
        {
            get;
        }

        /// <summary>
        /// A numeric serial number for the item.
        /// </summary>
        int SerialNumber
        {
            get;
        }

        string AltImage
        {
            get;
        }
    }

    /// <summary>
    /// Indexed access and IndexOf extend ICollection, so a list can be walked by position and an
    /// item's position found, with IsEqual used for comparison.
    /// </summary>
    public interface IItemList: ICollection {

        IItem this[int index] { get; }
		int IndexOf(IItem anItem );

    }

    public interface IFilterItem
    {
        /// <summary>
        /// Returns true when the item passes the filter applied to a folder's subitems.
        /// </summary>
        bool Check(IItem item);
    }

    /// <summary>
    /// Represents a folder in the browser. Expandable and able to contain items and folders.
    /// </summary>
    public interface IFolder: IItem
    {
        /// <summary>
        /// Gets the subitems that the folder contains.
        /// </summary>
        IItemList Subitems
        {
            get;
        }
        /// <summary>
        /// The filter is settable, so the subitems shown can change after a folder is built.
        /// </summary>
        IFilterItem Filter
        {
            get;
            set;
        }

        /// <summary>
        /// Remembers which entry in this folder was visited last.
        /// </summary>
        IItem LastVisitedItem
        {
            get;
            set;
        }

        void Refresh();

        /// <summary>
        /// Reports whether the folder is still usable.
        /// </summary>
        bool IsValid();
    }
}
