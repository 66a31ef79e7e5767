/*
 * Extends ListView so a cell can be edited by laying a separate control over it. A mouse-up is
 * resolved to a row and column by walking the column widths and is raised as SubItemClicked; a
 * handler then calls BeginEdit with a control of its choice. BeginEdit positions, fills and shows
 * that control and records the cell. EndEdit is reached through Enter, Escape, loss of focus or a
 * direct call; it copies the text back into the cell or restores it, then hides the control.
 * Scrolling or resizing moves focus back to the list, so an open edit control loses focus and ends
 * its edit.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

using BraviVia.OOF;
using BraviVia.PMC;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.EPG.GIST.Settings
{
    /// <summary>
    /// Extended version of the standard ListView control. This version can act as if cell editing 
    /// was supported.
    /// </summary>
    public class ListViewInPlaceEdit : ListView
    {
        // Window message constants (win32)
        const int WM_HSCROLL = 0x114;
        const int WM_VSCROLL = 0x115;
        const int WM_SIZE = 5;
        const int WM_NOTIFY = 0x004E;

        /// <summary>
        /// Raised from OnMouseUp when the pointer is over both a row and a column. The event args
        /// carry the row and the column index.
        /// </summary>
        public event SubItemClickEventHandler SubItemClicked;

        // Member variables
        Container components = null;
        /// <summary>
        /// Control currently laid over a cell. It is null when no edit is open, and EndEdit then
        /// does nothing.
        /// </summary>
        Control theEditControl = null;
        private ListViewItem theEditedItem;
        /// <summary>
        /// Column index under edit. EndEdit sets it to -1.
        /// </summary>
        private int theEditedSubItem;

        public ListViewInPlaceEdit()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Finds the row with GetItemAt, then walks the columns from the row label's left edge,
        /// adding widths until aX falls inside one. With widths 100 and 150 starting at 0, aX = 120
        /// passes the first column (120 &gt;= 100) and lands in the second (120 &lt; 250), giving
        /// 1. Returns -1 when no row is hit (aItem is then null) or when aX lies past the last
        /// column.
        /// </summary>
        public int GetSubItemAt(int aX, int aY, out ListViewItem aItem)
        {
            /// <summary>Like GetItemAt but at row and column.</summary>
            aItem = GetItemAt(aX, aY);
            if (aItem != null)
            {
                int[] _indices = GetColumnOrder();
                Rectangle _ib = aItem.GetBounds(ItemBoundsPortion.Label);
                int _x = _ib.Left;
                for (int j = 0; j < _indices.Length; j++)
                {
                    ColumnHeader _column = Columns[_indices[j]];
                    if (aX < (_x + _column.Width))
                        return _column.Index;
                    _x += _column.Width;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the order 0..n-1, so columns are always walked in their declared order; three
        /// columns give {0, 1, 2}.
        /// </summary>
        public int[] GetColumnOrder()
        {
            int[] _indices = new int[Columns.Count];
            for (int j = 0; j < _indices.Length; j++)
            {
                _indices[j] = j;
            }
            return _indices;
        }

        /// <summary>
        /// Builds the cell rectangle from the row label's left edge plus the widths of all earlier
        /// columns. It takes its top and height from the row.
        /// </summary>
        public Rectangle GetSubItemBounds(ListViewItem aItem, int aSubItem)
        {
            int[] _indices = GetColumnOrder();
            Rectangle _subItemRect = Rectangle.Empty;

            // A negative index matches no column, so the loop below ends with i equal to the
            // column count and the final indexing throws.
            if (aSubItem >= _indices.Length)
                throw new IndexOutOfRangeException("aSubItem " + aSubItem + " out of range");

            if (aItem == null)
                throw new ArgumentNullException("aItem");

            Rectangle _itemBounds = aItem.GetBounds(ItemBoundsPortion.Label);
            int _x = _itemBounds.Left;
            ColumnHeader _col;
            int i;
            for (i = 0; i < _indices.Length; i++)
            {
                _col = Columns[_indices[i]];
                if (_col.Index == aSubItem)
                    break;
                _x += _col.Width;
            }
            _subItemRect = new Rectangle(_x, _itemBounds.Top, Columns[_indices[i]].Width, _itemBounds.Height);
            return _subItemRect;
        }

        /// <summary>
        /// Places the control over the cell, fills it with the cell's text, then shows and focuses
        /// it. It hooks Leave and KeyPress so that loss of focus, Enter or Escape end the edit;
        /// EndEdit removes those same handlers.
        /// </summary>
        public void BeginEdit(Control aControl, ListViewItem aItem, int aSubItem)
        {
            PlaceControl(aControl, aItem, aSubItem);
            aControl.Text = aItem.SubItems[aSubItem].Text;
            aControl.Visible = true;
            aControl.BringToFront();
            aControl.Focus();
            theEditControl = aControl;
            theEditControl.Leave += new EventHandler(EditControlLeave);
            theEditControl.KeyPress += new KeyPressEventHandler(EditControlKeyPressed);
            theEditedItem = aItem;
            theEditedSubItem = aSubItem;
        }

        /// <summary>Put a control at the right place</summary>
        protected void PlaceControl(Control aControl, ListViewItem aItem, int aSubItem)
        {
            Rectangle _rect = GetSubItemBounds(aItem, aSubItem);
            // A cell scrolled partly past the left edge is clipped to start at 0, losing the
            // hidden width: X = -30 with width 100 becomes X = 0 with width 70.
            if (_rect.X < 0)
            {
                _rect.Width += _rect.X;
                _rect.X = 0;
            }
            // Clips the right side to the list's width in the same way.
            if (_rect.X + _rect.Width > this.Width) _rect.Width = this.Width - _rect.Left;
            // Moves the rectangle from the list's own coordinates into its parent's coordinates.
            _rect.Offset(Left, Top);

            // Adjust for control within control
            Point _originControl = new Point(0, 0);
            // Both the list and aControl must already have a parent, because both parents are
            // dereferenced here.
            Point _originList = Parent.PointToScreen(_originControl);
            Point _originEdit = aControl.Parent.PointToScreen(_originControl);
            // Shifts by the gap between the screen origins of the list's parent and the edit
            // control's parent. This is zero when they share a parent. When the control is a child
            // of the list, the shift is roughly minus the list's Left and Top, undoing the offset
            // added above.
            _rect.Offset(_originList.X - _originEdit.X, _originList.Y - _originEdit.Y);

            // Move into the columns a little (better for user)
            _rect.X += 4;
            aControl.Bounds = _rect;
        }

        /// <summary>
        /// When doAcceptChanges is true, the control's text is copied into the cell; when it is
        /// false, the cell's text is put back into the control. In both cases the control is then
        /// unhooked, hidden and forgotten.
        /// </summary>
        public void EndEdit(bool doAcceptChanges)
        {
            if (theEditControl == null) return;
            if (doAcceptChanges)
                theEditedItem.SubItems[theEditedSubItem].Text = theEditControl.Text;
            else
                theEditControl.Text = theEditedItem.SubItems[theEditedSubItem].Text;

            // Removing a new delegate for the same method and target unhooks the handler that
            // BeginEdit added.
            theEditControl.Leave -= new EventHandler(EditControlLeave);
            theEditControl.KeyPress -= new KeyPressEventHandler(EditControlKeyPressed);
            theEditControl.Visible = false;

            // Clean
            theEditControl = null;
            theEditedItem = null;
            theEditedSubItem = -1;
        }

        protected override void WndProc(ref Message msg)
        {
            try
            {
                switch (msg.Msg)
                {

                    // Moving focus to the list takes it from an open edit control, whose Leave
                    // handler then ends the edit with its changes accepted.
                    case WM_SIZE:       // This happens during column reordering while edit etc.
                    case WM_HSCROLL:    // Same for all these
                    case WM_VSCROLL:
                        Focus();
                        break;
                }
                base.WndProc(ref msg);
            }
            catch (Exception _ex)
            {
                // An exception from this handling or from the base processing is written to the
                // console, and the message gets no further processing.
                System.Console.WriteLine("ListViewInPlaceEdit exception: " + _ex.ToString());
            }
        }

        /// <summary>
        /// Raised after the base handling, and only when GetSubItemAt hits a column.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            ListViewItem item;
            int subItemIx = GetSubItemAt(e.X, e.Y, out item);

            if (subItemIx >= 0)
            {
                if (SubItemClicked != null)
                {
                    SubItemClicked(this, new SubItemClickEventArgs(item, subItemIx));
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #region EditControl events

        /// <summary>
        /// Losing focus accepts the control's current text.
        /// </summary>
        private void EditControlLeave(object sender, EventArgs e)
        {
            EndEdit(true);
        }

        private void EditControlKeyPressed(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                // Escape (27) discards the edit and Enter (13) accepts it. Other keys pass through
                // unchanged.
                case (char)27:
                    EndEdit(false);
                    break;
                case (char)13:
                    EndEdit(true);
                    break;
            }
        }

        #endregion
    }
}
