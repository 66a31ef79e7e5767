/*
 * Draws each row as the scaling renderer does, then paints the entry's image over it at a scaled
 * offset from the row's top-left, sized by the same factor and faded by the list's transparency.
 * The model's items must be ITextImageEntry. The obsolete derived class adds only a constructor
 * taking a mini-scroll list.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Elreno.Spezi.Controls.ListBox.TextImage
{
    /// <summary>
    /// An implementor of IListItemRenderer that can render an ITextImageEntry containing
    /// an hitem.
    /// </summary>
    public class ItemRenderer : ScalingListItemRenderer
    {
        public ItemRenderer(GalrozaListBox list)
            : base(list)
        {
        }

        public override void RenderItem(object sender, RenderItemArgs args)
        {
            base.RenderItem(sender, args);

            GalrozaListBox list = (GalrozaListBox) sender;
            // The direct cast throws for an item of another type; only a null item reaches the
            // check below.
            ITextImageEntry entry = (ITextImageEntry) list.Model[args.Index];
            if (entry == null)
                throw new ApplicationException("Expected ITextImageEntry type!");

            Point offset = ComputeScaledOffset();
            offset.Offset(args.Bounds.Location.X, args.Bounds.Location.Y);

            // With scalingFactor 1.5, a 40 by 30 image with offset (10, 4) draws as 60 by 45 at
            // (15, 6) plus the row's location.
            Rectangle rect = new Rectangle(offset, entry.Img.Size);
            rect.Width = (int)Math.Round((double)(scalingFactor * rect.Width));
            rect.Height = (int)Math.Round((double)(scalingFactor * rect.Height));

            ImageAttributes iattrib = ControlsHelper.GetAttrForAlpha((float)list.Transparency);
            args.Graphics.DrawImage(entry.Img, rect, 0, 0, entry.Img.Width, entry.Img.Height, GraphicsUnit.Pixel, iattrib);
            iattrib.Dispose();
        }

        public Point ImageOffset
        {
            get { return imageOffset; }
            set { imageOffset = value; }
        }

        

        #region private

        private Point ComputeScaledOffset()
        {
            Point res = new Point(0, 0);
            res.Y = (int)Math.Round((double)(scalingFactor * imageOffset.Y));
            res.X = (int)Math.Round((double)(scalingFactor * imageOffset.X));

            return res;
        }

        private Point imageOffset;

        #endregion
    }

    // obsolete!
    [Obsolete("Use ItemRenderer instead")]
    public class MiniScrollItemRenderer : ItemRenderer
    {
        public MiniScrollItemRenderer(GalrozaMiniScrollListBox list)
            : base(list)
        {
        }
    }
}
