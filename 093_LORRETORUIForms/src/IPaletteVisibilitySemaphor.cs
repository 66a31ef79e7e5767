namespace LORRETOR.UI.Forms
{
    /// <summary>
    /// A visibility sephamor can be used for setting the current visibility of the palettes
    /// </summary>
    public interface IPaletteVisibilitySemaphor
    {
        /// <summary>
        /// Implementors should return true to allow for the palette to close.
        /// </summary>
        bool CanHidePalettes();
    }
 }
