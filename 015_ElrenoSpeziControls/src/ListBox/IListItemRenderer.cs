using System.Drawing;

namespace Elreno.Spezi.Controls.ListBox
{
    /// <summary>
    /// Summary description for IListItemRenderer.
    /// </summary>
    public interface IListItemRenderer
    {
        /// <summary>
        /// Render the item onscreen.
        /// </summary> 
        void RenderItem(object sender, RenderItemArgs args);

        /// <summary>
        /// Return the size of the item to be rendered.
        /// The return size may be more or less the ItemBounds that the GalrozaListbox passes
        /// in the args.  This is intentional because the listbox should handle situations like this
        /// e.g. half an item maybe be visible.
        /// </summary> 
        Size GetItemSize(object sender, ItemSizeArgs args);
    }
}
