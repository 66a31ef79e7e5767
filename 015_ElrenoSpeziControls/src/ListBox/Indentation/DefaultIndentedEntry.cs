/*
 * Wraps any object with a nesting level, both fixed at construction and read-only; its display
 * text is the wrapped object's.
 */
using Elreno.Spezi.Controls.ListBox;

namespace Elreno.Spezi.Controls.ListBox.Indentation
{
    public class DefaultIndentedEntry : IIndentedEntry
    {
        #region SampleEntry Members

        public object Entry
        {
            get { return entry; }
        }

        #endregion

        public DefaultIndentedEntry(int aLevel, object anEntry)
        {
            level = aLevel;
            entry = anEntry;
        }

        public override string ToString()
        {
            // A null entry makes this throw, since ToString is called on it directly.
            return entry.ToString();
        }


        public int Level
        {
            get { return level; }
        }

        private object entry;
        private int level;
    }
}
