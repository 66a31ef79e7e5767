using System;
using System.Collections;
using System.Windows.Forms;

namespace Elreno.Spezi.Controls.ListBox
{
    #region Events and args
    /// <summary>
    /// ThumbnailList forwards a column's own args to its subscribers.
    /// </summary>
    public delegate void SelectedIndexChangedHandler(object sender, EventArgs args);

    /// <summary>
    /// The kind of change to a model, passed along with ModelChanged.
    /// </summary>
    public enum ModelOperation { Update, Add, Remove };
    public delegate void ModelChangedHandler(object sender, ModelChangedArgs args);
    #endregion

    /// <summary>
    /// SingleSelection allows at most one selected item; MultipleSelection allows several.
    /// </summary>
    public enum SelectionMode { SingleSelection, MultipleSelection };
    /// <summary>
    /// HoldStill and KeepVisible choose how the selected item is shown.
    /// </summary>
    public enum SelectedItemDisplay { HoldStill, KeepVisible };

    /// <summary>
    /// List selection modes:
    /// 
    /// SingleSelection: ( default ) the selection can only be either -1 or anything valid
    /// in the collection of items displayed.
    /// 
    /// MultipleSelection: multiple items may be selected in the list, and the selected items can be
    /// retrieved from the list in SelectedItems which is an array of objects.
    /// 
    /// Appropriate use of the mouse/keyboard to obtain this functionality is as described in the WinForms ListBox.
    /// </summary> 
    public interface ISelectableList
    {
        /// <summary>
        /// should be raised anytime the selection/items in the list are modified
        /// </summary>
        event SelectedIndexChangedHandler SelectedIndexChanged;

        /// <summary>
        /// Get or set the Model - the object containing the data items to be displayed.
        /// </summary>
        IListModel Model
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the currently selected index,
        /// or -1 if there is no selection
        /// </summary>
        int SelectedIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Get the selected item - readonly property
        /// </summary>
        object SelectedItem
        {
            get;
        }
    }

    /// <summary>
    /// <para>List box that allows a custom renderer class to display items in the list.
    /// Scrolling is supported by means of a ScrollBar which is placed on
    /// the right of the list box. The ListBox control handles the up and down events
    /// of the vertical scroll bar.</para>
    /// <para>
    /// To use the control, an IListModel object is set into the "Model" property. IListModel
    /// mandates that the returned object is IList. The custom renderer class is derived
    /// from IListItemRenderer and is set in the ListItemRenderer property.
    /// </para>
    /// <para> 
    /// This ListBox control supports:
    /// 1. Two selection modes - single and multiple
    /// 2. Complex user items -- eg images, thumbnails with captions
    /// 3. An interface to play media as determined by the underlying data.
    /// </para> 
    /// <para>
    /// 5. Handling SelectedIndexChanged events.
    /// </para>
    /// 
    /// <para>
    /// The control also takes the current scaling factor into account - when the renderer
    /// class returns the item height in its GetItemSize() method and the client area
    /// of this control is resized to accommodate an integral number of item heights, it is
    /// done so with the scaling factor taken in account..
    /// </para>
    /// </summary>
    public interface IGalrozaListBox : I8StateControl, I4StateControl, ITextConfig, ISelectableList, IGalrozaControl, MiniScroll.IMiniScrollable
    {
        #region Properties
        /// <summary>
        /// The number of rows visible at once; ThumbnailList sets it when integral height is on.
        /// </summary>
        int MaxItems
        {
            get;
            set;
        }

        object[] SelectedItems
        {
            get;
        }

        SelectedItemDisplay SelectedItemDisplay
        {
            get;
            set;
        }

        SelectionMode SelectionMode
        {
            get;
            set;
        }

        /// <summary>
        /// The first visible row, used to scroll the list.
        /// </summary>
        int TopIndex
        {
            get;
            set;
        }

        IListItemRenderer ListItemRenderer
        {
            get;
            set;
        }
        #endregion

        #region Methods
        void ClearSelected();
        #endregion


    }
}
