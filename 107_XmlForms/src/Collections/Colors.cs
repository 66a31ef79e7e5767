using System.Collections;

namespace XmlForms.Collections
{
    /// <summary>
    /// Table of colors keyed by id.
    /// </summary>
    public class Colors : Hashtable
    {
        static public Colors g_colors = null;

        public Colors()
        {
            // Each new table replaces the static g_colors, so the last one constructed is the one
            // reached globally.
            g_colors = this;
        }
    }
}
