/*
 * Plays a filter graph through a CVmrBuilder set to VMR version 7, shown in a WinForms control
 * that fills its parent. Render discards any previous builder and creates a new one. It applies
 * the stored deinterlacing flag and audio resampling, then lets the builder connect the video and
 * audio pins into the graph. Afterwards the renderer window is hidden, reattached as a child of
 * this control, and kept centered at AspectRatio on every resize or move. RenderAudio and
 * RenderVideo only log, and the OSD and snapshot members throw NotSupportedException.
 */
using System;
using PCLEDSPC;
using VMRLib;
using BraviVia.QUASL;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Drawing;
namespace LORRETOR.DSPC.Facade.Adapter
{
    /// <summary>
    /// Thrown when the player chain component cannot be created; the inner exception is kept and
    /// also written into the message.
    /// </summary>
    public class NotInstalledDscpException : Exception
    {
        public NotInstalledDscpException(Exception innerException)
            : base("The PMC3 player chain is not installed on this computer! Exception=" + innerException, innerException)
        {
        }
    }

    internal class VmrBuilderWindowed : UserControl, IGraphRender, IOsdManager 
    {
        private EventHandler _osdObjectChanged;
        private IGraphObject graphObject;
        /// <summary>
        /// Builder for the current render chain. It is null before the first Render and after a
        /// successful DestroyRender.
        /// </summary>
        private CVmrBuilder vmrBuilder;
        /// <summary>
        /// Only stored here; the builder receives it on the next Render that has a video pin.
        /// </summary>
        private bool deinterlacingVmr = false;
        private double aspectRatio = 0; // Keep 0. If the height will be 0, mean's the user doesn't set the value.
        public VmrBuilderWindowed(IGraphObject aGraph)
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
                return deinterlacingVmr;
            }
            set
            {
                deinterlacingVmr = value;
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
                // Unlike in Vmr9Windowed, setting the ratio does not lay out the window again; the
                // value is used on the next resize or move.
                aspectRatio = value;
            }
        }

        /// <summary>
        /// The renderer window is hidden and detached before the builder's chain is backed out.
        /// </summary>
        public void DestroyRender()
        {
            HideRenderWindow();
            DestroyVmrBuilder();
        }
        
        public void Render(IPin videoPin, IPin audioPin) // videoPin, and the audioPin is also can be null.
        {
            PTrace.D2("Render - was called");

            DestroyRender(); // first destroy the previous reander chain
            CreateVmrBuilder();  // ... and create a new one

            // If CreateVmrBuilder throws, Render stops before touching the graph, and the caller
            // gets NotInstalledDscpException.
            if (videoPin != null)
            {
                vmrBuilder.Deinterlacing = Deinterlacing; // sets deinterlacing mode
                vmrBuilder.SetAspectRatioMode(1); // we distort the native aspect ratio
            }

            if (audioPin != null)
                vmrBuilder.AudioResampling = true; // supports audio resampling

            vmrBuilder.Render(videoPin, audioPin, graphObject.GraphBuilder);

            DspcObject.DoEvents();
            // The window is hidden and detached, then ResizeWindow reattaches it, so its placement
            // matches the control's current size.
            HideRenderWindow();
            ResizeWindow();
        }

        /// <summary>
        /// Only logs; Render connects both pins in one builder call.
        /// </summary>
        public void RenderAudio(IPin audioPin)
        {
            PTrace.D2("RenderAudio - was called");
        }

        public void RenderVideo(IPin videoPin)
        {
            PTrace.D2("RenderVideo - was called");
        }

        /// <summary>
        /// The layout is also redone when the control moves, not only when it resizes.
        /// </summary>
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            ResizeWindow();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ResizeWindow();
        }

        #region Private Functions

        private void InitializeControlWindow()
        {
            Text = "PMC3: " + GetType().Name;
            BackColor = Color.Black;
            Dock = DockStyle.Fill;
            SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// Uses the same fit as Vmr9Windowed, full height unless that makes the picture too wide.
        /// For example, 16/9 in a 640x480 control gives 853 &gt; 640, so the window is 640x360 at
        /// Top 60. The video window also gets the application's product name as its caption.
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
                double controlHeight = (double)Window.Height;
                double controlAspecRatio = AspectRatio;
                double controlWidth = controlAspecRatio * controlHeight;

                if (controlWidth > Width)
                {
                    controlWidth = (double)Window.Width;
                    controlHeight = (1 / controlAspecRatio) * controlWidth;
                }

                int windowWidth = (int)controlWidth;
                int windowHeight = (int)controlHeight;

                graphBuilder.MessageDrain = Window.Handle.ToInt32();
                graphBuilder.Owner = Window.Handle.ToInt32();
                graphBuilder.Top = ((Window.Height - windowHeight) / 2); // the window should be centered
                graphBuilder.Left = ((Window.Width - windowWidth) / 2); // the window should be centered
                graphBuilder.Width = windowWidth;
                graphBuilder.Height = windowHeight;
                graphBuilder.WindowStyle = DSConst.WS_CHILD | DSConst.WS_CLIPCHILDREN | DSConst.WS_CLIPSIBLINGS;
                graphBuilder.Visible = DSConst.OATRUE;
                graphBuilder.Caption = Application.ProductName;
            }
            catch (Exception e)
            {
                PTrace.D2("An error was occured during resizing window. Exception=" + e);
            }
            // End: Resize window
        }

        /// <summary>
        /// Also switches the builder's aspect mode. The mode is chosen from AspectRatio before it
        /// is computed, so the first resize after a reset to 0 passes 1 and later resizes pass 0.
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

            if (vmrBuilder != null) // VRM7 not fully capable of maintain the aspect ratio correctly, we ourself has to do it
                vmrBuilder.SetAspectRatioMode(AspectRatio == 0 ? 1 : 0);

            if (AspectRatio == 0)
            {
                int aspectRatioWidth, aspectRatioHeight;
                try
                {
                    graphBuilder.GetPreferredAspectRatio(out aspectRatioWidth, out aspectRatioHeight);
                }
                catch (Exception e )
                {
                    aspectRatioWidth = videoWidth;
                    aspectRatioHeight = videoHeight;
                    PTrace.D2("GetPreferredAspectRatio failed, so we used the aspectRation=withe/height. Exception: " + e);
                }
                graphBuilder = null;

                // This setter has no side effect, so the calling ResizeWindow continues directly
                // with the new value.
                AspectRatio = aspectRatioWidth / (double)aspectRatioHeight;
            }
        }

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
                graphBuilder.AutoShow = DSConst.OAFALSE; // fix this for none-activated show they self. (dispose was called after the program was exit)
                graphBuilder.Owner = 0; // fix this for none-activated show they self. (dispose was called after the program was exit)
                graphBuilder.MessageDrain = 0;
            }
            catch (Exception e)
            {
                PTrace.D2("An error was occured when tring to hiding direct show rendere window. Exception: " + e);
            }
        }

        /// <summary>
        /// Any failure creating the builder or setting its version is logged and rethrown as
        /// NotInstalledDscpException, which propagates out of Render.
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

        /// <summary>
        /// Backs out the builder's chain, releases it and forces finalizers to run. If Backout
        /// throws, the error is only logged and vmrBuilder keeps the old instance until the next
        /// CreateVmrBuilder replaces it.
        /// </summary>
        private void DestroyVmrBuilder()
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
        #endregion
    }
}
