/*
 * Pairs a key character, fixed in the constructor, with a rectangle that callers can assign and
 * read back at any time.
 */
using System.Drawing;

namespace Elreno.Spezi.Controls.Keyboard
{
    internal class Letter
    {
        public Letter(char keyChar)
        {
            this.keyChar = keyChar;
        }

        public Rectangle Rect
        {
            set { rect = value; }
            get { return rect; }
        }

        public char KeyChar
        {
            get { return keyChar; }
        }

        private Rectangle rect;
        private char keyChar;
    }
}
