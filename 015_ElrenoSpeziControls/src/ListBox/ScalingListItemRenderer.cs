/*
 * Sizes list rows as the normal image height times a factor that follows changes in the list's
 * effective height, giving some rows an extra pixel so fractional heights spread out.
 */
using System;
using System.Drawing;

namespace Elreno.Spezi.Controls.ListBox
{
    public class ScalingListItemRenderer : DefaultListItemRenderer
    {
        public ScalingListItemRenderer(GalrozaListBox list)
        {
            originalHeight = list.EffectiveHeight;       
        }

        public override System.Drawing.Size GetItemSize(object sender, ItemSizeArgs args)
        {
            float epsilon = 0.0001f;

            GalrozaListBox list = (GalrozaListBox)sender;

            // The factor compounds: EffectiveHeight moving from 200 to 300 multiplies it by 1.5
            // and makes 300 the new reference.
            if (originalHeight != list.EffectiveHeight)
            {
                scalingFactor *= ((float)list.EffectiveHeight / (float)originalHeight);
                originalHeight = list.EffectiveHeight;
            }

            float scaledItemHeight = list.ImageNormal.Height * scalingFactor;
            
            float dlFloorScaledItemHeight = (float)Math.Floor(scaledItemHeight);
            float dcurrentPosition = args.Index * (scaledItemHeight - dlFloorScaledItemHeight);
            float dcurrentPositionEnd = dcurrentPosition + scaledItemHeight - dlFloorScaledItemHeight + epsilon;
            // With a scaled height of 20.5, row 0 gets 20 and row 1 gets 21, as the accumulated
            // fraction crosses a whole pixel.
            if (Math.Floor(dcurrentPositionEnd) > Math.Floor(dcurrentPosition))
                dlFloorScaledItemHeight++;

            int itemHeight = (int) dlFloorScaledItemHeight;
            

            return new Size(list.EffectiveWidth, itemHeight);
        }

        protected int originalHeight;
        protected float scalingFactor = 1f;
    }
}
