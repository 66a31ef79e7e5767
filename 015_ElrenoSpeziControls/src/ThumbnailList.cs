/*
 * Shows a flat IListModel as a grid of side-by-side GalrozaListBox columns: with n columns, column
 * c reads items c, c+n, c+2n through its own ColumnModelAdapter, so flat index = row*n + column.
 * All columns share one TopIndex so rows stay aligned. A selection in one column clears the
 * others, realigns their scroll position and raises this control's SelectedIndexChanged. The up
 * and down buttons scroll by one row on click or by a page on double click; they are stacked on
 * the right or placed side by side under the columns. Most members use columns[0] and the buttons
 * directly, so InitButtons and InitColumns must run first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Elreno.Spezi.Controls.ListView;
using Elreno.Spezi.Controls.ListBox;
using Elreno.Spezi.Controls.ListBox.MiniScroll;
using Elreno.Spezi.Controls.ListBox.Renderer;
using Elreno.Spezi.Controls.Sound;
using Elreno.Spezi.Controls.Text;

namespace Elreno.Spezi.Controls
{
    public enum DisplayMode { TwoFoot, TenFoot } ;

    /// <summary>
    /// Summary description for Thumbnail List.
    /// </summary>
    /// 
    public class ThumbnailList : System.Windows.Forms.Control, ISelectableList, IMiniScrollable, IComposite
    {
        /// <summary>
        /// Add and remove lock the instance through MethodImplOptions.Synchronized; the handlers
        /// are raised from ListSelectionChanged.
        /// </summary>
        public event SelectedIndexChangedHandler SelectedIndexChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_selectedIndexChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_selectedIndexChanged -= value;
            }
        }
        /// <summary>
        /// Null while nobody has subscribed; ListSelectionChanged checks it before raising the
        /// event and before playing the selection sound.
        /// </summary>
        SelectedIndexChangedHandler m_selectedIndexChanged;

        /// <summary>
        /// Raised with the column's EventArgs whenever any column reports a double-clicked item.
        /// </summary>
        public event EventHandler DoubleClickItem
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_doubleClickItem += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_doubleClickItem -= value;
            }
        }
        EventHandler m_doubleClickItem;

        /// <summary>
        /// Number of columns, which is also the stride between consecutive items of one column; the
        /// MaxColumns setter keeps it positive.
        /// </summary>
        private int maxColumns;
        /// <summary>
        /// One list box per column; InitColumns rebuilds the whole array and DisposeExistingColumns
        /// sets it to null.
        /// </summary>
        private GalrozaListBox[] columns;
        private IListModel model;
        private GalrozaButton upButton;
        private GalrozaButton downButton;
        private string controlId;
        private ColumnRendererAdapter rendererAdapter;
        private bool integralHeight;
        private TextManager tm;
        /// <summary>
        /// Holds the ButtonsToBottom setting and applies images and top or bottom anchoring to the
        /// buttons.
        /// </summary>
        private Manager scrollMgr;
        /// <summary>
        /// Ratio of the current size to the reference size; OnResize rescales the buttons only
        /// while X is nonzero. With a reference height of 300 and a height of 450, Y becomes 1.5.
        /// </summary>
        private PointF scalingFactor;
        private int referenceHeight;
        private int referenceWidth;
        private string selectedIndexChangedSound;
        private string scrollUpSound;
        private string scrollDownSound;
        /// <summary>
        /// When true, the model being replaced, or the one released on dispose, is cleared first,
        /// and the flag is reset so the next model is left alone.
        /// </summary>
        private bool modelIsClearable;

        #region IDisposable Members

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Columns are disposed first so their event handlers are unhooked before disposal;
            // then the model subscription is dropped, and the buttons are unhooked, removed and
            // disposed.
            if (disposing)
            {
                DisposeExistingColumns();
                if (null != model)
                {
                    // A new delegate instance removes the old subscription because delegates
                    // compare equal by target and method.
                    model.ModelChanged -= new ModelChangedHandler(OnModelChanged);
                    if (modelIsClearable == true)
                    {
                        model.Clear();
                        modelIsClearable = false;
                    }
                    model = null;
                }
                if (upButton != null)
                {
                    upButton.Click -= new EventHandler(OnClickUp);
                    upButton.DoubleClick -= new EventHandler(OnDoubleClickUp);
                    Controls.Remove(upButton);
                    upButton.Dispose();
                    upButton = null;
                }
                if (downButton != null)
                {
                    downButton.Click -= new EventHandler(OnClickDown);
                    downButton.DoubleClick -= new EventHandler(OnDoubleClickDown);
                    Controls.Remove(downButton);
                    downButton.Dispose();
                    downButton = null;
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Properties

        #region 'Elreno' Category
        /// <summary>
        /// Sound to play when an item is selected is clicked.
        /// </summary>
        [Category( "Elreno" )]
        public string SelectedIndexChangedSound
        {
            get
            {
                return this.selectedIndexChangedSound;
            }
            set
            {
                this.selectedIndexChangedSound = value;
            }
        }

        /// <summary>
        /// Sound to play when the "Up" button is pressed.
        /// </summary>
        [Category("Elreno")]
        public string ScrollUpSound
        {
            get
            {
                return scrollUpSound;
            }
            set
            {
                scrollUpSound = value;
            }
        }

        /// <summary>
        /// Sound to play when the "Down" button is pressed.
        /// </summary>
        [Category("Elreno")]
        public string ScrollDownSound
        {
            get
            {
                return scrollDownSound;
            }
            set
            {
                scrollDownSound = value;
            }
        }

        /// <summary>
        /// Get or set the Model - the object containing the data items to be displayed.
        /// </summary>
        [Browsable(false)]
        public IListModel Model
        {
            get
            {
                return model;
            }
            set
            {
                // Reassigning the same model returns early, which keeps OnModelChanged from being
                // subscribed twice.
                if (model == value) return;

                if (null != model)
                {
                    model.ModelChanged -= new ModelChangedHandler(OnModelChanged);
                    if (modelIsClearable == true)
                    {
                        model.Clear();
                        modelIsClearable = false;
                    }
                }

                model = value;
                // A null value throws here, after the previous model has already been detached.
                model.ModelChanged += new ModelChangedHandler(OnModelChanged);
                // When the columns do not exist yet, nothing is rebuilt here; InitColumns wraps
                // the current model when it creates them.
                if (columns != null)
                {
                    for (int i = 0; i < columns.Length; ++i)
                        columns[i].Model = new ColumnModelAdapter(this.model, maxColumns, i);
                    this.Invalidate(true);
                }
            }
        }

        [DefaultValue(-1), Category( "Elreno" )]
        public int SelectedIndex
        {
            get
            {
                // Converts column and row back to a flat index: row 4 of column 2 with 3 columns
                // is 4*3+2 = 14.
                int col = GetSelectedColumn();
                if (col == -1) return -1;

                return this.columns[col].SelectedIndex * maxColumns + col;
            }
            set
            {
                // Only values from -1 to Model.Count-1 are accepted; -1 clears every column.
                if (value < -1 || value >= Model.Count)
                {
                    throw new ArgumentOutOfRangeException(value.ToString());
                }
                else if (value == -1)
                {
                    ClearSelected();
                    return;
                }

                // A flat index of 14 with 3 columns lands in column 14 % 3 = 2, row 14 / 3 = 4.
                // Other columns are not cleared here; ListSelectionChanged clears them when the
                // chosen column raises SelectedIndexChanged.
                int col = value % maxColumns;
                this.columns[col].SelectedIndex = value / maxColumns;
            }
        }

        /// <summary>
        /// Get the selected item
        /// </summary>
        [Category("Elreno"), DefaultValue(null)]
        public object SelectedItem
        {
            get
            {
                int col = GetSelectedColumn();
                if (col == -1) return null;

                return this.columns[col].SelectedItem;
            }
        }

        [Category("Elreno"), DefaultValue(5)]
        public new int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                // Heights too small for the buttons are ignored without an error: stacked buttons
                // need room for both button heights, while the bottom strip needs only the down
                // button's height.
                if (!this.scrollMgr.ButtonsToBottom && value < downButton.Height + upButton.Height)
                    return;
                if (this.scrollMgr.ButtonsToBottom && value < downButton.Height)
                    return;

                base.Height = value;

                GalrozaListBox mainColumn = this.columns[0];
                // The height of item 0, as reported by column 0's renderer, is used for every row;
                // a zero height would divide by zero below.
                int itemHeight = mainColumn.ListItemRenderer.GetItemSize(mainColumn, new ItemSizeArgs(0)).Height;
                // For example, 300 pixels with 70-pixel items allows 4 whole rows.
                int maxVisibleItems = value / itemHeight;

                foreach (GalrozaListBox lb in this.columns)
                {
                    // With IntegralHeight each column is limited to whole rows; otherwise each
                    // column takes the full height, minus the bottom button strip when there is
                    // one.
                    if (integralHeight)
                        lb.MaxItems = maxVisibleItems;
                    else
                        lb.Height = scrollMgr.ButtonsToBottom ? value - downButton.Height : value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of columns that can be displayed
        /// </summary>
        [Category("Elreno"), DefaultValue(3)]
        public int MaxColumns
        {
            get
            {
                return maxColumns;
            }
            set
            {
                if (value <= 0)
                    throw new ArgumentException("MaxColumns must be positive");
                maxColumns = value;

                // Disposes and rebuilds every column, so any selection held by the old columns is
                // discarded, then lays the columns out again.
                this.InitColumns();

                this.Invalidate(true);
            }
        }

        /// <summary>
        /// The normal (inactive) up-button image
        /// </summary>
        [Category("Elreno")]
        public Image ButtonUpImage
        {
            get
            {
                return this.upButton.ImageNormal;
            }
            set
            {
                // The new image may change the button's size, so button positions and column sizes
                // are recomputed after it is applied.
                this.scrollMgr.SetButtonImage(this.upButton, value);
                this.SetButtonPositions();
                this.SetListSize();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Get or set the image for the up button when it is disabled.
        /// </summary>
        [Category("Elreno")]
        public Image ButtonUpImageDisabled
        {
            get
            {
                return this.upButton.ImageDisabled;
            }
            set
            {
                // The disabled, mouse-over and pressed image setters reject null with
                // ArgumentException.
                if (value == null)
                    throw new ArgumentException("Null image not allowed");
                this.upButton.ImageDisabled = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Get or set the image for the up button when the mouse is over.
        /// </summary>
        [Category("Elreno")]
        public Image ButtonUpImageOver
        {
            get
            {
                return this.upButton.ImageMouseOver;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException("Null image not allowed");
                this.upButton.ImageMouseOver = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Get or set the image for the up button when it is clicked.
        /// </summary>
        [Category("Elreno")]
        public Image ButtonUpImageDown
        {
            get
            {
                return this.upButton.ImageDown;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException("Null image not allowed");
                this.upButton.ImageDown = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// The normal (inactive) down-button image
        /// </summary>
        [Category( "Elreno" )]
        public Image ButtonDownImage
        {
            get
            {
                return this.downButton.normal.Image;
            }
            set
            {
                this.scrollMgr.SetButtonImage(this.downButton, value);
                this.SetButtonPositions();
                this.SetListSize();
                this.Invalidate();
            }
        }

        [Category( "Elreno" )]
        public Image ButtonDownImageDisabled
        {
            get
            {
                return this.downButton.ImageDisabled;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException("Null image not allowed");
                this.downButton.ImageDisabled = value;
                this.Invalidate();
            }
        }

        [Category( "Elreno" )]
        public Image ButtonDownImageOver
        {
            get
            {
                return this.downButton.ImageMouseOver;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException("Null image not allowed");
                this.downButton.ImageMouseOver = value;
                this.Invalidate();
            }
        }

        [Category( "Elreno" )]
        public Image ButtonDownImageDown
        {
            get
            {
                return this.downButton.ImageDown;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException("Null image not allowed");
                this.downButton.ImageDown = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// if this flag -> true, drop the buttons to the bottom
        /// left and right.
        /// </summary>
        [Category("Elreno"), DefaultValue(false)]
        public bool ButtonsToBottom
        {
            get
            {
                return this.scrollMgr.ButtonsToBottom;
            }
            set
            {
                // Both buttons are re-anchored to match: bottom mode anchors neither at the top,
                // while stacked mode anchors both at the top.
                scrollMgr.ButtonsToBottom = value;

                scrollMgr.SetButtonAtTop(upButton, !value);
                scrollMgr.SetButtonAtTop(downButton, !value);

                this.SetButtonPositions();
                this.Invalidate();
            }
        }

        /// <summary>
        /// This only makes sense when ButtonsToBottom is false.
        /// Displaying the up and down buttons over each other on the right hand side.
        /// </summary>
        [Category("Elreno")]
        public bool ButtonUpAtTop
        {
            get
            {
                // Read back from whether the up button is anchored to the top edge.
                return ((upButton.Anchor & AnchorStyles.Top) == AnchorStyles.Top);
            }
            set
            {
                scrollMgr.SetButtonAtTop(upButton, value);
                SetButtonPositions();
                Invalidate();
            }
        }

        /// <summary>
        /// This only makes sense when ButtonsToBottom is false.
        /// Displaying the up and down buttons over each other on the right hand side.
        /// </summary>
        [Category("Elreno")]
        public bool ButtonDownAtTop
        {
            get
            {
                return ((downButton.Anchor & AnchorStyles.Top) == AnchorStyles.Top);
            }
            set
            {
                scrollMgr.SetButtonAtTop(downButton, value);
                SetButtonPositions();
                Invalidate();
            }
        }

        #endregion

        #region 'Misc' Category
        /// <summary>
        /// Identifies the list for event handling purposes
        /// </summary>
        [Category("Elreno")]
        public string ControlID
        {
            get
            {
                return controlId;
            }
            set
            {
                controlId = value;
            }
        }
        #endregion

        #region 'Appearance' Category
        #region 'Layout' SubCategory

        [Browsable(false)]
        public virtual int MaxItemsPerColumn
        {
            get
            {
                // Read from column 0 only.
                return this.columns[0].MaxItems;
            }
        }

        [Browsable(false)]
        public int ColumnWidth
        {
            get
            {
                // Returns zero before the columns exist.
                if (this.columns != null && this.columns[0] != null)
                    return columns[0].Width;
                return 0;
            }
        }

        [Category("Elreno"), DefaultValue(false)]
        /// <summary>
        /// Integral height - whether the control will display only whole numbers
        /// of rows.  This is important if the control has borders, the rendering
        /// logic doesn't handle smaller than a row.
        /// </summary>
        public bool IntegralHeight
        {
            get
            {
                return integralHeight;
            }
            set
            {
                // Only resizes the columns; rounding the height down to whole rows happens in
                // OnResize.
                integralHeight = value;
                SetListSize();
            }
        }

        public void ClearSelected()
        {
            // -1 matches no column, so every column is cleared.
            this.ClearSelected(-1);
        }
        #endregion
        #endregion

        #region Miscellaneous     

        [Category("Elreno"), DefaultValue(0)]
        public int TopIndex
        {
            get
            {
                return this.columns[0].TopIndex;
            }
            set
            {
                // Every column gets the same TopIndex and repaints at once, which keeps rows
                // aligned; the buttons' enabled state then follows the new position.
                for (int i = 0; i < maxColumns; ++i)
                {
                    this.columns[i].TopIndex = value;
                    this.columns[i].Refresh();
                }
                UpdateButtonState();
            }
        }
        #endregion
        #endregion

        [DefaultValue(""), Category("Elreno")]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Invalidated because the text is drawn in the footer beside bottom-placed
                // buttons.
                base.Text = value;
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Show or hide buttons as required
            bool showButtons = (this.MaxItemsPerColumn * this.MaxColumns) < this.Model.Count;
            if (upButton != null) upButton.Visible = showButtons;
            if (downButton != null) downButton.Visible = showButtons;

            // When the buttons are at the bottom, draw the Text property in the area beside them
            if (this.scrollMgr.ButtonsToBottom == true)
            {
                // The footer starts under the columns and stops short of the two side-by-side
                // buttons: a width of 300 with 40-pixel buttons leaves 220 pixels for the text.
                Rectangle footerRect = new Rectangle(0, this.EffectiveHeight, Width - (2 * downButton.Width), downButton.Height);
                using (Brush textBrush = new SolidBrush(this.ForeColor))
                {
                    this.tm.DoPaint(e.Graphics, textBrush, this.Text, this.Font, footerRect, false);
                }
            }
        }

        protected virtual void OnDoubleClickItem(EventArgs e)
        {
            if (m_doubleClickItem != null)
                m_doubleClickItem(this, e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Focus passes to the column holding the selection, or to column 0 when nothing is
            // selected.
            int col = this.GetSelectedColumn();
            if (col >= 0)
                this.columns[col].Focus();
            else
                this.columns[0].Focus();
        }

        protected override void OnResize(EventArgs e)
        {
            // Button sizes are their normal images scaled by the size ratios: a 40-pixel image
            // with Y at 1.5 gives a 60-pixel button.
            if (scalingFactor.X != 0)
            {
                scalingFactor.Y = (float)this.Height / (float)this.referenceHeight;
                scalingFactor.X = (float)this.Width / (float)this.referenceWidth;
                //ADJUST SIZE OF BUTTONS
                this.downButton.Height = (int)Math.Round(scalingFactor.Y * this.downButton.ImageNormal.Height);
                this.downButton.Width = (int)Math.Round(scalingFactor.X * this.downButton.ImageNormal.Width);

                this.upButton.Height = (int)Math.Round(scalingFactor.Y * this.upButton.ImageNormal.Height);
                this.upButton.Width = (int)Math.Round(scalingFactor.X * this.upButton.ImageNormal.Width);
            }

            SetButtonPositions();

            if (this.columns != null && this.columns.Length > 0)
            {
                GalrozaListBox mainColumn = this.columns[0];
                if (integralHeight)
                {
                    // With IntegralHeight the list area is rounded down to whole rows: 310 pixels
                    // with 70-pixel items gives 4 rows, so the area becomes 280.
                    int numItems = EffectiveHeight / mainColumn.ListItemRenderer.GetItemSize(mainColumn, new ItemSizeArgs(0)).Height;
                    // EffectiveHeight's setter goes through this class's Height setter; any resize
                    // that follows finds an exact multiple of the row height and leaves the height
                    // unchanged.
                    EffectiveHeight = mainColumn.ListItemRenderer.GetItemSize(mainColumn, new ItemSizeArgs(0)).Height * numItems;
                }

                SetListSize();
            }

            // The base Resize event is raised only after the buttons and columns are laid out.
            base.OnResize(e);
        }


        /// <summary>
        /// Treats the height as if there were no up and down buttons.
        /// </summary> 
        public int EffectiveHeight
        {
            get
            {
                // Bottom-placed buttons take a strip under the columns: a height of 300 with a
                // 40-pixel button leaves 260.
                if (scrollMgr.ButtonsToBottom)
                    return this.Height - this.downButton.Height;
                else
                    return this.Height;
            }
            set
            {
                if (scrollMgr.ButtonsToBottom)
                {
                    this.Height = value + this.downButton.Height;
                }
                else
                {
                    this.Height = value;
                }
            }
        }

        /// <summary>
        /// Treats the width as if there were no up and down buttons.
        /// </summary>
        public int EffectiveWidth
        {
            get
            {
                // Stacked buttons take a strip at the right edge instead, so the width is reduced
                // here and the height is not.
                if (scrollMgr.ButtonsToBottom)
                    return Width;
                else
                    return Width - this.downButton.Width;
            }
            set
            {
                if(scrollMgr.ButtonsToBottom)
                {
                    this.Width = value;
                }
                else
                {
                    this.Width = value + downButton.Width;   
                }
            }
        }

        internal int GetColumnIndex(GalrozaListBox column)
        {
            // Compares by reference; a list box that is not one of the columns gives -1.
            for (int i = 0; i < maxColumns; ++i)
                if (column == columns[i])
                    return i;
            return -1;
        }

        private void UpdateButtonState()
        {
            // Up is enabled unless the view is at the top; down is enabled while rows remain below
            // the view. With 10 rows in column 0 and 4 visible, down stays enabled for TopIndex 0
            // to 5.
            upButton.Enabled = !(TopIndex == 0);
            downButton.Enabled = (TopIndex < columns[0].Model.Count - MaxItemsPerColumn);
        }


        private void SetButtonPositions()
        {
            if (scrollMgr.ButtonsToBottom)
            {
                SetButtonsToBottom();
                return;
            }

            SetButtonsToRightHandSide();
        }

        private void SetButtonsToRightHandSide()
        {
            // When both buttons sit at the same edge, shift is 1 and they stack, with the second
            // offset by the other's height. For example, with both at the bottom of a 300-pixel
            // control and 40-pixel buttons, up goes at 220 and down at 260. At different edges,
            // each button sits flush against its own edge.
            int shift = (ButtonDownAtTop.Equals(ButtonUpAtTop)) ? 1 : 0;
            if (ButtonUpAtTop)
            {
                upButton.Location = new Point(Width - upButton.Width, 0);
            }
            else
            {
                upButton.Location = new Point(Width - upButton.Width, Height - upButton.Height - (shift * downButton.Height));
            }

            if (ButtonDownAtTop)
            {
                downButton.Location = new Point(Width - downButton.Width, shift * upButton.Height);
            }
            else
            {
                downButton.Location = new Point(Width - downButton.Width, Height - downButton.Height);
            }
        }

        private void SetButtonsToBottom()
        {
            // Down sits at the right edge and up immediately to its left, both on the first line
            // below the columns.
            int horizOffset = this.Width - this.downButton.Width;
            int vertOffset = EffectiveHeight;

            this.downButton.Location = new Point(horizOffset, vertOffset);
            this.upButton.Location = new Point(horizOffset - upButton.Width, vertOffset);
        }

        /// <summary>
        /// Initialize Buttons
        /// </summary>
        private void InitButtons()
        {
            this.upButton = new GalrozaButton();
            this.downButton = new GalrozaButton();
            this.upButton.Selectable = false;
            this.downButton.Selectable = false;
            // The click sounds are copied from the current fields when the buttons are created.
            this.downButton.ClickSound = scrollDownSound;
            this.upButton.ClickSound = scrollUpSound;
            downButton.ImageDisabled = ControlsHelper.LoadBitmap("thumbnailListDownDisabled.png");
            downButton.ImageDown = ControlsHelper.LoadBitmap("thumbnailListDownDown.png");
            downButton.ImageMouseOver = ControlsHelper.LoadBitmap("thumbnailListDownOver.png");
            downButton.ImageNormal = ControlsHelper.LoadBitmap("thumbnailListDown.png");
            downButton.SetDefaultImagesFlags();
            // Each button starts at the size of its normal image, which OnResize later scales.
            downButton.Size = downButton.ImageNormal.Size;
            downButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Tabbing skips the buttons; OnClickUp and OnClickDown bring focus back to this
            // control.
            downButton.TabStop = false;
            downButton.Click += new EventHandler(OnClickDown);
            downButton.DoubleClick += new EventHandler(OnDoubleClickDown);

            upButton.ImageDisabled = ControlsHelper.LoadBitmap("thumbnailListUpDisabled.png");
            upButton.ImageDown = ControlsHelper.LoadBitmap("thumbnailListUpDown.png");
            upButton.ImageMouseOver = ControlsHelper.LoadBitmap("thumbnailListUpOver.png");
            upButton.ImageNormal = ControlsHelper.LoadBitmap("thumbnailListUp.png");
            upButton.Size = upButton.ImageNormal.Size;
            upButton.SetDefaultImagesFlags();
            upButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            upButton.TabStop = false;
            upButton.Click += new EventHandler(OnClickUp);
            upButton.DoubleClick += new EventHandler(OnDoubleClickUp);

            this.Controls.Add(upButton);
            this.Controls.Add(downButton);
        }

        /// <summary>
        /// Clears every column except skipIndex, so the newly selected column keeps its selection.
        /// </summary>
        private void ClearSelected(int skipIndex)
        {
            for (int i = 0; i < maxColumns; ++i)
            {
                if (i != skipIndex)
                    this.columns[i].ClearSelected();
            }
        }

        private void OnListKeyDown(object sender, KeyEventArgs e)
        {
            // An empty model has no items to move between, so the key goes to this control's own
            // key handling.
            if (Model.Count == 0)
            {
                base.OnKeyDown(e);
                return;
            }

            switch (e.KeyData)
            {
                case Keys.Left:
                    // At the first column, Left is also passed to this control's handlers, and the
                    // move below then does nothing. With no selection, -1 % n is -1, so the key is
                    // not passed on and item 0 gets selected.
                    if (SelectedIndex % maxColumns == 0)
                        base.OnKeyDown(e);
                    ChangeSelectionToNextColumn(false);
                    break;
                case Keys.Right:
                    // Right at the last column is passed on in the same way; any key other than
                    // Left and Right is passed on untouched.
                    if (SelectedIndex % maxColumns == maxColumns - 1)
                        base.OnKeyDown(e);
                    ChangeSelectionToNextColumn(true);
                    break;
                default:
                    base.OnKeyDown(e);
                    break;
            }
        }

        /// <summary>
        /// Private functions to set/update stuff as required.
        /// </summary>
        private void InitializeComponent()
        {
            this.Width = 300;
            this.Height = 300;
        }

        private void SetListSize()
        {
            // Columns split the effective width equally and sit side by side from x = 0: 300
            // pixels over 3 columns gives 100 each, at 0, 100 and 200, with any remainder left
            // unused.
            for (int i = 0; i < maxColumns; ++i)
            {
                columns[i].Width = this.EffectiveWidth / maxColumns;
                columns[i].Height = this.EffectiveHeight;
                columns[i].Location = new Point(i * columns[i].Width, 0);
            }
        }

        private void DisposeExistingColumns()
        {
            if (columns == null) return;

            for (int i = 0; i < columns.Length; ++i)
            {
                GalrozaListBox lb = columns[i];
                if (lb != null)
                {
                    // Handlers are unhooked before disposal so a disposed column no longer holds
                    // references to this control's handlers.
                    lb.SelectedIndexChanged -= new SelectedIndexChangedHandler(ListSelectionChanged);
                    lb.KeyUp -= new KeyEventHandler(OnListKeyUp);
                    lb.KeyDown -= new KeyEventHandler(OnListKeyDown);
                    lb.DoubleClickItem -= new EventHandler(OnListDoubleClickItem);
                }
                Controls.Remove(columns[i]);
                columns[i].Dispose();
            }
            columns = null;
        }

        private void InitColumns()
        {
            DisposeExistingColumns();

            // Creates one list box for each of maxColumns, each with a renderer told the column
            // count and an adapter over the current model; while that model is null, the adapters
            // throw on their first read.
            this.columns = new GalrozaListBox[maxColumns];

            for (int i = 0; i < maxColumns; ++i)
            {
                columns[i] = new GalrozaListBox ();
                columns[i].ListItemRenderer = new ThumbnailColumnRenderer(maxColumns);
                this.Controls.Add(columns[i]);
                columns[i].Model = new ColumnModelAdapter(this.model, maxColumns, i);
                columns[i].SelectedIndexChanged += new SelectedIndexChangedHandler(ListSelectionChanged);
                columns[i].KeyUp += new KeyEventHandler(OnListKeyUp);
                columns[i].KeyDown += new KeyEventHandler(OnListKeyDown);
                columns[i].DoubleClickItem += new EventHandler(OnListDoubleClickItem);
            }
            //the sizes need to e initialized to something.
            SetListSize();
        }

        private void OnListKeyUp(object sender, KeyEventArgs e)
        {
            // Key releases in any column are raised as this control's own KeyUp.
            base.OnKeyUp(e);
        }

        private void OnModelChanged(object sender, ModelChangedArgs args)
        {
            // Any model change can alter the row count, so the buttons are re-evaluated and all
            // columns are repainted.
            UpdateButtonState();
            this.Invalidate(true);
        }


        /// <summary>
        /// Returns the column index of the selected column if it exists
        /// </summary>
        private int GetSelectedColumn()
        {
            // Returns the first column that has a selection; ListSelectionChanged keeps at most
            // one column selected.
            for (int i = 0; i < maxColumns; ++i)
                if (columns[i].SelectedIndex != -1)
                    return i;
            return -1;
        }

        private void ListSelectionChanged(object sender, EventArgs args)
        {
            // The sender must be one of the columns; any other sender gives -1, and the indexing
            // below throws.
            int index = this.GetColumnIndex((GalrozaListBox)sender);
            this.ClearSelected(index);

            int selectedTopIndex = columns[index].TopIndex;

            // Going through TopIndex aligns all columns with the column just selected, which may
            // have scrolled to show its item.
            TopIndex = selectedTopIndex;

            if (m_selectedIndexChanged != null)
            {
                m_selectedIndexChanged(this, args);
                // The sound plays only when a SelectedIndexChanged handler is attached.
                WavPlayer.Instance.Play(selectedIndexChangedSound);
            }
        }

        /// <summary>
        /// Changes the selection to the next column in the incremental direction
        /// specified.
        /// 
        /// The columns are displayed from top down, meaning the method should be
        /// called only in response to left and right arrow key presses
        /// </summary>
        private void ChangeSelectionToNextColumn(bool rightArrow)
        {
            // needs to handle the 0 length case on its own for SelectedIndex = 0
            if (Model.Count == 0)
                return;

            int selCol = GetSelectedColumn();

            // With no selection, either arrow selects item 0.
            if (selCol == -1)
            {
                // No item was selected, so select the first one
                SelectedIndex = 0;
                return;
            }

            // Select the appropriate item in the next column
            int newCol;
            if (rightArrow)
            {
                if (selCol >= maxColumns - 1) return;
                // Right stops at the last item: with 10 items over 3 columns and item 9 selected
                // in column 0, there is no item 10 to move to.
                if (SelectedIndex + 1 == Model.Count) return;
                newCol = selCol + 1;
            }
            else
            {
                if (selCol <= 0) return;
                newCol = selCol - 1;
            }

            // Move highlight and focus to appropriate item in appropriate column
            columns[newCol].SelectedIndex = columns[selCol].SelectedIndex;
            columns[newCol].Focus();
        }

        /// <summary>
        /// To scroll, we scroll the first column,
        /// and then pass the topIndex to the other lists.
        /// </summary>
        private void OnClickDown(object sender, EventArgs e)
        {
            // Focus is taken first so keyboard input stays with this control after a button is
            // clicked.
            if (!this.Focused)
                Focus();

            // Scrolls by one row, but only while rows remain hidden below the view.
            if (TopIndex + MaxItemsPerColumn < columns[0].Model.Count)
                TopIndex++;
        }

        private void OnClickUp(object sender, EventArgs e)
        {
            if (!this.Focused)
                Focus();

            if (TopIndex > 0)
                TopIndex--;
        }

        /// <summary>
        /// To scroll, we scroll the first column,
        /// and then pass the topIndex to the other lists.
        /// </summary>
        private void OnDoubleClickDown(object sender, EventArgs e)
        {
            if (!this.Focused)
                Focus();

            // A double click jumps a page, clamped to the last full page: with 10 rows, 4 visible
            // and TopIndex at 3, 3 + 8 >= 10, so TopIndex becomes 6.
            if (TopIndex + 2 * MaxItemsPerColumn >= columns[0].Model.Count)
            {
                TopIndex = columns[0].Model.Count - MaxItemsPerColumn;
            }
            else
                TopIndex += MaxItemsPerColumn;
        }

        private void OnDoubleClickUp(object sender, EventArgs e)
        {
            if (!this.Focused)
                Focus();

            // Pages up, stopping at row 0.
            if (TopIndex - MaxItemsPerColumn < 0)
            {
                TopIndex = 0;
            }
            else
                TopIndex -= MaxItemsPerColumn;
        }

        private void OnListDoubleClickItem(object sender, EventArgs e)
        {
            // Re-raises a column's item double click as this control's DoubleClickItem.
            OnDoubleClickItem(e);
        }
    }
}
