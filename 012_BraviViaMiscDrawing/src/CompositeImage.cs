/*
 * Builds a nine-part frame image (four corners, four edges and a center) and renders it at any
 * requested size. Parts are set one by one through the properties, or cut from one bitmap by the
 * inset constructor, which stores each slice in a fixed nine-slot list indexed by Parts. GetImage
 * places the corners unscaled and fills the edges and center by tiling or stretching, following
 * the two resize modes. It keeps its last result as a cache that it owns and disposes when it
 * draws a new size.
 */
using System;
using System.Collections;
using System.Drawing;

namespace BraviVia.Misc.Drawing
{
    //This class creates a composite image from bitmaps.
    public class CompositeImage : IDisposable
    {
        /// <summary>
        /// Holds nine slots, one per Parts value; a part that was never set stays null.
        /// </summary>
        ImageParts m_Images = new ImageParts();
        Modes m_BorderResizeMode = Modes.Repeat;
        Modes m_CenterResizeMode = Modes.Repeat;
        /// <summary>
        /// Cached result of GetImage; an image returned earlier is disposed once GetImage draws a
        /// different size.
        /// </summary>
        Image m_LastImage = null;
        // Parts to define the location of the different sub-images
        public enum Parts : int
        {
            TopLeft = 0,
            Top,
            TopRight,
            Left,
            Center,
            Right,
            BottomLeft,
            Bottom,
            BottomRight
        };

        // Describes how to draw the images (stretched or tiled)
        public enum Modes : int
        {
            /// <summary>
            /// Each public mode sets both axis bits of __Modes, so Stretch is 3 and Repeat is 12;
            /// __DrawImage compares only against Repeat, so any other value is stretched.
            /// </summary>
            Stretch = 0x1 | 0x2,
            Repeat = 0x4 | 0x8
        };
        enum __Modes : int
        {
            StretchH = 0x1,
            StretchV = 0x2,
            RepeatH = 0x4,
            RepeatV = 0x8
        };
        // This class defines an array of possible image parts
        public class ImageParts : CollectionBase
        {
            public ImageParts()
            {
                // Pre-filling nine nulls lets the indexer assign any part directly, with the Parts
                // values 0 to 8 serving as slot positions.
                for (int i = 0; i < 9; i++)
                {
                    InnerList.Add(null);
                }
            }

            public Image this[Parts part]
            {
                get { return (Image)List[(int)part]; }
                set { List[(int)part] = value; }
            }
        }


        public CompositeImage()
        {
        }

        // Construct from a single image (used for the center)
        public CompositeImage(Image image)
        {
            Center = image;
        }

        // Construction from one big image and stretch areas
        // A stretch area is an area that stretches as the window/control resizes
        // leftArea, topArea, rightArea and bottomArea are the with/height of
        // the non-stretch areas relative to the borders. These are used
        // to prepare the images for tiling.
        public CompositeImage(Bitmap bmp, int left, int top, int right, int bottom)
        {
            int bmpWidth = bmp.Width;
            int bmpHeight = bmp.Height;
            // The right and bottom arguments arrive as widths measured in from the far edges and
            // are turned into coordinates. For a 30x20 bitmap with insets 5,4,5,4, right becomes
            // 25 and bottom becomes 16, so Top is cut from x 5..25, y 0..4 (20x4) and Center is
            // 20x12.
            right = bmp.Width - right;
            bottom = bmp.Height - bottom;

            // A zero inset leaves its row or column empty, and __SetImage then leaves those parts
            // null.
            __SetImage(Parts.TopLeft, bmp, 0, 0, left, top);
            __SetImage(Parts.Top, bmp, left, 0, right, top);
            __SetImage(Parts.TopRight, bmp, right, 0, bmpWidth, top);

            __SetImage(Parts.Left, bmp, 0, top, left, bottom);
            __SetImage(Parts.Center, bmp, left, top, right, bottom);
            __SetImage(Parts.Right, bmp, right, top, bmpWidth, bottom);

            __SetImage(Parts.BottomLeft, bmp, 0, bottom, left, bmpHeight);
            __SetImage(Parts.Bottom, bmp, left, bottom, right, bmpHeight);
            __SetImage(Parts.BottomRight, bmp, right, bottom, bmpWidth, bmpHeight);


            BorderResizeMode = Modes.Repeat;
            CenterResizeMode = BorderResizeMode;
        }

        // Dispose the parts!
        public void Dispose()
        {
            // Disposes each part and then clears the list, which removes the nine slots
            // themselves, so the part properties index an empty list afterwards.
            foreach (Image img in Images)
            {
                if (img != null)
                    img.Dispose();
            }
            Images.Clear();
        }


        // Properties to access the images used
        public Image TopLeft
        {
            get { return m_Images[Parts.TopLeft]; }
            set { m_Images[Parts.TopLeft] = value; }
        }
        public Image Top
        {
            get { return m_Images[Parts.Top]; }
            set { m_Images[Parts.Top] = value; }
        }
        public Image TopRight
        {
            get { return m_Images[Parts.TopRight]; }
            set { m_Images[Parts.TopRight] = value; }
        }
        public Image Left
        {
            get { return m_Images[Parts.Left]; }
            set { m_Images[Parts.Left] = value; }
        }
        public Image Center
        {
            get { return m_Images[Parts.Center]; }
            set { m_Images[Parts.Center] = value; }
        }
        public Image Right
        {
            get { return m_Images[Parts.Right]; }
            set { m_Images[Parts.Right] = value; }
        }
        public Image BottomLeft
        {
            get { return m_Images[Parts.BottomLeft]; }
            set { m_Images[Parts.BottomLeft] = value; }
        }
        public Image Bottom
        {
            get { return m_Images[Parts.Bottom]; }
            set { m_Images[Parts.Bottom] = value; }
        }
        public Image BottomRight
        {
            get { return m_Images[Parts.BottomRight]; }
            set { m_Images[Parts.BottomRight] = value; }
        }
        public IList Images { get { return m_Images; } }
        public Modes BorderResizeMode { get { return m_BorderResizeMode; } set { m_BorderResizeMode = value; } }
        public Modes CenterResizeMode { get { return m_CenterResizeMode; } set { m_CenterResizeMode = value; } }

        // Returns the composite image with a specific size
        public Image GetImage(Size size)
        {
            // Create a cache so we don't recompute the image
            // nor create a new image
            if (m_LastImage != null && m_LastImage.Size == size)
            {
                return m_LastImage;
            }
            if (size.Width <= 0 || size.Height <= 0)
            {
                return null;
            }
            Size sizeTopLeft = __GetImageSize(Parts.TopLeft);
            Size sizeTop = __GetImageSize(Parts.Top);
            Size sizeTopRight = __GetImageSize(Parts.TopRight);
            Size sizeLeft = __GetImageSize(Parts.Left);
            Size sizeCenter = __GetImageSize(Parts.Center);
            Size sizeRight = __GetImageSize(Parts.Right);
            Size sizeBottomLeft = __GetImageSize(Parts.BottomLeft);
            Size sizeBottom = __GetImageSize(Parts.Bottom);
            Size sizeBottomRight = __GetImageSize(Parts.BottomRight);

            // The minimum comes from the corners only, because they are drawn at natural size. A
            // smaller request is redrawn at exactly minSize, so with 10x10 corners a 15x40 request
            // returns a 20x20 image.
            Size minSize = new Size(sizeTopLeft.Width + sizeTopRight.Width,
                                    sizeTopLeft.Height + sizeBottomLeft.Height);
            if (size.Width < minSize.Width || size.Height < minSize.Height)
            {
                string.Format("CompositeImage: Invalid size {0}! Minimum size is {1}.", 
                                        size, minSize);

                return GetImage(minSize);
            }
            // Reached only for a new positive size, so the old cache is released before it is
            // replaced.
            if (m_LastImage != null)
                m_LastImage.Dispose();

            m_LastImage = new Bitmap(size.Width, size.Height);
            Graphics gr = Graphics.FromImage(m_LastImage);

            // used to draw the center pice.
            Rectangle rcCenter = new Rectangle(
                                        sizeLeft.Width, sizeTop.Height,
                                        size.Width - sizeLeft.Width - sizeRight.Width,
                                        size.Height - sizeTop.Height - sizeBottom.Height);


            // Draw all the parts
            __DrawImageUnscaled(gr, TopLeft, 0, 0);
            // The edges fill the canvas minus the side part sizes, and the far corners start at
            // the center area's Right and Bottom. For a 100x50 canvas with 8-wide side parts and
            // 6-high top and bottom parts, the center area is (8,6,84,38), so TopRight lands at x
            // 92.
            __DrawImage(gr, Top, rcCenter.Left, 0, rcCenter.Width, sizeTop.Height, BorderResizeMode);
            __DrawImageUnscaled(gr, TopRight, rcCenter.Right, 0);

            __DrawImage(gr, Left, 0, rcCenter.Top, sizeLeft.Width, rcCenter.Height, BorderResizeMode);
            __DrawImage(gr, Center, rcCenter.Left, rcCenter.Top, rcCenter.Width, rcCenter.Height, CenterResizeMode);
            __DrawImage(gr, Right, rcCenter.Right, rcCenter.Top, sizeRight.Width, rcCenter.Height, BorderResizeMode);

            // Draw order matters under Repeat: the last tile of an edge or of the center can run
            // past its area, and the parts drawn afterwards (the far corners, the right edge, the
            // bottom row) paint over that overrun.
            __DrawImageUnscaled(gr, BottomLeft, 0, rcCenter.Bottom);
            __DrawImage(gr, Bottom, rcCenter.Left, rcCenter.Bottom, rcCenter.Width, sizeBottom.Height, BorderResizeMode);
            __DrawImageUnscaled(gr, BottomRight, rcCenter.Right, rcCenter.Bottom);
            // Only the Graphics is released here; the bitmap itself stays as the cache.
            gr.Dispose();

            return m_LastImage;
        }

        // The following two properties return the width/height of the big image
        // Left, Center, Right contribute to the width
        // Top, Center, Bottom contribute to the height
        public int Width
        {
            get
            {
                // Sums only the middle-row parts, so the corners do not count. With Left 5, Center
                // 20 and Right 5 wide it returns 30, and a missing part adds nothing.
                int width = 0;
                if (Left != null) width += Left.Width;
                if (Center != null) width += Center.Width;
                if (Right != null) width += Right.Width;
                return width;
            }
        }
        public int Height
        {
            get
            {
                // Same rule down the middle column: Top, Center and Bottom heights.
                int height = 0;
                if (Top != null) height += Top.Height;
                if (Center != null) height += Center.Height;
                if (Bottom != null) height += Bottom.Height;
                return height;
            }
        }

        // --------------------- Private Code --------------

        Size __GetImageSize(Parts part)
        {
            Image img = m_Images[part];
            // A missing part counts as 0x0, so the layout places nothing there instead of failing.
            if (img == null) return Size.Empty;
            return img.Size;
        }

        // Set an Image of the composite image
        void __SetImage(Parts part, Bitmap bmp, int left, int top, int right, int bottom)
        {
            Rectangle rc = new Rectangle(left, top, right - left, bottom - top);
            // Empty slices are skipped, so no zero-size clone is made and the part stays null.
            if (rc.Width <= 0 || rc.Height <= 0) return;

            Image img = bmp.Clone(rc, bmp.PixelFormat);
            // A slice smaller than 2x2 is texture-filled with its own pixels into a larger bitmap,
            // so a 20x1 strip becomes 20x2 with its row repeated.
            Functions.TileToMinSize(ref img, new Size(2, 2));

            m_Images[part] = img;
        }

        // Draw one of the image parts
        void __DrawImageUnscaled(Graphics gr, Image img, int x, int y)
        {
            if (img != null)
            {
                gr.DrawImageUnscaled(img, x, y);
            }
        }

        void __DrawImage(Graphics gr, Image img, int left, int top, int width, int height, Modes mode)
        {
            if (img == null) return;

            if (mode == Modes.Repeat)
            {
                // Only repeat h and v points
                int imgHeight = img.Height;
                int imgWidth = img.Width;
                int y = top, yMax = top + height;
                for (; y < yMax; y += imgHeight)
                {
                    int x = left, xMax = left + width;
                    // With a 20-wide Top image in an area from x 8 that is 84 wide, tiles go at x
                    // 8, 28, 48, 68 and 88, and the last one reaches x 108.
                    for (; x < xMax; x += imgWidth)
                    {
                        gr.DrawImageUnscaled(img, x, y, imgWidth, imgHeight);
                    }
                }
            }
            else
            {
                Functions.PragmaticStretch(gr, img, left, top, width, height);
            }
        }

    }
}
