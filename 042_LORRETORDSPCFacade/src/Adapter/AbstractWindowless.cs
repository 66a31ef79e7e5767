/*
 * Base user control that sizes and centres video drawn by a VMR windowless control inside its own
 * client area. The windowLess field must be set, and FindWindowlessControl can find it in a built
 * graph. Until then AspectRatio, UpdateVideoPosition and the native-size queries return early or
 * fall back to fixed defaults. Setting AspectRatio rebuilds the destination rectangle, hands it to
 * the windowless control and then calls the subclass's Repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using PCLEDSPC;
using LORRETOR.Logging;

namespace LORRETOR.DSPC.Facade.Adapter
{
    public abstract class AbstractWindowless : System.Windows.Forms.UserControl
    {
        private static LORRETOR.Logging.ILogger logger = LORRETOR.Logging.Logger.GetLogger(typeof(AbstractWindowless));

        protected double aspectRatio = 0;

        protected EventHandler parentLocationChanged = null;
		internal IVMRWindowlessControl windowLess;

        protected AbstractWindowless()
		{
		}
        /// <summary>
        /// Walks the graph's filters one at a time and returns the first that implements
        /// IVMRWindowlessControl; the loop ends and null is returned when Next yields a null
        /// filter.
        /// </summary>
        internal IVMRWindowlessControl FindWindowlessControl(IGraphBuilder graphBuilder)
		{
			IEnumFilters filterEnum;
			graphBuilder.EnumFilters(out filterEnum);
			filterEnum.Reset ();
			IBaseFilter filter;
			uint fetched;
			
			filterEnum.Next (1, out filter, out fetched);
			while (filter != null) 
			{
				if (filter is IVMRWindowlessControl)
				{
                    logger.Debug("Windowless filter found"); 
					return filter as IVMRWindowlessControl;
				}
				filterEnum.Next (1, out filter, out fetched);
			}

			return null;
		}
        public double AspectRatio
        {
            get { return this.aspectRatio; }
            set
            {
                // A value of 0 means use the video's native ratio from GetNativeAspect; any other
                // value is stored as given. Either way the video is repositioned at once.
                if (value == 0)
                    aspectRatio = GetNativeAspect();
                else
                    aspectRatio = value;
                
                logger.Debug("New aspect set " + aspectRatio.ToString());
                this.UpdateVideoPosition();
            }
        }

        protected virtual void UpdateVideoPosition()
        {
            if (windowLess == null)
                return;

            // The source rectangle is read back and passed through unchanged; only the destination
            // is rebuilt from scratch.
            Rectangle srcRect = new Rectangle(0, 0, 0, 0);
            Rectangle destRect = new Rectangle(0, 0, 0, 0);
            windowLess.GetVideoPosition(ref srcRect, ref destRect);
            destRect = new Rectangle(0, 0, 0, 0);
            // Fits to full height first, then shrinks to full width if too wide. Example: a
            // 640x480 control with ratio 16/9 gives width floor(853.3)=853, which exceeds 640, so
            // width becomes 640 and height floor(360.0)=360.
            destRect.Height = Height;
            destRect.Width = (int)Math.Floor(this.aspectRatio * destRect.Height);
            if (destRect.Width > Width)
            {
                destRect.Width = Width;
                destRect.Height = (int)Math.Floor(destRect.Width / this.aspectRatio);
            }
            CenterVideo(ref destRect);
            windowLess.SetVideoPosition(ref srcRect, ref destRect);
            logger.Debug("Video Position set to: " + destRect.ToString());
            this.Repaint();
        }
        protected abstract void Repaint();

        /// <summary>
        /// Moves the rectangle to the centre, then adds Left and Top to Width and Height so those
        /// fields hold the right and bottom edges. Continuing 640x360 in 640x480: location (0,60),
        /// giving (0,60,640,420).
        /// </summary>
        protected virtual void CenterVideo(ref Rectangle destRect)
        {
            destRect.Location = new Point((Width - destRect.Width) / 2, (Height - destRect.Height) / 2);
            destRect.Width += destRect.Left;
            destRect.Height += destRect.Top;
        }

        protected double GetNativeAspect()
        {
            int w = 0;
            int h = 0;
            int arw = 0;
            int arh = 0;
            
            if (windowLess == null)
            {
                logger.Debug("Windowless is NULL -> can't get aspect ratio"); 
                // Without a windowless control the ratio falls back to 1.33.
                return 1.33; 
            }
            windowLess.GetNativeVideoSize(ref w, ref h, ref arw, ref arh);
            return (double)arw / (double)arh;
        }
        protected Size GetNativeVideoSize()
        {
            // 1024x768 is returned when no windowless control is set; otherwise the native size
            // overwrites these.
            int w = 1024;
            int h = 768;
            int arw = 0;
            int arh = 0;
            if (windowLess != null)
            {
                windowLess.GetNativeVideoSize(ref w, ref h, ref arw, ref arh);
            }
            else
            {
                logger.Debug("Windowless is NULL -> can't get native video size");
            }

            return new Size(w, h);
        }
                
        protected void InitializeControlWindow()
        {
            Text = "LORRETOR3: " + this.GetType().Name;
            BackColor = Color.Black;
            Dock = DockStyle.Fill;
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            CreateControl();

            // The handler is only stored here; nothing in this class subscribes it to a parent's
            // event.
            parentLocationChanged = new EventHandler(ParentLocationChanged);
        }

        protected virtual void ParentLocationChanged(object sender, System.EventArgs e)
        {
            Repaint();
        }
	}
}
