/*
 * A container control that holds pages along one edge and slides between three sizes. Hidden has
 * zero depth, Collapsed is a 20-pixel strip, and Expanded is the strip plus the content. Each
 * state change goes through GetSize to a target size, then through Fade, which starts a 20 ms
 * timer whose ticks step the size 10 pixels toward that target and move the children so the strip
 * stays at the edge. A 5-second auto-hide timer, started by showing and by the mouse leaving,
 * hides the bar if AutoHide is set. AdjustContentSize keeps ContentSize current as pages are added
 * or resized.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Tools.SamplePlayer
{
    /// <summary>
    /// Summary description for Dockbar.
    /// </summary>
    public partial class Dockbar : System.Windows.Forms.Control
    {
        #region Member Variables

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;
        private DockbarPosition _position;
        private Size _contentSize;
        /// <summary>
        /// State that ShowDockbar restores; only ExpandDockbar and CollapseDockbar record it, and
        /// until then it holds Hidden, the enum's zero value.
        /// </summary>
        private FadeSize _lastFadeSize;

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public DockbarPosition Position {
            get {
                return this._position;
            }
        }

        public Size ContentSize {
            get {
                return this._contentSize;
            }
        }


        #region Init Methods
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {

            components = new Container();
            this.Size = new Size(0,0);
            this.Text = "Dockbar";
        }

        #endregion

        public MainMenu Menu {
            get {
                if (Parent is Form) {
                    return (Parent as Form).Menu;
                }
                return null;
           }
            // With no form menu, the given menu becomes the form's menu; otherwise its items are
            // moved into the existing one, iterating a snapshot so the loop is unaffected if
            // adding an item alters value.MenuItems.
            set {
                if (Parent is Form) {
                    MainMenu formMenu = (Parent as Form).Menu;
                    if (formMenu == null)
                        (Parent as Form).Menu = value;
                    else {
                        if (value != null)
                            foreach (MenuItem item in new ArrayList(value.MenuItems))
                                formMenu.MenuItems.Add(item);
                    }
                }
            }
        }

        #region Pretty public methods

        /// <summary>
        /// True only when every child is a DockbarPage marked Hidden. Any other control counts as
        /// content, and no children at all gives true.
        /// </summary>
        public bool IsEmpty() {
            foreach (Control ctrl in base.Controls) {
                if (ctrl is DockbarPage) {
                    if (!(ctrl as DockbarPage).Hidden)
                        return false;
                }
                else
                    return false;
            }
            return true;
        }

        public void Add(Control ctrl) {
            this.Controls.Add(ctrl);
            // Any later resize of the page recomputes ContentSize through ctrl_SizeChanged.
            ctrl.SizeChanged += new EventHandler(ctrl_SizeChanged);
            // The 20-pixel offset leaves room for the strip on the side where it is drawn: above
            // the page for Bottom, left of it for Right.
            switch (Position) {
                case DockbarPosition.Bottom:
                    ctrl.Location = new Point(0, 20);
                    break;
                case DockbarPosition.Right:
                    ctrl.Location = new Point(20, 0);
                    break;
                case DockbarPosition.Top:
                default:
                    ctrl.Location = new Point(0, 0);
                    break;
            }
            /*
             * Parent should be a form, therefore we can do this 
            */
            if (ctrl is DockbarPage)
                Menu = (ctrl as DockbarPage).Menu;

            AdjustContentSize(ctrl);
        }

        public void ShowDockbar() {
            // Runs only from the invisible state and only with a shown page, then returns to the
            // last recorded expanded or collapsed size.
            if (!Visible && !IsEmpty()) {
                Visible = true;
                Fade(this._lastFadeSize);
                this._autoHideTimer.Start();
            }
        }

        public void HideDockbar() {
            // Does not touch _lastFadeSize, so a later ShowDockbar restores the state that was
            // showing before hiding.
            if (Visible) {
                Fade(FadeSize.Hidden);
            }
        }

        public void ExpandDockbar() {
            if (!IsEmpty()) {
                Visible = true;
                this._lastFadeSize = FadeSize.Expanded;
                Fade(FadeSize.Expanded);
                this._autoHideTimer.Start();
            }
        }

        public void CollapseDockbar() {
            if (!IsEmpty()) {
                Visible = true;
                this._lastFadeSize = FadeSize.Collapsed;
                Fade(FadeSize.Collapsed);
                this._autoHideTimer.Start();
            }
        }

        public bool IsCollapsed() {
            return Visible == true && this._lastFadeSize == FadeSize.Collapsed;
        }

        public bool IsExpanded() {
            return Visible == true && this._lastFadeSize == FadeSize.Expanded;
        }

        public bool AutoHide {
            get {
                return this._autoHide;
            }
            set {
                this._autoHide = value;
            }
        }

        #endregion

        #region Pretty private methods

        /* AutoHide methods */

        private void InitializeAutoHide() {
            // Stays running when AutoHide is off; each tick then does nothing.
            _autoHideTimer = new System.Windows.Forms.Timer();
            _autoHideTimer.Interval = 5000;
            _autoHideTimer.Tick += new EventHandler(_autoHideTimer_Tick);
        }
        private void Dockbar_MouseLeave(object sender, EventArgs e) {
            this._autoHideTimer.Start();
        }

        private void Dockbar_MouseEnter(object sender, EventArgs e) {
            this._autoHideTimer.Stop();
        }

        private void _autoHideTimer_Tick(object sender, EventArgs e) {
            // Stopping here means the bar hides once; it restarts only when shown again or the
            // mouse leaves.
            if (AutoHide) {
                this._autoHideTimer.Stop();
                this.HideDockbar();
            }
        }

        /* Animation Methods */

        private void Fade(FadeSize size) {
            Fade(GetSize(size));
        }

        private void Fade(Size size) {
            if (this._fadeTimer == null) {
                this._fadeTimer = new System.Windows.Forms.Timer();
                this._fadeTimer.Interval = 20;
                this._fadeTimer.Tick += new EventHandler(_fadeTimer_Tick);
            }
            // A request made while an animation runs is dropped rather than retargeting it.
            if (this._fadeTimer.Enabled)
                return;

            this._fadeSize = size;
            // A positive increment means shrinking, since the tick subtracts it. Example: height
            // 120 to target 20 gives +10, so ten ticks of 20 ms; equal sizes give 0 and that
            // dimension stays fixed.
            this._fadeWidthIncrement = Size.Width - size.Width;
            this._fadeHeightIncrement = Size.Height - size.Height;
            if (this._fadeWidthIncrement < 0)
                this._fadeWidthIncrement = -10;
            if (this._fadeWidthIncrement > 0)
                this._fadeWidthIncrement = 10;

            if (this._fadeHeightIncrement < 0)
                this._fadeHeightIncrement = -10;
            if (this._fadeHeightIncrement > 0)
                this._fadeHeightIncrement = 10;

            this._fadeTimer.Start();
        }

        private void _fadeTimer_Tick(object sender, EventArgs e) {
            int newWidth = Size.Width - this._fadeWidthIncrement;
            int newHeight = Size.Height - this._fadeHeightIncrement;
            /*
             * Are we beyond our bounds
             * decreasing going the wrong direction
             * increasing going the wrong direction
            */
            if (this._fadeWidthIncrement < 0 && newWidth > this._fadeSize.Width)
                newWidth = this._fadeSize.Width;
            // Clamps the last step so the size lands exactly on the target instead of passing it.
            if (this._fadeWidthIncrement > 0 && newWidth < this._fadeSize.Width)
                newWidth = this._fadeSize.Width;
            if (this._fadeHeightIncrement < 0 && newHeight > this._fadeSize.Height)
                newHeight = this._fadeSize.Height;
            if (this._fadeHeightIncrement > 0 && newHeight < this._fadeSize.Height)
                newHeight = this._fadeSize.Height;

            /*
             * Change our size to the new size
             * Relocate our ctrl
            */
            this.Size = new Size(newWidth, newHeight);
            Point pageLocation = new Point(0,0);
            // Top and Left keep the strip on the inner side, so the page is pushed out as the bar
            // shrinks. Example: content height 100 at height 60 puts the page at y = 60 - 20 - 100
            // = -60, clipping its upper part.
            if (Position == DockbarPosition.Top)
                pageLocation = new Point(0, newHeight - 20 - ContentSize.Height);
            if (Position == DockbarPosition.Left)
                pageLocation = new Point(newWidth - 20 - ContentSize.Width, 0);
            if (Position == DockbarPosition.Right)
                pageLocation = new Point(20, 0);
            if (Position == DockbarPosition.Bottom)
                pageLocation = new Point(0, 20);
            foreach (Control ctrl in this.Controls)
                ctrl.Location = pageLocation;

            /*
             * Do we have to stop?
            */
            if (newWidth == this._fadeSize.Width && newHeight == this._fadeSize.Height) {
                this._fadeTimer.Stop();
                if (this._fadeSize.Width == 0 || this._fadeSize.Height == 0)
                    Visible = false;
            }
        }

        private Size GetSize(FadeSize size) {
            switch (size) {
                case FadeSize.Hidden:
                    // Left and Right bars grow in width, the others in height. Example: content
                    // 200x100 on Bottom gives 200x0 hidden, 200x20 collapsed and 200x120 expanded.
                    if (Position == DockbarPosition.Left || Position == DockbarPosition.Right)
                        return new Size(0, ContentSize.Height);
                    else
                        return new Size(ContentSize.Width, 0);
                case FadeSize.Collapsed:
                    if (Position == DockbarPosition.Left || Position == DockbarPosition.Right)
                        return new Size(20, ContentSize.Height);
                    else
                        return new Size(ContentSize.Width, 20);
                case FadeSize.Expanded:
                    if (Position == DockbarPosition.Left || Position == DockbarPosition.Right)
                        return new Size(20 + ContentSize.Width, ContentSize.Height);
                    else
                        return new Size(ContentSize.Width, 20 + ContentSize.Height);
                default:
                    // Reached only with a value outside the three enum members.
                    throw new Exception("Invalid Size");
            }
        }

        private void Dockbar_Click(object sender, EventArgs e) {
            // Clicks during an animation are ignored, since Fade would drop the request anyway.
            if (this._fadeTimer != null && this._fadeTimer.Enabled)
                return;

            if (this.IsCollapsed())
                ExpandDockbar();
            else
                CollapseDockbar();
        }

        private void ctrl_SizeChanged(object sender, EventArgs e) {
            AdjustContentSize(sender as Control);
        }

        #endregion
        #region Members

        private enum FadeSize { 
            Hidden, 
            Collapsed, 
            Expanded };

        private bool _autoHide;
        /// <summary>
        /// Drives auto-hide: MouseLeave starts it, MouseEnter stops it.
        /// </summary>
        private System.Windows.Forms.Timer _autoHideTimer;
        private int _fadeWidthIncrement;
        private int _fadeHeightIncrement;
        /// <summary>
        /// Target size of the running animation, read by every tick to clamp and to decide when to
        /// stop.
        /// </summary>
        private Size _fadeSize;
        /// <summary>
        /// Created on the first Fade and reused; while Enabled, an animation is in progress.
        /// </summary>
        private System.Windows.Forms.Timer _fadeTimer;
        #endregion
    }
}
