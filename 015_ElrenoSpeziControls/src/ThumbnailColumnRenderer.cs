using System;
using System.Collections;
using System.Drawing;

namespace Elreno.Spezi.Controls
{
    /// <summary>
    /// Draws each list item in an 80-pixel-high row that is as wide as the list. A row's top is
    /// (Index - TopIndex) * 80. Strings are drawn in blue at the row's left edge. Images are
    /// centred in the row, and the selected image gets a red frame. Any other content draws
    /// nothing.
    /// </summary>
    public class ThumbnailColumnRenderer : ListBox.IListItemRenderer
    {
        int noOfColumns;

        public ThumbnailColumnRenderer(int noOfColumns)
        {
            this.noOfColumns = noOfColumns;
        }

        public void RenderItem(object sender, ListBox.RenderItemArgs args)
        {
            GalrozaListBox listBox = (GalrozaListBox)sender;
            // Example: with TopIndex 5, item 7 is row 2, so its top is 160.
            int indexOfAccess = args.Index - listBox.TopIndex;
            object content = (listBox.Model as IList)[args.Index];
            // The size arguments are ignored; every item uses the list width and a height of 80.
            Size size = GetItemSize(listBox, new ListBox.ItemSizeArgs(0));

            int top = size.Height * indexOfAccess;

            if (content is string)
            {
                Point point = new Point(0, top);
                point.Offset(args.StateContext.Offset.X, args.StateContext.Offset.Y);

                args.Graphics.DrawString(content.ToString(), listBox.Font, Brushes.Blue, point);
            }
            if (content is Image)
            {
                Image img = (Image)content;
                Point point = new Point(0, top);
                // Centring example: in a 300x80 row, a 100x60 image is offset by (100, 10).
                point.Offset((size.Width - img.Width) / 2, (size.Height - img.Height) / 2);
                point.Offset(args.StateContext.Offset.X, args.StateContext.Offset.Y);

                args.Graphics.DrawImageUnscaled((Image)content, point);

                if (args.Index == listBox.SelectedIndex)
                {
                    Pen pen = new Pen(Color.Red, 3);
                    Rectangle rec = new Rectangle(point, img.Size);
                    // The 3-pixel red frame sits 4 pixels outside the image on each side.
                    rec.Inflate(4,4);
                    args.Graphics.DrawRectangle(pen, rec);
                    pen.Dispose();
                }
            }
        }

        public Size GetItemSize(object sender, ListBox.ItemSizeArgs args)
        {
            GalrozaListBox listBox = (GalrozaListBox)sender;

            return new Size(listBox.Width, 80);
        }
    }
}
