namespace LORRETOR.UI.Forms
{
    /// <summary>
    /// Generic interface used to set and selectively hide our palettes.
    /// </summary>
    public interface IActiveItem
    {
        /// <summary>
        /// Implementors should return true to allow for the palette to leave its active state.
        /// </summary>
        bool IsActive();
    }
}
