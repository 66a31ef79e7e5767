using System.Collections;

namespace XmlForms.Collections
{
    /// <summary>
    /// Table of fonts keyed by id.
    /// </summary>
    public class Fonts : Hashtable
    {
        static public Fonts g_fonts = null;

        public Fonts()
        {
            // Each new table replaces the static g_fonts, so the last one constructed is the one
            // reached globally.
            g_fonts = this;
        }
    }
}
