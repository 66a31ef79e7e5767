/*
 * Holds an image and a name given at construction; the name serves as the entry's display text and
 * may be null.
 */
using System.Drawing;

namespace Elreno.Spezi.Controls.ListBox.TextImage
{
    public class DefaultEntry : ITextImageEntry
    {
        public DefaultEntry(Image img, string name)
        {
            this.name = name;
            this.img = img;
        }

        public override string ToString()
        {
            return name;
        }

        public Image Img
        {
            get { return img; }
        }


        private string name;
        private Image img;
    }
}
