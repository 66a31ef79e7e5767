using System.Collections;

namespace XmlForms.Collections
{
    /// <summary>
    /// Table of bitmaps keyed by id.
    /// </summary>
    public class Bitmaps : Hashtable
    {
        static public Bitmaps g_bitmaps = null;

        public Bitmaps()
        {
            // Each new table replaces the static g_bitmaps, so the last one constructed is the one
            // reached globally.
            g_bitmaps = this;
        }
    }
}
