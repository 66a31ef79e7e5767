/*
 * Accordion-style panel that stacks PageControl pages vertically. At most one page is expanded and
 * fills the remaining height, while the others show only their headers. Controls that are not
 * PageControls are wrapped by AddPageControl. Clicking a header, or dragging over a page while
 * AutoDragExpand is on, expands that page and raises Expanded. ArrangeControls recomputes
 * positions on every layout and size change, and mouse moves on the pages are re-raised on this
 * panel in its own coordinates.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.PMC.Settings.Controls
{
    /// <summary>
    /// Summary description for VerticalPageControl.
    /// </summary>
    public class VerticalPageControl : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Lower bound for the expanded page's height; when the headers leave less room than this,
        /// the pages overflow and scrolling is switched on.
        /// </summary>
        private int minExpandedHeight = 160;
        /// <summary>
        /// The child the drag last passed over, so that expansion happens only when the drag enters
        /// a different child.
        /// </summary>
        private System.Windows.Forms.Control lastControl = null;
        private PageControl _expandedControl = null;
        private bool _autoDragExpand = true;

        public VerticalPageControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            base.BorderStyle = BorderStyle.Fixed3D;
            this.AutoScroll = false;

            this.DragOver += new DragEventHandler(
                VerticalPageControl_DragOver);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        public event EventHandler Expanded;

        public bool AutoDragExpand
        {
            get { return _autoDragExpand; }
            set { _autoDragExpand = value; }
        }

        public PageControl ExpandedPage
        {
            get { return _expandedControl; }
        }

        /// <summary>
        /// Adds a PageControl Instance (or another control, it will be 
        /// transparently wraped in a PageControl) to the VerticalPageControl.
        /// </summary>
        /// <param name="ctrl">The control to add.</param>
        public void AddPageControl(Control ctrl)
        {
            PageControl pageControl = ctrl as PageControl;
            if (pageControl == null)
            {
                pageControl = new PageControl(ctrl);
            }
            pageControl.HeaderClicked += new
                EventHandler(this.pageControl_HeaderClicked);
            // The first page added becomes the expanded one; later pages keep their own Expanded
            // state.
            if (_expandedControl == null)
            {
                _expandedControl = pageControl;
                pageControl.Expanded = true;
            }
            this.Controls.Add(pageControl);
            pageControl.MouseMove += new MouseEventHandler(pageControl_MouseMove);
            Refresh();
        }
        /// <summary>
        /// Removes the pageControl Instance from the VerticalPageControl.
        /// </summary>
        /// <param name="page">The control to remove.</param>
        public void RemovePageControl(Control page)
        {
            Control prevCtrl = null;
            foreach (Control ctrl in this.Controls)
            {
                if (ctrl is PageControl)
                {
                    // Matches either the wrapper or the control it wraps, so callers can pass
                    // whichever they gave to AddPageControl.
                    if (ctrl == page || (ctrl as PageControl).Content == page)
                    {
                        if (ctrl == _expandedControl)
                        {
                            // If the expanded page is removed, the page before it takes over; if
                            // it was the first page, the first other page is chosen; if there is
                            // no other page, nothing stays expanded.
                            if (prevCtrl == null)
                            {
                                foreach (Control control in this.Controls)
                                    if (control is PageControl && control != ctrl)
                                    {
                                        prevCtrl = control;
                                        break;
                                    }
                            }
                            Expand(prevCtrl as PageControl);
                        }
                        this.Controls.Remove(ctrl);
                        (ctrl as PageControl).HeaderClicked -= new EventHandler(this.pageControl_HeaderClicked);
                        ctrl.MouseMove -= new MouseEventHandler(pageControl_MouseMove);
                    }
                    prevCtrl = ctrl;
                }
            }
        }

        public void Expand(PageControl pageControl)
        {
            // Re-expanding the current page does nothing and raises no event; passing null
            // collapses every page.
            if (pageControl != this._expandedControl)
            {
                if (this._expandedControl != null)
                    this._expandedControl.Expanded = false;
                this._expandedControl = pageControl;
                if (this._expandedControl != null)
                    this._expandedControl.Expanded = true;
                this.PerformLayout();
                if (Expanded != null)
                {
                    try
                    {
                        Expanded(this, EventArgs.Empty);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Whenever two neighbours are out of order by String.CompareTo, which is
        /// culture-sensitive, the left one moves to the end and the scan restarts at index 0. E.g.
        /// B,A becomes A,B. Layout is suspended so the controls are arranged once at the end.
        /// </summary>
        public void Sort()
        {
            this.SuspendLayout();
            int i = 0;
            while (i < this.Controls.Count - 1)
            {
                Control ctrl = this.Controls[i];
                Control toCtrl = this.Controls[i + 1];
                if (ctrl.Name.CompareTo(toCtrl.Name) > 0)
                {
                    this.Controls.RemoveAt(i);
                    this.Controls.Add(ctrl);
                    i = 0;
                }
                else i++;
            }
            this.ResumeLayout(true);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            ArrangeControls();
            base.OnLayout(levent);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            ArrangeControls();
            base.OnSizeChanged(e);
        }

        private void ArrangeControls()
        {
            int count = this.Controls.Count;
            if (count == 0 || this._expandedControl == null)
                return;

            // The expanded page gets the client height minus one header for each other page. E.g.
            // height 400, 4 pages and header 25 give 400 − 75 = 325. The expanded page's
            // HeaderHeight is used for all headers.
            int space = this.ClientSize.Height - (count - 1) *
                this._expandedControl.HeaderHeight;
            if (space < minExpandedHeight)
                space = minExpandedHeight;

            // The scroll position is reset first, because child locations are relative to the
            // current scroll offset.
            if (this.AutoScrollPosition != Point.Empty)
                this.AutoScrollPosition = Point.Empty;

            int Y = 0;
            int height;
            // Every child must be a PageControl, since each one is cast here.
            foreach (PageControl page in this.Controls)
            {
                page.Location = new Point(0, Y);
                height = 0;
                if (page == this._expandedControl)
                    height = space;
                else
                    height = page.HeaderHeight;
                page.Size = new Size(this.ClientSize.Width, height);
                Y += height;
            }
            // Scrolling turns on only when the stacked height exceeds the panel, which happens
            // when space was clamped to minExpandedHeight.
            this.AutoScroll = Y > this.Height;

            this.ScrollControlIntoView(ExpandedPage);
        }

        /// <summary>
        /// Paints nothing itself; it only makes each page process its pending invalidated areas.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            foreach (PageControl page in this.Controls)
            {
                page.Update();
            }
        }

        private void pageControl_HeaderClicked(object sender, EventArgs e)
        {
            Expand(sender as PageControl);
        }

        private void VerticalPageControl_DragOver(object sender, DragEventArgs e)
        {
            // Drag coordinates arrive in screen space and are converted to client coordinates
            // before hit testing.
            Point pt = this.PointToClient(new Point(e.X, e.Y));
            Control ctrl = this.GetChildAtPoint(pt);
            if (ctrl != null)
            {
                if (this.lastControl != ctrl)
                {
                    this.lastControl = ctrl;
                    if (this.AutoDragExpand)
                        this.Expand(ctrl as PageControl);
                }
                // Shows a copy effect over any child and no effect over empty space.
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void pageControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Shifts the position by the page's location so the coordinates become relative to
            // this panel.
            this.OnMouseMove(new MouseEventArgs(e.Button, e.Clicks,
                    e.X + (sender as Control).Left, e.Y + (sender as Control).Top, e.Delta));
            return;
        }
    }
}
