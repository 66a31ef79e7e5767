/*
 * Shifts each list row right by its entry's level times a settable pixel step, and narrows the
 * reported item width by the same amount, on top of the scaling renderer's drawing and sizing.
 * Both paths read the level from the list's model, which must hold IIndentedEntry items or an
 * exception is thrown.
 */
using System;

namespace Elreno.Spezi.Controls.ListBox.Indentation
{
    public class IndentedItemRenderer : ScalingListItemRenderer
    {
        private int indentationOffset = 0;
        public IndentedItemRenderer(GalrozaListBox list) : base(list)
        {
        }

        #region IListItemRenderer Members

        public int IndentationOffset
        {
            get { return indentationOffset; }
            set { indentationOffset = value; }
        }
        public override void RenderItem(object sender, RenderItemArgs args)
        {
            GalrozaListBox list = (GalrozaListBox)sender;

            // get the indentation level
            int level = GetIndentationLevel(list, args.Index);
            if (level != -1)
            {
                // offset accordingly
                int xOffset = level * indentationOffset;
                // The X is replaced, not added to, so any horizontal position already in the
                // bounds is dropped; with a step of 10 and level 2 the row starts at x = 20.
                args.Bounds = new System.Drawing.Rectangle(new System.Drawing.Point(xOffset, args.Bounds.Y), args.Bounds.Size);
            }
            // else... ignore this, don't indent

            base.RenderItem(sender, args);
        }

        public override System.Drawing.Size GetItemSize(object sender, ItemSizeArgs args)
        {
            System.Drawing.Size res = base.GetItemSize(sender, args);
            GalrozaListBox list = (GalrozaListBox)sender;

            // Here the index is shifted by TopIndex, while RenderItem uses args.Index as given.
            int level = GetIndentationLevel(list, args.Index + list.TopIndex);
            if (level != -1)
            {
                // shrink accordingly
                res.Width -= level * indentationOffset;
            }

            return res;
        }

        #endregion

        #region private

        // returns the indentation level, or -1 if this item should'nt indent
        private int GetIndentationLevel(GalrozaListBox list, int index)
        {
            if (list.Model.Count <= index)
                return -1;
            IIndentedEntry args = list.Model[index] as IIndentedEntry;
            if (args == null)
                throw new ApplicationException("Expected IIndentedEntry type!");

            return args.Level;
        }

        #endregion
    }
}
