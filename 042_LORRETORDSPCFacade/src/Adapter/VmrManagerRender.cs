/*
 * Hosts video in a Windows Forms control by driving a COM video-renderer manager through numeric
 * parameter keys. Render discards any earlier manager and creates a new one. It then sets the
 * manager's state, video processors and renderers, renders the given pins into the graph, binds
 * the windowless control, reads the manager id and raises OsdObjectChanged. Painting and resizing
 * pass the window handle to the manager and black out the padding bands. Snapshot captures a frame
 * through the manager id into a JPEG file, and DestroyRender backs the manager out.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

using CODEC.VRBox;
using Lorretor=BraviVia.PMC;
using LORRETOR.Logging;
using LORRETOR.DSPC.Facade.Players;


namespace LORRETOR.DSPC.Facade.Adapter
{
	internal class VmrManagerRender : AbstractWindowless, IGraphRender, IOsdManager
	{
		/// <summary>
		/// Keys for the manager's IGetSetParam calls; the constants after this block are the values
		/// written under them.
		/// </summary>
		private const int VRM_PARAM_MANAGER_ID = 196608;
		private const int VRM_PARAM_OBJECT_HWND_0 = 196609;
		private const int VRM_PARAM_STATE = 196610;
		private const int VRM_PARAM_NUM_VR = 196611;
		private const int VRM_PARAM_VR_0 = 196612;
		private const int VRM_PARAM_VP_0 = 196613;
		private const int VRM_PARAM_VP_0_MODE = 196614;
		private const int VRM_PARAM_REPAINT = 196615;
		private const int VRM_PARAM_VP_LAST = 196619;
		private const int VRM_PARAM_VST_ACTIVE = 196864;
		private const int VRM_PARAM_OBJECT_COLORKEY_0 = 196866;
		private const int VRM_PARAM_OMO_TRANSPARENT = 196867;

		private const int VRSTATE_DEFAULT = 7;
		private const int VP_DEINTERLACER = 1;
		private const int VP_DECODER = 3;
		private const int VP_HW_DEINTERLACER = 4;
		private const int VP_MODE_BOUNDARY_AWARE = 1;
		private const int VP_MODE_NON_BOUNDARY = -1;
		private const int VR_VMR9 = 2;
		private const int VR_COUNT = 2;

		[DllImport("gdi32.dll")]
		private static extern bool DeleteObject(IntPtr hObject);

		public event EventHandler OsdObjectChanged
		{
			add
			{
				this.osdObjectChanged += value;
			}
			remove
			{
				this.osdObjectChanged -= value;
			}
		}

		private static ILogger logger = LORRETOR.Logging.Logger.GetLogger( typeof(VmrManagerRender) );

		private EventHandler osdObjectChanged;

		private IGraphObject graphObject;

		private Control parentForm;

		private VRManager vrManager;
		private int managerId;

		private Rectangle destRect;

		private double osdTransparency = 0.5d;
		
		private bool deinterlacingVmr = false;
		
		public object OsdObject
		{
			get { return this.vrManager; }
		}
		
		public int OsdObjectId
		{
			get { return this.managerId; }
		}

		public double OsdTransparency
		{
			set
			{
				this.osdTransparency = value;
			}
		}

		public Control Window
		{
			get { return this; }
		}
		
		public bool Deinterlacing
		{
			get { return this.deinterlacingVmr; }
			set { this.deinterlacingVmr = value; }
		}
		
		#region Constructor and disposal

		public VmrManagerRender(IGraphObject aGraph)
		{
			this.graphObject = aGraph;

			InitializeControlWindow();
		}

		#endregion

		public void DestroyRender()
		{
			// stop the VRManager
			if (null != this.vrManager)
			{
				try
				{
					((IVRConfig)this.vrManager).Backout();
				}
				catch (Exception e)
				{
					logger.Error("vrManager.Backout() failed with: ", e);
					// Rethrowing skips the null assignment below, so vrManager still refers to the
					// manager that failed to back out.
					throw e;
				}
			}
			this.vrManager = null;
		}

		public void Render(PCLEDSPC.IPin videoPin, PCLEDSPC.IPin audioPin)
		{
			logger.Debug( "Try to render pins..." );

			// An earlier manager is backed out before the field is replaced by a new instance.
			if (null != this.vrManager)
				((IVRConfig)this.vrManager).Backout();

			// create VRM instance
			try
			{
				// VMR9 need to have a certain current directory else on some machines VMR won't work
				Directory.SetCurrentDirectory(Application.StartupPath);
				vrManager = new VRManagerClass();
			}
			catch (COMException e)
			{
				logger.Error( "Error instantiating VRManagerClass", e );
				throw new DspcException( e );
			}
			catch (Exception e)
			{
				logger.Error( "Error instantiating VRManagerClass. Please check its dependencies. Current directory is " + Directory.GetCurrentDirectory(), e );
				throw new DspcException( e );
			}

			// by default, activate the manager
			((IGetSetParam)this.vrManager).set_lParam(VRM_PARAM_STATE, VRSTATE_DEFAULT);

			((IGetSetParam)this.vrManager).set_lParam(VRM_PARAM_VST_ACTIVE, 0);
			
			// select video processors
			if (null != videoPin)	// means that we are using a video processor
			{

				// The setting is read again on every render, with false passed as the default.
				bool hwAccel = Lorretor.PMCSettingsManager.PmcSettingsManager.GetInstance().GetPropertyAsBool("General.UseHardwareAccel", false);

				// With deinterlacing on, the hardware or software deinterlacer is chosen in
				// boundary-aware mode. With it off, the decoder processor is chosen whatever the
				// hardware setting, in non-boundary mode.
				if (Deinterlacing)
				{
					logger.Debug("Deinterlace ON");

					if(hwAccel)
					((IGetSetParam)this.vrManager).set_lParam(VRM_PARAM_VP_0, VP_HW_DEINTERLACER);
					else
					((IGetSetParam)this.vrManager).set_lParam(VRM_PARAM_VP_0, VP_DEINTERLACER);

					((IGetSetParam)this.vrManager).set_lParam(VRM_PARAM_VP_0_MODE, VP_MODE_BOUNDARY_AWARE);
				}
				else
				{
					logger.Debug("Deinterlace OFF");

					if(hwAccel)
					((IGetSetParam)this.vrManager).set_lParam(VRM_PARAM_VP_0, VP_DECODER);
					else
					((IGetSetParam)this.vrManager).set_lParam(VRM_PARAM_VP_0, VP_DECODER);

					((IGetSetParam)this.vrManager).set_lParam(VRM_PARAM_VP_0_MODE, VP_MODE_NON_BOUNDARY);

				}
				// enable the aspect ratio conversion

				int resizer = (this.AspectRatio == 0) ? 1 : 0;
				((IGetSetParam)this.vrManager).set_lParam(VRM_PARAM_VP_LAST, resizer);
			}

			((IGetSetParam)this.vrManager).set_lParam(VRM_PARAM_VR_0, VR_VMR9);
			((IGetSetParam)this.vrManager).set_lParam(VRM_PARAM_NUM_VR, VR_COUNT);

			// Video and audio pins go into one collection that is passed to the manager's Render.
			// If creating the collection fails, the COM error is logged and rethrown as is, not
			// wrapped in DspcException as manager failures are.
			CODEC.PinCollectionClass pins;
			try
			{
				pins = new CODEC.PinCollectionClass();
			}
			catch (COMException e)
			{
				logger.Error( "Error instantiating PinCollectionClass", e );
				throw e;
			}

			if (null != videoPin)
			{
				// Forces the window handle to exist before Handle is read for the manager's window
				// parameter.
				this.CreateControl();

				// The video pin, this control's handle and black as an ARGB color key are handed
				// to the manager.
				pins.Add( (CODEC.IPin)videoPin );
				((IGetSetParam)this.vrManager).set_lParam(VRM_PARAM_OBJECT_HWND_0, Handle.ToInt32());
				((IGetSetParam)this.vrManager).set_lParam(VRM_PARAM_OBJECT_COLORKEY_0, unchecked((int)Color.Black.ToArgb()));
			}

			if (null != audioPin)
				pins.Add( (CODEC.IPin)audioPin );

			((IVRConfig)this.vrManager).Render( (CODEC.VRBox.IGraphBuilder)graphObject.GraphBuilder, (CODEC.VRBox.IEnumPins)pins );

			// do this only if we are actually using a video renderer
			if (null != videoPin)
			{
				// These steps need the built graph, so they run after Render and only with a video
				// pin. An audio-only render leaves managerId unchanged.
				this.windowLess = FindWindowlessControl(graphObject.GraphBuilder);
				this.aspectRatio = this.GetNativeAspect();

				IGetSetParam setParams = (IGetSetParam)this.vrManager;
				setParams.set_dfParam(VRM_PARAM_OMO_TRANSPARENT, this.osdTransparency);
			
				// read manager id
				setParams.get_lParam(VRM_PARAM_MANAGER_ID, ref this.managerId);

				// move calls to SetOsdObjPosRect and SetWindowPosSource from rh side to
				UpdateVideoPosition();
			}

			// Raised after every render, so subscribers that read OsdObject and OsdObjectId get
			// the new manager and its id.
			if (null != this.osdObjectChanged)
				this.osdObjectChanged(this, EventArgs.Empty);
		}

		public bool Snapshot(string filename)
		{
			VRManagerClass vrm = this.vrManager as VRManagerClass;
			if (vrm == null)
				return false;

			Size videoSize = GetNativeVideoSize();
			logger.Debug("Snapshot size:{0}", videoSize);

			// A size of 1 or less on either side counts as no video, so the method returns false
			// before calling the manager.
			if (videoSize.Width <= 1 || videoSize.Height <= 1)
				return false;
			
			Bitmap bm = new Bitmap(videoSize.Width, videoSize.Height);
			// The manager draws the frame into a GDI bitmap handle. FromHbitmap then makes a
			// managed copy, so the handle can be freed with DeleteObject straight away.
			IntPtr hBitmap = bm.GetHbitmap();
			vrm.Take(this.managerId, (long)hBitmap, 0L);
			bm.Dispose();
			bm = Bitmap.FromHbitmap(hBitmap);
			DeleteObject(hBitmap);

			try
			{
				// Written through the file API, which takes the name as the callers build it
				// (Capture.Path with a backslash); the image encoder would create that name as it is.
				using (FileStream file = File.Create(filename))
				{
					bm.Save(file, ImageFormat.Jpeg);
				}
			}
			catch( Exception e )
			{
				logger.Error("Failed to take snapshot: " + e.Message);
			}
			bm.Dispose();
			// Save failures are only logged, so success is judged by whether the file exists.
			return File.Exists(filename);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint( e );
			Repaint();

			// The control can move to another form, so each paint checks the form and moves the
			// LocationChanged subscription to the current one.
			if (parentForm != ParentForm)
				this.SubscribeParentFormLocationChanged();
		}

		protected override void OnResize(EventArgs e)
		{
			logger.Debug("VmrManagerRender::OnResize");
			base.OnResize (e);
			this.UpdateVideoPosition();
			this.Repaint();
			logger.Debug("VmrManagerRender::OnResize Size = " + Size);
		}

		protected override void Dispose( bool userDisposing )
		{
			base.Dispose( userDisposing );

			// Only a form captured by SubscribeParentFormLocationChanged has a handler to remove.
			if (parentForm == null)
				return;

			parentForm.LocationChanged -= parentLocationChanged;
		}

		#region protected

		protected override void Repaint()
		{
			if (vrManager == null)
				return;
			// The window handle is passed under the repaint key. Failures are logged rather than
			// thrown, so painting goes on and the padding is still drawn.
			try
			{
				((IGetSetParam)vrManager).set_lParam(VRM_PARAM_REPAINT, Handle.ToInt32());
			}
			catch (Exception e)
			{
				logger.Error("Exception repainting video output window: ", e);
			}
			RepaintPadding();
		}

		private void RepaintPadding()
		{
			// Fills a top and a bottom black band, each destRect.Y high, which assumes the picture
			// is centred vertically. For example, a control 480 high with destRect at Y 60 and
			// height 360 gets rows 0–60 and 420–480 filled. When Y is 0, nothing is drawn.
			if(this.destRect.Y != 0)
			{
				using (Graphics g = CreateGraphics())
				{
					g.FillRectangle(Brushes.Black, 0, 0, this.Width, this.destRect.Y);
					g.FillRectangle(Brushes.Black, 0, this.destRect.Bottom, this.Width, this.destRect.Y);
				}
			}
		}

		protected override void CenterVideo(ref Rectangle destRect)
		{
			// Centres the rectangle on both axes, rounding down odd differences. For example,
			// 640×360 inside a 640×480 control is placed at (0, 60).
			destRect.Location = new Point((Width - destRect.Width )/2, ( Height - destRect.Height )/2);
		}

		private void SubscribeParentFormLocationChanged()
		{
			logger.Debug("WindowHolder::SubscribeParentFormLocationChanged");
			if (null == ParentForm)
				return;

			// Unhooking the previous form first keeps a single subscription when the parent form
			// changes.
			if (this.parentForm != null)
				this.parentForm.LocationChanged -= this.parentLocationChanged;

			this.parentForm = ParentForm;
			this.parentForm.LocationChanged += this.parentLocationChanged;
		}

		#endregion
	}
}
