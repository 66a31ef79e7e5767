/*
 * A list view that keeps the selection on items whose IActiveItem.IsActive() is true. OnMouseDown
 * and OnMouseUp track whether a mouse button is held, and OnSelectedIndexChanged uses that flag to
 * choose what it does. During a click an inactive item is just deselected. Otherwise the selection
 * slides past inactive items, in the direction of travel from the previous selection, until it
 * reaches an active item.
 */
using System;
using System.Windows.Forms;

namespace LORRETOR.UI.Forms.Controls
{
    public class ChannelListView : WinListView
    {
        /// <summary>
        /// True between OnMouseDown and OnMouseUp, so selection changes raised by a click take the
        /// no-redirect branch.
        /// </summary>
        private bool mouseDown = false;
        /// <summary>
        /// Starts at -1, so the first keyboard move counts as moving forward, because -1 is less
        /// than every index.
        /// </summary>
        private int previousSelectedIndex = -1;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (SelectedIndices.Count > 0)
            {
                int selectedIndex = SelectedIndices[0];
                // Items that are not IActiveItem, and a reselection of the remembered index, are
                // left untouched.
                if ((Items[selectedIndex] is IActiveItem) && (selectedIndex != previousSelectedIndex))
                {
                    // A mouse click is never redirected to a neighbour: an inactive item is simply
                    // deselected, an active one becomes the previous selection.
                    if (mouseDown)
                    {
                        if (!((Items[selectedIndex] as IActiveItem).IsActive()))
                        {
                            Items[selectedIndex].Selected = false;
                        }
                        else
                        {
                            previousSelectedIndex = selectedIndex;
                        }
                        return;
                    }

                    while (!((Items[selectedIndex] as IActiveItem).IsActive()))
                    {
                        // The direction comes from the previous selection. For example, with
                        // previous 2 and new 3 inactive, the index advances to 4.
                        if (previousSelectedIndex < selectedIndex)
                        {
                            if (selectedIndex < Items.Count - 1)
                            {
                                selectedIndex++;
                            }
                            else
                            {
                                // The last item was reached while still inactive, so the search
                                // stops there.
                                break;
                            }
                        }

                        if (previousSelectedIndex > selectedIndex)
                        {
                            if (selectedIndex > 0)
                            {
                                selectedIndex--;
                            }
                            else
                            {
                                // The first item was reached while still inactive, so the search
                                // stops there.
                                break;
                            }
                        }
                    }

                    // Rechecked because the loop may stop at either end on an inactive item. For
                    // example, moving up onto an inactive index 0 lands in the else branch and
                    // clears the selection.
                    if ((0 <= selectedIndex) && (selectedIndex < Items.Count) && (Items[selectedIndex] is IActiveItem) && ((Items[selectedIndex] as IActiveItem).IsActive()))
                    {
                        if (!Items[selectedIndex].Selected)
                        {
                            Items[selectedIndex].Selected = true;
                        }
                        if (!Items[selectedIndex].Focused)
                        {
                            Items[selectedIndex].Focused = true;
                        }
                        previousSelectedIndex = selectedIndex;
                        // The new index is remembered so the next move knows its direction.
                        Items[selectedIndex].EnsureVisible();
                    }
                    else
                    {
                        SelectedItems.Clear();
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs args)
        {
            mouseDown = true;
            // GetItemAt gives null over empty space. The cast gives null for items that are not
            // IActiveItem.
            IActiveItem item = GetItemAt(args.X, args.Y) as IActiveItem;
            if (item == null)
            {
                return;
            }

            if (!item.IsActive())
            {
                // Pressing on an inactive item drops the current selection at once.
                SelectedItems.Clear();
            }
        }

        protected override void OnMouseUp(MouseEventArgs args)
        {
            mouseDown = false;
        }
    }
}
