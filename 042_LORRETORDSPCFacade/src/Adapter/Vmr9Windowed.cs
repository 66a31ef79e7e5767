/*
 * Hosts the Video Mixing Renderer 9 in a WinForms control that fills its parent, and serves as the
 * graph renderer and OSD manager for one filter graph. Render removes any earlier renderer and
 * adds a fresh VMR-9 filter. It lets the graph builder render the video and audio pins, then hides
 * the renderer's video window and reattaches it inside this control. Every resize, and every
 * AspectRatio change, recomputes a letterboxed rectangle and centers the video window in it
 * through IVideoWindow. The OSD and snapshot members throw NotSupportedException, while
 * deinterlacing and OSD transparency values are accepted and ignored.
 */
using System;
using PCLEDSPC;
using BraviVia.QUASL;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Drawing;

namespace LORRETOR.DSPC.Facade.Adapter
{
    internal class Vmr9Windowed : UserControl, IGraphRender, IOsdManager
    {
        private EventHandler _osdObjectChanged;
        private IGraphObject graphObject;
        private IBaseFilter vmr9Filter;
        /// <summary>
        /// Width divided by height of the shown picture. Zero means no ratio is known yet, so the
        /// next resize asks the renderer for one; a nonzero value stays until a caller sets
        /// AspectRatio back to 0.
        /// </summary>
        private double aspectRatio = 0; // Keep 0. If the height will be 0, mean's the user doesn't set the value.

        /// <summary>
        /// A null graph is rejected because every render and resize step reads its GraphBuilder.
        /// </summary>
        public Vmr9Windowed(IGraphObject aGraph)
        {
            if (aGraph == null)
                throw new ArgumentNullException("aGraph");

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
            get { return this; }
        }

        public bool Deinterlacing
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public double AspectRatio
        {
            get
            {
                return aspectRatio;
            }
            set
            {
                // Setting the ratio lays out the video window again at once. CalculateAspectRatio
                // also assigns through this setter, which causes one nested ResizeWindow; when the
                // computed ratio is nonzero, that nested call does not compute it again.
                aspectRatio = value;
                ResizeWindow();
            }
        }

        /// <summary>
        /// Removes the current VMR-9 filter from the graph and drops the reference. Forcing a
        /// collection and waiting for finalizers releases COM wrappers that are no longer
        /// referenced now instead of later. Failures are only logged, and if RemoveFilter throws,
        /// vmr9Filter keeps its old value.
        /// </summary>
        public void DestroyRender()
        {
            if (vmr9Filter != null)
            {
                try
                {
                    graphObject.GraphBuilder.RemoveFilter(vmr9Filter);
                    vmr9Filter = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                catch (Exception e)
                {
                    PTrace.DERR("An error was occurred when destroing the vmr9 filter object! Exception=" + e);
                }
            }
        }

        /// <summary>
        /// Video goes first because RenderVideo rebuilds the renderer filter. Rendering exceptions
        /// are logged, not thrown. The renderer window is then hidden and detached, and
        /// ResizeWindow reattaches it to this control, sizes it and shows it.
        /// </summary>
        public void Render(IPin videoPin, IPin audioPin) // videoPin, and the audioPin is also can be null.
        {
            PTrace.D2("Render graph...");

            RenderVideo(videoPin);
            RenderAudio(audioPin);

            DspcObject.DoEvents();
            HideRenderWindow();
            ResizeWindow();
        }

        public void RenderAudio(IPin audioPin)
        {
            PTrace.D2("Render audioPin...");

            try
            {
                graphObject.GraphBuilder.Render(audioPin);
            }
            catch (Exception e)
            {
                PTrace.D2("Exception=" + e);
            }
        }

        public void RenderVideo(IPin videoPin)
        {
            PTrace.D2("Render videoPin...");

            // An earlier filter is always removed first, so a null video pin leaves the graph
            // without a VMR-9 filter.
            DestroyRender();

            if (videoPin != null)
            {
                // The filter is added before Render so the graph builder can connect the video pin
                // to it. Exceptions from creating or adding it are outside the try and propagate
                // to the caller.
                CreateVmr9Filter();

                try
                {
                    graphObject.GraphBuilder.Render(videoPin);
                    DspcObject.DoEvents();
                    ResizeWindow();
                }
                catch (Exception e)
                {
                    PTrace.D2("Exception=" + e);
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ResizeWindow();
        }

        private void CreateVmr9Filter()
        {
            Type typeVmr9 = Type.GetTypeFromCLSID(DSConst.VideoMixingRenderer9);

            vmr9Filter = (IBaseFilter)Activator.CreateInstance(typeVmr9);
            graphObject.GraphBuilder.AddFilter(vmr9Filter, "Video Mixing Renderer 9");
        }

        private void InitializeControlWindow()
        {
            // The black background fills the bars left around the centered video window.
            // CreateControl makes the handle exist, because ResizeWindow gives that handle to the
            // renderer as owner.
            this.Text = "PMC3: " + GetType().Name;
            this.BackColor = Color.Black;
            this.Dock = DockStyle.Fill;
            SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
         
            CreateControl();
        }

        /// <summary>
        /// Fits the video at AspectRatio by using full height first, then full width if that is too
        /// wide. For a 500x480 control at 4/3, the width 640 exceeds 500, so the window is 500x375
        /// with Top (480-375)/2 = 52 and Left 0. For a 1000x480 control the window is 640x480 with
        /// Left 180.
        /// </summary>
        private void ResizeWindow()
        {
            // Start: Resize window
            var graphBuilder = graphObject.GraphBuilder as QuartzTypeLib.IVideoWindow;
            if (graphBuilder == null)
            {
                PTrace.D2("The graph builder doesn't support IVideoWindow, yet!");
                return;
            }

            try
            {
                CalculateAspectRatio();
                double controlAspecRatio = AspectRatio;
                double controlHeight = Height;
                double controlWidth = controlAspecRatio * controlHeight;

                if (controlWidth > Width)
                {
                    controlWidth = Width;
                    controlHeight = (1 / controlAspecRatio) * controlWidth;
                }

                int windowWidth = (int)controlWidth;
                int windowHeight = (int)controlHeight;

                // Messages from the video window are forwarded to this control, and the control
                // becomes its owner window.
                graphBuilder.MessageDrain = Handle.ToInt32();
                graphBuilder.Owner = Handle.ToInt32();
                graphBuilder.Top = ((Height - windowHeight) / 2); // the window should be centered
                graphBuilder.Left = ((Width - windowWidth) / 2); // the window should be centered
                graphBuilder.Width = windowWidth;
                graphBuilder.Height = windowHeight;
                graphBuilder.WindowStyle = DSConst.WS_CHILD | DSConst.WS_CLIPCHILDREN | DSConst.WS_CLIPSIBLINGS;
                graphBuilder.Visible = DSConst.OATRUE;
            }
            catch (Exception e)
            {
                PTrace.D2("An error was occured during resizing window. Exception=" + e);
                return;
            }
            // End: Resize window
        }

        /// <summary>
        /// Fills in AspectRatio only while it is 0. It prefers the renderer's preferred ratio and
        /// falls back to the native video size if that call throws; for example, 720x576 gives
        /// 1.25. An exception from GetVideoSize propagates to ResizeWindow's catch.
        /// </summary>
        private void CalculateAspectRatio()
        {
            var graphBuilder = graphObject.GraphBuilder as QuartzTypeLib.IBasicVideo2;
            if (graphBuilder == null)
            {
                PTrace.D2("The graph builder doesn't support IBasicVideo2, yet!");
                return;
            }
            int videoWidth = 0, videoHeight = 0;
            graphBuilder.GetVideoSize(out videoWidth, out videoHeight);
            Console.WriteLine(String.Format("VideoSize: {0}x{1}", videoWidth, videoHeight));

            if (AspectRatio == 0)
            {
                int aspectRatioWidth, aspectRatioHeight;
                try
                {
                    graphBuilder.GetPreferredAspectRatio(out aspectRatioWidth, out aspectRatioHeight);
                    Console.WriteLine(String.Format("AspectRatio: {0}x{1}", aspectRatioWidth, aspectRatioHeight));
                }
                catch (Exception e)
                {
                    aspectRatioWidth = videoWidth;
                    aspectRatioHeight = videoHeight;
                    PTrace.D2("GetPreferredAspectRatio failed, so we used the aspectRation=withe/height. Exception: " + e);
                }
                graphBuilder = null;

                AspectRatio = aspectRatioWidth / (double)aspectRatioHeight;
            }
        }

        /// <summary>
        /// Hides the renderer window, turns off its automatic showing and clears its owner and
        /// message drain, so it stays hidden until ResizeWindow reattaches it.
        /// </summary>
        private void HideRenderWindow()
        {
            var graphBuilder = graphObject.GraphBuilder as QuartzTypeLib.IVideoWindow;
            if (graphBuilder == null)
            {
                PTrace.D2("The graph builder doesn't support IVideoWindow, yet!");
                return;
            }

            try
            {
                graphBuilder.Visible = DSConst.OAFALSE;
                graphBuilder.AutoShow = DSConst.OAFALSE;
                graphBuilder.Owner = 0;
                graphBuilder.MessageDrain = 0;
            }
            catch (Exception e)
            {
                PTrace.D2("An error was occured when tring to hiding direct show rendere window. Exception: " + e);
            }
        }
    }
}
