using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elreno.Spezi.Controls.ImageList
{
	/// <summary>
	/// Extends the ListViewItem class with additional support for image list view.
	/// </summary>
	public class ImageListViewItem : ListViewItem 
	{
        /// <summary>
        /// Initializes a new instance of the ImageListViewItem class.
        /// </summary>
        public ImageListViewItem() : base()
		{
            
        }

        /// <summary>
        /// Draws the item in the specified graphics.
        /// </summary>
        /// <param name="grfx">The graphics in wich to draw the item.</param>
        public virtual void Draw(Graphics grfx)
        {
            // Grid lines draw the tile frame first, so the text and image painted afterwards sit
            // on top of it.
            if (this.ListView.GridLines)
                Draw3DRect(grfx, TileRect);

			// TopText may be null here, as it is after construction; then no top text is drawn.
			if (!string.IsNullOrEmpty(TopText)) 
			{
                DrawCenteredText(grfx, TopText, TopTextRect);
			}

            if (image != null)
                grfx.DrawImage(image, ImageRect);

            // The selection frame traces the scaled image rectangle rather than the whole tile.
            if (this.Selected)
                DrawFocusRect(grfx, ImageRect);
        }

		/// <summary>
		/// Renders the item. Loads the image and applies the resize limits.
		/// </summary>
		public virtual void Render()
		{
			Bitmap img = null;
		
			// The Bitmap constructor throws if the file is missing or unreadable, so in practice
			// the null check below only guards the later branch.
			img = new Bitmap(fileName);		
	
			if (img != null && (img.Width > 0 || img.Height > 0)) 
			{                    
				// The budget assumes 4 bytes per pixel. For example, 400x300 gives 480000 / 100000
				// = 4.8, so both sides are divided by sqrt(4.8) ≈ 2.19 to get about 182x136.
				double limit = 100000;	// 100 KB limit

				int w = img.Width;
				int h = img.Height;

				// This product is computed in int, so very large images overflow before the
				// division.
				double ds = w * h * 4 / limit;
				if (ds > 1)
				{
					double sf = System.Math.Sqrt(ds);
					w = (int)(w / sf);
					h = (int)(h / sf);
				}

				// When no shrink was needed, the loaded bitmap is kept as it is; otherwise the
				// scaled copy replaces it and the source is disposed.
				if (img.Width == w && img.Height == h)
				{
					image = img;
				}
				else
				{
                    image = new Bitmap(img, w, h);
					img.Dispose();
				}
			} 
		}

        /// <summary>
        /// Returns the rectangle area allocated for drawing the image.
        /// </summary>
        protected RectangleF GetImageRect()
        {
            // The image area is the client rectangle below the top text band plus a 1-pixel gap.
            RectangleF res = ClientRect;
            res.Y = ClientRect.Y + TopTextRect.Height + 1;
            res.Height = ClientRect.Height - (TopTextRect.Height + 1);

            if (image != null)
            {
                RectangleF resIn = res;

                // The aspect ratio decides which side limits the fit. A wide image is fitted to
                // the width and reduced further only if it then overflows the bottom.
                float arx = (float)image.Width / (float)image.Height;

				if (arx >= 1.0)	// fits horizontally
                {
                    res.Height = res.Width / arx;
					if (res.Bottom > ClientRect.Bottom)
					{
						// the height doesn't fit
						res.Height = ClientRect.Bottom - res.Top;
						res.Width = res.Height * arx;
					}
                }
                else
                {
					// A tall image takes the full available height, and its width follows from the
					// ratio.
					res.Width = res.Height * arx;
                }

                // After fitting, the image is centred in the area that remained below the text.
                CenterRect(ref res, resIn);
            }

            return res;
        }

        /// <summary>
        /// Centers inner rectangle inside the outer rectangle.
        /// </summary>
        private void CenterRect(ref RectangleF innerRect, RectangleF outerRect)
        {
            float cx = outerRect.Left + outerRect.Width / 2;
            float cy = outerRect.Top + outerRect.Height / 2;

            innerRect.X = cx - innerRect.Width / 2;
            innerRect.Y = cy - innerRect.Height / 2;
        }

        /// <summary>
        /// Draws given string in given graphics surface with in the specified 
        /// rectangle and carefully centers it both horizontally and vertically.
        /// </summary>
        private void DrawCenteredText(Graphics grfx, string text, RectangleF textRect)
        {
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.Trimming = StringTrimming.EllipsisWord;

            // The measured size is clipped to the band width, so over-long text is trimmed with an
            // ellipsis instead of spilling out of the tile.
            SizeF textSize = grfx.MeasureString(text, this.ListView.Font);
            RectangleF fromRect = new RectangleF(textRect.Location, textSize);
            if (fromRect.Width > textRect.Width)
                fromRect.Width = textRect.Width;

            CenterRect(ref fromRect, textRect);
            grfx.DrawString(text, this.ListView.Font, this.ListView.TextBrush, fromRect, sf);
            sf.Dispose();
        }

        /// <summary>
        /// Draws a focus rectangle inside another rectangle.
        /// </summary>
        private void DrawFocusRect(Graphics grfx, RectangleF r)
        {
            // The selection frame uses the owning list view's pen, so this item must belong to an
            // ImageListView when drawn.
            grfx.DrawRectangle(this.ListView.SelectRectPen, r.X, r.Y, r.Width, r.Height);            
        }

        /// <summary>
        /// Draws a 3d rectangle inside another rectangle.
        /// </summary>
        private void Draw3DRect(Graphics grfx, RectangleF r)
        {
            // A shadow line is drawn one pixel inside the top and left edges to give a raised
            // look.
            grfx.DrawRectangle(this.ListView.GridLinePen, r.X, r.Y, r.Width, r.Height);
            grfx.DrawLine(this.ListView.GridLineShadowPen, r.Left + 1, r.Top + 1, r.Right - 1, r.Top + 1);
            grfx.DrawLine(this.ListView.GridLineShadowPen, r.Left + 1, r.Top + 1, r.Left + 1, r.Bottom - 1);
        }

        /// <summary>
        /// Gets or sets the associated image file contents.
        /// </summary>
        public Bitmap Image
        {
            get { return image; }
            set
            {
                if (value == image)
                    return;

                image = value;
            }
        }

        /// <summary>
        /// Gets or sets the associated image file name.
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set
            {
                if (value == fileName)
                    return;

                fileName = value;
            }
        }

        /// <summary>
        /// Gets the associated image rectangle used for rendering.
        /// </summary>
        public RectangleF ImageRect
        {
            get
            {
                return GetImageRect();                
            }
        }

        /// <summary>
        /// Gets the item's tile rectangle
        /// </summary>
        public RectangleF TileRect
        {
            get
            {
                // The tile extends 2 pixels above the item bounds and 4 pixels beyond its width
                // and height.
                RectangleF r = (RectangleF)this.Bounds;
                r.Offset(0, -2);
                r.Width += 4;
                r.Height += 4;
                return r;
            }
        }

        /// <summary>
        /// Gets the item's inner client rectangle
        /// </summary>
        public RectangleF ClientRect
        {
            get 
            {
                RectangleF r = this.TileRect;
                // The client area is 6 pixels inside the tile on every side.
                r.Inflate(-6, -6);
                return r;
            }
        }

        /// <summary>
        /// Gets the rectangle allocated for drawing the top text.
        /// </summary>
		public RectangleF TopTextRect
		{
			get
			{
                RectangleF r = ClientRect;
                // The top text band has a fixed height of 14 pixels, whatever the font.
                r.Height = 14;
                return r;
			}
		}

        /// <summary>
        /// Gets the rectangle allocated for drawing the bottom text.
        /// </summary>
        public RectangleF BottomTextRect
        {
            get
            {
                RectangleF r = TileRect;
                r.Height = 12;
                return r;
            }
        }

		/// <summary>
		/// Gets or sets the top text to draw in the item.
		/// </summary>
		public string TopText
		{
			get { return topText; }
			set
			{
				topText = value;
				// Only the text band is invalidated, so changing the text does not repaint the
				// image.
				Rectangle r = new Rectangle(
					(int)TopTextRect.X, (int)TopTextRect.Y, 
					(int)TopTextRect.Width, (int)TopTextRect.Height);
				if (this.ListView != null)
					this.ListView.Invalidate(r);
			}
		}

        /// <summary>
        /// Gets or sets the bottom text to draw in the item.
        /// </summary>
        public string BottomText
        {
            get { return bottomText; }
            set
            {
                bottomText = value;
                Rectangle r = new Rectangle(
                    (int)BottomTextRect.X, (int)BottomTextRect.Y,
                    (int)BottomTextRect.Width, (int)BottomTextRect.Height);
                if (this.ListView != null)
                    this.ListView.Invalidate(r);
            }
        }

		/// <summary>
		/// Gets or sets the top text font.
		/// </summary>
		public static Font TopTextFont
		{
			get { return topTextFont; }
			set { topTextFont = value; }
		}

        /// <summary>
        /// Gets the ImageListView associated with this item.
        /// </summary>
        public new ImageListView ListView
        {
            // This cast throws if the item was added to a list view that is not an ImageListView.
            get { return (ImageListView)base.ListView; }
        }

        /// <summary>
        /// Gets the ImageListView associated with this item.
        /// </summary>
        public ImageListView ImageListView
        {
            get { return this.ListView; }
        }

        private static Font topTextFont = new Font("Arial", 8f, FontStyle.Regular);
        private string fileName;
        private string topText;
        private string bottomText;
        private Bitmap image = null;
    }

    public class DrawListViewItemEventArgs : DrawItemEventArgs
    {
        public ListViewItem Item
        {
            get { return m_item; }
        }


        /// <summary>
        /// item.Font is read before the body runs, so a null item throws here.
        /// </summary>
        public DrawListViewItemEventArgs(
            System.Drawing.Graphics graphics,
            ListViewItem item,
            System.Drawing.Rectangle bounds,
            int itemIndex,
            DrawItemState state
            )
            : base(graphics, item.Font, bounds, itemIndex, state)
        {
            m_item = item;
        }

        private ListViewItem m_item;
    }
}
