/*
 * Draws a progress bar in three layers: a frame from DrawBackground, then Image stretched over the
 * progress rectangle, then ProgressImage tiled in bricks across the share of that rectangle given
 * by Value divided by Range. Each paint first calls UpdateLayout, which turns ProgressLocation and
 * ProgressMaxSize into the progress rectangle and works out the brick width from ScaleFactor. When
 * RescaleMode is on, the rectangle grows and shrinks with the control, relative to the size
 * recorded when the mode was switched on. OsdVisible switches between fully opaque and fully
 * transparent layers and stops further painting while hidden.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;


namespace Elreno.Spezi.Controls
{
	public partial class GalrozaProgressBar : GalrozaVariableValueBase
	{
        /// <summary>
        /// Owned image; it is released through ControlsHelper.DisposeImage, which takes the
        /// imageProgressIsDisposable flag.
        /// </summary>
        private Image progressImage = null;
        
        private int step = 0;
        
        private float progressBarTransparency = 1;
        private float progressTransparency = 1;
        private Point progressLocation;
		private Size progressMaxSize;
        private float scaleFactor = 1;

        /// <summary>
        /// Reference size for rescaling; a zero width or height makes UpdateLayout use a scale of 1
        /// on that axis.
        /// </summary>
        private SizeF originalSize;
        /// <summary>
        /// Recomputed by UpdateLayout on every paint, so it only needs to be current inside
        /// OnPaint.
        /// </summary>
        private Rectangle progressRect;
        /// <summary>
        /// Width of one tile of ProgressImage after ScaleFactor; it is only updated while
        /// ProgressImage is set.
        /// </summary>
        private int brickWidth;
        bool rescaleMode = false;

        protected bool imageProgressIsDisposable = false;

		/// <summary>
		/// Adding to the container ties the control's lifetime to the designer component, and
		/// turning off Selectable keeps it from taking focus.
		/// </summary>
		public GalrozaProgressBar( IContainer container )
            : this()
		{
			container.Add(this);
            SetStyle(ControlStyles.Selectable, false);
		}

		protected override void Dispose( bool disposing )
		{
            if (disposing && this.progressImage != null)
            {
                ControlsHelper.DisposeImage(this.progressImage, ref this.imageProgressIsDisposable);
                this.progressImage = null;
            }
			base.Dispose( disposing );
		}

		#region Properties

        [Category("Elreno"), Browsable(true), DefaultValue(true)]
        public override bool OsdVisible { 
            get { return base.OsdVisible; }
            set
            {
                // Overwrites any custom transparency values with 1 or 0, so values set earlier are
                // lost after toggling.
                this.progressBarTransparency = value ? 1 : 0;
                this.progressTransparency = value ? 1 : 0;
                base.OsdVisible = value;
                if (!value)
                {
                    // Runs while skipPainting is still false, so one last paint with zero alpha
                    // replaces the visible bar before painting is turned off.
                    this.Refresh();
                }

                this.skipPainting = !value;
            }
        }

        [DefaultValue(false)]
        public bool RescaleMode
        {
            get { return this.rescaleMode; }
            set
            {
                this.rescaleMode = value;
                if (this.rescaleMode)
                {
                    // Records the current size; later, with Width 300 and a recorded width of 200,
                    // scaleX is 1.5, so a ProgressLocation.X of 10 becomes 15.
                    this.originalSize = this.Size;
                }
                else
                {
                    this.originalSize = Size.Empty;
                }
                this.UpdateLayout();
            }
        }

        [Category("Elreno"), DefaultValue(10)]
        public Image ProgressImage
        {
            get { return this.progressImage; }
            set 
            {
                // Returning early when the same instance is assigned again keeps it from being
                // disposed while it is still in use.
                if (this.progressImage == value)
                {
                    return;
                }

                ControlsHelper.DisposeImage(this.progressImage, ref this.imageProgressIsDisposable);
                this.progressImage = value;
            }
        }

        [Category("Elreno")]
        public int Step
        {
            get { return this.step; }
            set { this.step = value; }
        }

        [Category("Elreno")]
        public float ProgressBarTransparency
        {
            get { return this.progressBarTransparency; }
            set
            {
                this.progressBarTransparency = value;
                this.Invalidate();
            }
        }

        [Category("Elreno")]
        public float ProgressTransparency
        {
            get { return this.progressTransparency; }
            set
            {
				this.progressTransparency = value;
                this.Invalidate();
            }
        }

		[Category("Elreno")]
		public Point ProgressLocation
		{
			get { return this.progressLocation; }
			set
			{
				this.progressLocation = value;
                this.Invalidate();
			}
		}

		[Category("Elreno")]
		public Size ProgressMaxSize
		{
			get { return this.progressMaxSize; }
			set
			{
				this.progressMaxSize = value;
                this.Invalidate();
			}
        }

        [Category("Elreno"), DefaultValue(1.0f)]
        public float ScaleFactor
        {
            get { return scaleFactor; }
            set
            {
                this.scaleFactor = value;
                this.Invalidate();
            }
        }

        #endregion

		#region Drawing

		/// <summary>
		/// Left empty because OnPaint covers the whole surface with one offscreen bitmap, so no
		/// separate background erase is needed.
		/// </summary>
		protected override void OnPaintBackground( PaintEventArgs pevent )
        {
        }
		
		protected override void OnPaint(PaintEventArgs e)
        {
            if (this.skipPainting)
            {
                return;
            }

            // A null result from PrePaint cancels this paint.
            e = PrePaint(e);
            if (e == null)
            {
                return;
            }

            this.UpdateLayout();

            // Composing all layers offscreen and copying them at once avoids showing partly drawn
            // layers.
            using (Bitmap destination = new Bitmap(this.Width, this.Height))
            {
                using (Graphics g = Graphics.FromImage(destination))
                {
                    #region Кадр

                    PaintEventArgs pea = new PaintEventArgs(g, e.ClipRectangle);
                    this.DrawBackground(pea);

                    #endregion

                    #region Индикатор прогресса

                    ImageAttributes ia = ControlsHelper.GetAttrForAlpha(this.ProgressBarTransparency);
                    if (this.Image != null)
                    {
                        g.DrawImage(this.Image, this.progressRect,
                            0, 0, this.image.Width, this.image.Height, GraphicsUnit.Pixel, ia);
                    }

                    #endregion

                    #region Прогресс-бар

                    if (this.ProgressImage != null)
                    {
                        ImageAttributes progressIa = ControlsHelper.GetAttrForAlpha(this.ProgressTransparency);
                        // With a rectangle 200 px wide, Value 30 and Range 100, the filled length
                        // is 60 px.
                        int length = (int)((float)this.progressRect.Width * ((float)this.Value / (float)this.Range));
                        // Bricks start at multiples of brickWidth while the start is below length;
                        // with brickWidth 25 and length 60, bricks start at 0, 25 and 50, so 75 px
                        // are drawn and the fill rounds up to whole bricks.
                        for (int i = 0; (i * this.brickWidth) < length; ++i)
                        {
                            Rectangle rect = this.progressRect;
                            rect.X += i * this.brickWidth;
                            rect.Width = this.brickWidth;
                            // Clips the last brick to the progress rectangle; the full source
                            // image is still drawn into the clipped rectangle, so the image is
                            // squeezed rather than cropped.
                            rect.Intersect(this.progressRect);
                            g.DrawImage(this.ProgressImage, rect,
                                0, 0, this.ProgressImage.Width, this.ProgressImage.Height, GraphicsUnit.Pixel, progressIa);
                        }
                        progressIa.Dispose();
                    }

                    #endregion

                    ia.Dispose();

                }
                e.Graphics.DrawImageUnscaled(destination, 0, 0);
            }
            
            this.PostPaint(e);
        }

        private void UpdateLayout()
        {
            float scaleX = this.originalSize.Width == 0 ? 1 : this.Width / this.originalSize.Width;
            float scaleY = this.originalSize.Height == 0 ? 1 : this.Height / this.originalSize.Height;

            // Position is floored and size is ceiled, so the scaled rectangle never comes out
            // smaller than its exact scaled extent.
            this.progressRect.X = (int)Math.Floor(this.ProgressLocation.X * scaleX);
            this.progressRect.Y = (int)Math.Floor(this.ProgressLocation.Y * scaleY);
            this.progressRect.Width = (int)Math.Ceiling(this.ProgressMaxSize.Width * scaleX);
            this.progressRect.Height = (int)Math.Ceiling(this.ProgressMaxSize.Height * scaleY);
            if (this.ProgressImage != null)
            {
                this.brickWidth = (int)Math.Ceiling(this.ProgressImage.Width * this.scaleFactor);
            }
        }

        #endregion
    }
}
