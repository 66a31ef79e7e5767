/*
 * Scales a control's children in proportion to the control's size. SetStandardSize records the
 * control's size and each child's bounds as the baseline, and Rescale sets each child's bounds
 * from that record, multiplied by the width and height ratios. In smooth mode a snapshot panel
 * covers the control during a burst of resizes. Each rescale restarts a short timer, and when
 * resizing stops the tick hides the panel and frees its image. Adding or removing a child in
 * rescale mode records a new baseline. Dispose unhooks the events and releases the timer and the
 * panel image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;


namespace Elreno.Spezi.Controls
{
    public class Rescaler
    {
        /// <summary>
        /// Instance of the realted control
        /// </summary>
        private Control theControl = null;
        /// <summary>
        /// This stays Empty until SetStandardSize runs, and Rescale returns false while it is
        /// Empty.
        /// </summary>
        private SizeF originalSize;
        /// <summary>
        /// This area is cut out of the snapshot panel's region, so the control stays visible
        /// through it during a smooth resize.
        /// </summary>
        private Rectangle excludeRect;
        /// <summary>
        /// Maps each child control to its baseline bounds as a RectangleF.
        /// </summary>
        private System.Collections.Hashtable childrenSizes;
        private System.Windows.Forms.Timer resizeTimer;
        /// <summary>
        /// The panel is created on the first smooth resize and reused afterwards. It is hidden, not
        /// destroyed, between bursts.
        /// </summary>
        private GalrozaPanel rescale_panel;
        /// <summary>
        /// This is true during a smooth-resize burst, so the panel is shown and brought to front
        /// only on the first step. OnAfterResize clears it.
        /// </summary>
        private bool rescalingPanel;
        #region Properties
        private bool rescaleMode;
        [Category("Contoso"), DefaultValue(false)]
        public bool SmoothResize
        {
            get { return smoothResize; }
            set { smoothResize = value; }
        }
        [Category("Contoso"), ]
        public bool RescaleMode
        {
            get { return rescaleMode; }
            set
            {
                // Switching the mode on takes the current layout as the baseline. Switching it off
                // keeps the old baseline.
                rescaleMode = value;
                if (rescaleMode)
                {
                    SetStandardSize();
                }
            }
        }
        bool smoothResize;
        public Rectangle ExcludeRectangle
        {
            get { return excludeRect; }
            set
            {
                excludeRect = value;

                theControl.Invalidate();
            }
        }
        #endregion
        #region Constructor
        public Rescaler(Control aControl)
        {
            rescaleMode = false;
            smoothResize = false;
            originalSize = SizeF.Empty;
            childrenSizes = new Hashtable(100);
            rescalingPanel = false;
            excludeRect = Rectangle.Empty;
            resizeTimer = new System.Windows.Forms.Timer();
            // The tick fires once resizing has paused for 385 ms.
            resizeTimer.Interval = 385;
            resizeTimer.Stop();
            resizeTimer.Tick += new EventHandler(OnAfterResize);
            theControl = aControl;
            theControl.ControlAdded += new ControlEventHandler(OnControlAdded);
            theControl.ControlRemoved += new ControlEventHandler(OnControlRemoved);

        }
        #endregion
        /// <summary>
        /// This member is used to register the current size of the related control
        /// as the original size. All rescaling is relative to the original size.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void SetStandardSize()
        {
            // Each call replaces the whole baseline, so later rescales are relative to this
            // moment's sizes.
            originalSize = (SizeF)theControl.Size;

            childrenSizes.Clear();
            foreach (Control c in theControl.Controls)
            {
                RectangleF rect = new RectangleF(c.Location, c.Size);
                childrenSizes.Add(c, rect);
            }
        }

        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public bool Rescale()
        {
            // Rescale does nothing when the mode is off, no baseline exists, or the control has
            // zero width or height.
            if (!rescaleMode || originalSize.IsEmpty || theControl.Width == 0 || theControl.Height == 0)
            {
                return false;
            }
            theControl.SuspendLayout();
            
            // Example: with a 200x100 baseline and a current size of 300x150, both ratios are 1.5.
            double scale_w = (double)theControl.Size.Width / (double)originalSize.Width;
            double scale_h = (double)theControl.Size.Height / (double)originalSize.Height;

            

            if (smoothResize)
                SmoothRescale(scale_w, scale_h);
            else
                SimpleRescale(scale_w, scale_h);

            // Layout was suspended for the child updates and is resumed here, after they all
            // finish.
            theControl.ResumeLayout();
            theControl.Invalidate();
            return true;
        }
        /// <summary>
        /// Desctructor
        /// </summary>
        public void Dispose()
        {
            if (theControl != null)
            {
                // Removing a new delegate works because delegates compare equal when their target
                // and method match.
                theControl.ControlRemoved -= new ControlEventHandler(OnControlRemoved);
                theControl.ControlAdded -= new ControlEventHandler(OnControlAdded);
                theControl = null;
            }
            if (resizeTimer != null)
            {
                resizeTimer.Tick -= new EventHandler(OnAfterResize);
                resizeTimer.Dispose();
                resizeTimer = null;
            }

            if (rescale_panel != null)
            {
                CleanupRescalePanel();
                rescale_panel = null;
            }

        }
        #region Event Handlers
        /// <summary>
        /// Handler for ControlAdded event.
        /// If in rescale mode, register the current sizes as the standard sizes. Else do nothing.
        /// </summary>
        /// <param name="sender">object that holds this handler</param>
        /// <param name="e">The EventArgs that may contain additional event parameters.</param>
        private void OnControlAdded(Object sender, ControlEventArgs e)
        {
            if (RescaleMode)
                SetStandardSize();
        }
        /// <summary>
        /// Handler for ControlRemoved event.
        /// If in rescale mode, register the current sizes as the standard sizes. Else do nothing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnControlRemoved(Object sender, ControlEventArgs e)
        {
            if (RescaleMode)
                SetStandardSize();
            
        }
        
        private void OnAfterResize(Object sender, EventArgs e)
        {
            // Stopping the timer makes the tick run once per burst; the next SmoothRescale starts
            // it again.
            resizeTimer.Stop();
            rescalingPanel = false;
            if (rescale_panel != null)
            {
                // The panel is kept for reuse; only its background image is disposed.
                rescale_panel.Hide();
                rescale_panel.SendToBack();
                CleanupRescalePanel();
            }
        }
        #endregion

        #region Soft resizing

        private GalrozaPanel CreateRescalePanel()
        {
            // This local variable hides the field of the same name. The caller stores the result.
            GalrozaPanel rescale_panel = new GalrozaPanel();
            rescale_panel.DrawParentBackground = false;
            rescale_panel.Location = theControl.Location;
            rescale_panel.Size = theControl.Size;

            rescale_panel.RescaleMode = false;
            rescale_panel.BackColor = theControl.BackColor;
            // The panel is a sibling of the control in the same parent, at the same location and
            // brought to front, so it covers the control.
            rescale_panel.Parent = theControl.Parent;
            rescale_panel.Show();
            rescale_panel.BringToFront();

            return rescale_panel;
        }

        private void CleanupRescalePanel()
        {
            if (rescale_panel == null)
                return;
            Image imgTemp = rescale_panel.BackgroundImage;
            rescale_panel.BackgroundImage = null;
            if (imgTemp != null)
            {
                imgTemp.Dispose();
                imgTemp = null;
            }
        }

        private void SmoothRescale(double scale_w, double scale_h)
        {
            // The panel is shown only at the start of a burst and only while the control is
            // visible.
            if (!rescalingPanel && theControl.Visible)
            {
                if (rescale_panel == null)
                    rescale_panel = CreateRescalePanel();
                else
                {
                    rescale_panel.BringToFront();
                    rescale_panel.Show();
                }
            }
            
            // Keep up with the current width and height changes

            if (rescale_panel != null)
                rescale_panel.Size = theControl.Size;
            rescalingPanel = true;

            // Stopping and later restarting the timer delays the tick by a full interval after
            // each resize step.
            resizeTimer.Stop();

            SimpleRescale(scale_w, scale_h);

            if (rescale_panel != null && theControl.Visible)
            {
                // The snapshot comes from the control's own IOfflineDrawControl.Draw at the new
                // size. The control must implement that interface, or the `as` cast yields null
                // and the call throws.
                Bitmap img = new Bitmap(theControl.Width, theControl.Height);
                using (Graphics gRes = Graphics.FromImage(img))
                {
                    (theControl as IOfflineDrawControl).Draw(gRes);
                }
                if (!excludeRect.IsEmpty)
                {
                    // The old region is disposed before it is replaced.
                    if (rescale_panel.Region != null)
                        rescale_panel.Region.Dispose();
                    Region panelRegion = new Region(theControl.ClientRectangle);
                    panelRegion.Exclude(excludeRect);
                    rescale_panel.Region = panelRegion;
                }
                // The new snapshot is set before the old image is disposed, so the panel never
                // holds a disposed image.
                Image imgTemp = rescale_panel.BackgroundImage;
                rescale_panel.BackgroundImage = img;
                if (imgTemp != null) imgTemp.Dispose();
                
            }
            resizeTimer.Start();
        }

        private void SimpleRescale(double scale_w, double scale_h)
        {
            // DrawFlag is switched off while a child's bounds change and switched back on
            // afterwards.
            foreach (Control c in theControl.Controls)
            {
                GalrozaControlBase pc = c as GalrozaControlBase;
                if (pc != null)
                    pc.DrawFlag = false;

                if (!(c is GalrozaOSDPanel))
                {
                    // Every child that is not a GalrozaOSDPanel must have a baseline entry. A
                    // missing key yields null, and unboxing null to RectangleF throws.
                    RectangleF rect = (RectangleF)childrenSizes[c];

                    // Floor on position and Ceiling on size make children grow to cover gaps.
                    // Example at 1.5: (10, 10, 25, 25) becomes (15, 15, 38, 38).
                    c.SetBounds((int)Math.Floor(rect.Left * scale_w),
                                    (int)Math.Floor(rect.Top * scale_h),
                                    (int)Math.Ceiling(rect.Width * scale_w),
                                    (int)Math.Ceiling(rect.Height * scale_h));
                    
                    if (pc != null)
                        pc.DrawFlag = true;
                }

            }
        }
        #endregion
    }
}
