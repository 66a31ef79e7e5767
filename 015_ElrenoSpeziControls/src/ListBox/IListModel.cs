using System.Collections;

namespace Elreno.Spezi.Controls.ListBox
{
    /// <summary>
    /// The list model maintains a collection of elements that are to be displayed by
    /// a list box.
    /// </summary>
    public interface IListModel: IList
    {
        /// <summary>
        /// Occurs when either an item is added, removed, or modified in the model.
        /// </summary>
        event ModelChangedHandler ModelChanged;
    }
}
