/*
 * Plays a filter graph through CVmrBuilder in windowless mode, so the video is drawn into this
 * control's own window and not into a separate renderer window. Render rebuilds the builder with
 * windowless output and two streams, then gets the windowless control from the graph. When there
 * is video, it clips that control to this control's handle and records the native aspect before
 * positioning the video. Painting passes the control's device context to the renderer, and resizes
 * reposition the video. The parent form's LocationChanged is subscribed lazily from OnPaint and
 * unsubscribed on dispose.
 */
using System;
using System.Windows.Forms;
using PCLEDSPC;
using VMRLib;
using BraviVia.QUASL;
using QuartzTypeLib;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace LORRETOR.DSPC.Facade.Adapter
{
    class VmrBuilderWindowless : AbstractWindowless, IGraphRender , IOsdManager
    {
        private EventHandler _osdObjectChanged;
        private IGraphObject graphObject;
        private CVmrBuilder vmrBuilder;
        /// <summary>
        /// The form whose LocationChanged is subscribed. It is compared with ParentForm on each
        /// paint, so a control moved to another form follows the new form.
        /// </summary>
        private Control parentForm = null;
        private bool deinterlacingVmr = false;

        public VmrBuilderWindowless(IGraphObject aGraph)
        {
            graphObject = aGraph;
            InitializeControlWindow();
        }

        public event EventHandler OsdObjectChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _osdObjectChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _osdObjectChanged -= value;
            }
        }

        public object OsdObject
        {
            get { throw new NotSupportedException("OSD is not supported in this mode."); }
        }

        public int OsdObjectId
        {
            get { throw new NotSupportedException("OSD is not supported in this mode."); }
        }

        public bool Snapshot(string filename)
        {
            throw new NotSupportedException("Snapshot is not supported in this mode.");
        }

        public double OsdTransparency
        {
            set { }
        }

        public Control Window
        {
            get { return this;}
        }

        public bool Deinterlacing
        {
            get
            {
                return deinterlacingVmr;
            }
            set
            {

                deinterlacingVmr = value;
            }
        }

        /// <summary>
        /// Same teardown as the windowed builder, but no window is hidden because none exists in
        /// this mode.
        /// </summary>
        public void DestroyRender()
        {
            if (vmrBuilder == null)
                return;

            try
            {
                vmrBuilder.Backout();
                vmrBuilder = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception e)
            {
                PTrace.D2("Error when triung to destroy VmrBuilder object. Exception: " + e);
                return;
            }
        }

        /// <summary>
        /// Renders the video.
        /// </summary>
        /// <param name="videoPin">The video pin, can be null.</param>
        /// <param name="audioPin">The audio pin, can be null.</param>
        public void Render(IPin videoPin, IPin audioPin)
        {
            PTrace.D2("Render - was called");

            DestroyRender(); // first destroy the previous reander chain
            CreateVmrBuilder();  // ... and create a new one

            if (videoPin != null)
            {
                vmrBuilder.Deinterlacing = Deinterlacing;
            }

            if (audioPin != null)
                vmrBuilder.AudioResampling = true; // supports audio resampling

            vmrBuilder.NumberOfStreams = 2;
            vmrBuilder.WindowLess = true;

            vmrBuilder.Render(videoPin, audioPin, graphObject.GraphBuilder);

            // windowLess is set even without a video pin. The clipping window, aspect and position
            // are set only when video was rendered.
            windowLess = FindWindowlessControl(graphObject.GraphBuilder);
            windowLess.SetAspectRatioMode(0);

            if (videoPin != null)
            {
                windowLess.SetVideoClippingWindow(Handle);
                aspectRatio = GetNativeAspect();

                PTrace.D2("Started to render");
                UpdateVideoPosition();
            }
        }

        public void RenderAudio(IPin audioPin)
        {
            PTrace.D2("RenderAudio - was called");
        }

        public void RenderVideo(IPin videoPin)
        {
            PTrace.D2("RenderVideo - was called");
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            PTrace.D2("New size" + Size);
            UpdateVideoPosition();
        }

        /// <summary>
        /// The subscription is checked here and not in the constructor, because ParentForm is null
        /// until the control is placed on a form.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Repaint(e.Graphics);

            if (parentForm != ParentForm)
                SubscribeParentFormLocationChanged();
        }

        /// <summary>
        /// Removes the handler so the form's event no longer references this control after
        /// disposal.
        /// </summary>
        protected override void Dispose(bool userDisposing)
        {
            base.Dispose(userDisposing);

            if (parentForm == null)
                return;

            parentForm.LocationChanged -= parentLocationChanged;
        }

        /// <summary>
        /// Used when no paint event supplies a Graphics; the temporary Graphics is disposed after
        /// the repaint.
        /// </summary>
        protected override void Repaint()
        {
            if (windowLess == null) 
                return;

            using (Graphics graphics = CreateGraphics())
            {
                Repaint(graphics);
            }
        }

        private void Repaint(Graphics graphics)
        {
            if (windowLess == null)
                return;

            // GetHdc and ReleaseHdc must pair. The finally releases the device context even if
            // RepaintVideo throws, since the Graphics cannot be used while the context is held.
            IntPtr hdc = graphics.GetHdc();
            try
            {
                windowLess.RepaintVideo(Window.Handle, hdc);
            }
            finally
            {
                graphics.ReleaseHdc(hdc);
            }
        }

        /// <summary>
        /// Moves the handler from the previously tracked form to the current one, so this method
        /// leaves it on one form only. It does nothing when the control has no form.
        /// </summary>
        private void SubscribeParentFormLocationChanged()
        {
            PTrace.D2("WindowHolder::SubscribeParentFormLocationChanged");
            if (ParentForm == null)
                return;

            if (parentForm != null)
                parentForm.LocationChanged -= parentLocationChanged;

            parentForm = ParentForm;
            parentForm.LocationChanged += parentLocationChanged;
        }

        /// <summary>
        /// A failure is logged and rethrown as NotInstalledDscpException, which propagates out of
        /// Render.
        /// </summary>
        private void CreateVmrBuilder()
        {
            try
            {
                vmrBuilder = new CVmrBuilder();
                vmrBuilder.VmrVersion = 7;
            }
            catch (Exception e)
            {
                PTrace.D2("The elreno VmrBuilder is not installed on this computer! Exception=" + e);
                throw new NotInstalledDscpException(e);
            }
        }
    }
}
