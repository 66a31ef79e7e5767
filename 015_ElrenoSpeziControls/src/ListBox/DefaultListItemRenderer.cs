using System;
using System.Drawing;

using System.Drawing.Imaging;

namespace Elreno.Spezi.Controls.ListBox
{
    /// <summary>
    /// Class responsible for rendering an item in ListBox and for providing
    /// an offset for each item (for simple lists, each offset is same, but that
    /// won't work for some other implementers of ListBox).
    /// </summary>
    public class DefaultListItemRenderer : IListItemRenderer
    {
        #region IListItemRenderer Members

        /// <summary>
        /// Displays an item in the whole region provided with it's text, font, etc..
        /// </summary>
        public virtual void RenderItem(object sender, RenderItemArgs args)
        {
            GalrozaListBox list = (GalrozaListBox) sender;
            Image img = args.StateContext.Image;
            // Only a value other than exactly 1 goes through the alpha attributes; the plain draw
            // is used otherwise.
            if (list.Transparency != 1)
            {
                ImageAttributes iattrib = ControlsHelper.GetAttrForAlpha((float)list.Transparency);
                args.Graphics.DrawImage(img, args.Bounds, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, iattrib);
                iattrib.Dispose();
            }
            else
                args.Graphics.DrawImage(img, args.Bounds, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);

            // The per-state offset is added temporarily and reset after painting, because the text
            // manager is owned by the list and shared by all items.
            object item = list.Model[args.Index];
            Point oldTextOffset = list.TextManager.Offset;
            if (args.StateContext.State != ControlState.Normal)
                list.TextManager.Offset = new Point(oldTextOffset.X + args.StateContext.Offset.X, oldTextOffset.Y + args.StateContext.Offset.Y);

            // Floor gives an alpha from 0 to 255 for transparency in 0..1; for example, 0.5 gives
            // 127.
            int opacity = (int) Math.Floor(list.ForegroundTransparency * 255);
            SolidBrush brush = new SolidBrush(
                Color.FromArgb(
                    opacity,                    
                    args.StateContext.TextColor));

    
            list.TextManager.DoPaint(args.Graphics, brush, item.ToString(), list.Font, args.Bounds, false);
            brush.Dispose();
            list.TextManager.Offset = oldTextOffset;
        }

        /// <summary>
        /// The item's size is equal to listbox width and the size of the corresponding image.
        /// </summary>
        public virtual Size GetItemSize(object sender, ItemSizeArgs args)
        {
            GalrozaListBox list = (GalrozaListBox)sender;
            // Every item has the height of the normal background image, whatever its state.
            return new Size(list.Width, list.ImageNormal.Height);
        }


        #endregion
    }
}
