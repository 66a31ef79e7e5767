/*
 * Serializable holder for a palette's size: a new state starts at PaletteSize.Normal, and
 * CurrentSize reads and writes that single field.
 */
using System;

namespace LORRETOR.UI.Palettes
{
    [Serializable()]
    public class PaletteState
    {
        PaletteSize currentSize;

        #region Construction
        public PaletteState()
        {
            currentSize = PaletteSize.Normal;
        }
        #endregion
        #region Properties
        public PaletteSize CurrentSize
        {
            get { return currentSize; }
            set { currentSize = value; }
        }
        #endregion
    }
}
