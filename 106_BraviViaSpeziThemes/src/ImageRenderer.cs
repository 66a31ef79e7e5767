/*
 * Draws one image per control state into a rectangle, picking the image through
 * ControlStateHelper's fallbacks and sizing it by one of four modes. In Composite mode, the
 * default, Margins cut the image into a CompositeImage. That composite is cached per source image
 * and asked for a picture of the target size. Opacity below 1 is applied through a colour matrix
 * shared by all instances.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace BraviVia.Spezi.Themes
{
    /// <summary>
    /// Summary description for ImageRenderer.
    /// </summary>
    public class ImageRenderer : IImageRenderer
    {
        #region Attributes
        /// <summary>
        /// Reported by SupportedStates only; Draw accepts any state that has an image directly or
        /// by fallback.
        /// </summary>
        private static ControlState[] m_States = new ControlState[] { ControlState.Normal, ControlState.Disabled, ControlState.Pushed };
        /// <summary>
        /// Static, so every instance and call shares one matrix and one ImageAttributes.
        /// GetAlphaAttributes rewrites them before each alpha draw.
        /// </summary>
        private static ColorMatrix m_ColorMatrix = new ColorMatrix();
        private static ImageAttributes m_AlphaAttributes = new ImageAttributes();
        #endregion

        #region Member Variables
        private Hashtable m_Images = new Hashtable();
        /// <summary>
        /// Maps each source Image to its CompositeImage. Entries take their margins when they are
        /// created, which is why setting Margins clears the cache.
        /// </summary>
        private Hashtable m_CompositeCache = new Hashtable();

        public enum ModeType { Normal, Tile, Stretch, Composite }
        private ModeType m_Mode = ModeType.Composite;
        private Margins m_Margins = new Margins(0, 0, 0, 0);
        private BraviVia.Misc.Drawing.CompositeImage.Modes m_BorderResizeMode = BraviVia.Misc.Drawing.CompositeImage.Modes.Stretch;
        private BraviVia.Misc.Drawing.CompositeImage.Modes m_CenterResizeMode = BraviVia.Misc.Drawing.CompositeImage.Modes.Stretch;
        #endregion

        #region IDecoratorRenderer implementation
        public BraviVia.Misc.Drawing.CompositeImage.Modes CenterResizeMode
        {
            get { return m_CenterResizeMode; }
            set { m_CenterResizeMode = value; }
        }

        public BraviVia.Misc.Drawing.CompositeImage.Modes BorderResizeMode
        {
            get { return m_BorderResizeMode; }
            set { m_BorderResizeMode = value; }
        }

        public Margins Margins
        {
            get { return m_Margins; }
            set { m_Margins = value; m_CompositeCache.Clear(); }
        }

        public ModeType Mode
        {
            get { return m_Mode; }
            set { m_Mode = value; }
        }
        #endregion

        #region IImageRenderer implementation
        public Image GetImage(ControlState state)
        {
            return ControlStateHelper.GetFallbackObject(m_Images, state) as Image;
        }
        public void SetImage(ControlState state, Image image)
        {
            m_Images[state] = image;
        }
        #endregion
        #region IRenderer implementation
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        public ControlState[] SupportedStates
        {
            get { return m_States; }
        }

        public Size OriginalSize
        {
            get
            {
                // Reads the Normal entry directly, without fallback, so the size is empty until a
                // Normal image is set.
                Image image = m_Images[ControlState.Normal] as Image;
                if (image == null) return Size.Empty;
                return image.Size;
            }
        }

        public ResizeOptions ResizeOptions
        {
            get { return ResizeOptions.Full; }
        }

        public Region Region
        {
            get { return null; }
        }
        private string m_Name;

        public void Draw(PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity)
        {
            // A state with no image after fallback draws nothing.
            Image image = GetImage(state);
            if (image == null) return;

            switch (m_Mode)
            {
                // Normal draws the image at its own size from the rectangle's top-left corner.
                case ModeType.Normal:
                    e.Graphics.DrawImageUnscaled(image, rcDest);
                    break;
                case ModeType.Stretch:
                    if (opacity != 1)
                        DrawAlpha(e.Graphics, image, rcDest, opacity);
                    else
                        e.Graphics.DrawImage(image, rcDest);
                    break;
                case ModeType.Tile:
                    {
                        // The alpha variant passes the whole image through the shared attributes.
                        // The brush fills rcDest by repeating the image.
                        TextureBrush brush = opacity != 1
                            ? new TextureBrush(image, new Rectangle(0, 0, image.Width, image.Height), GetAlphaAttributes(opacity))
                            : new TextureBrush(image, new Rectangle(0, 0, image.Width, image.Height));
                        e.Graphics.FillRectangle(brush, rcDest);
                    }
                    break;
                case ModeType.Composite:
                    // GetCompositeImage is asked for rcDest's size. With null margins it returns
                    // the source image, which DrawImage then stretches into the rectangle.
                    if (opacity != 1)
                        DrawAlpha(e.Graphics, GetCompositeImage(image, rcDest), rcDest, opacity);
                    else
                        e.Graphics.DrawImage(GetCompositeImage(image, rcDest), rcDest);
                    break;
            }
        }
        #endregion

        #region Helper methods
        private Image GetCompositeImage(Image image, Rectangle rc)
        {
            // Null margins turn compositing off and hand back the source image unchanged.
            if (m_Margins == null) return image;
            // The composite and its bitmap copy are cached by image and reused on later draws.
            BraviVia.Misc.Drawing.CompositeImage com = m_CompositeCache[image] as BraviVia.Misc.Drawing.CompositeImage;
            if (com == null)
            {
                // The composite works on a Bitmap copy of the source, built once per source image
                // and kept in the cache.
                com = new BraviVia.Misc.Drawing.CompositeImage(new Bitmap(image), m_Margins.Left, m_Margins.Top, m_Margins.Right, m_Margins.Bottom);
                m_CompositeCache[image] = com;
            }
            // Resize modes are copied on every call, not only at creation, because they can change
            // without clearing the cache.
            com.BorderResizeMode = m_BorderResizeMode;
            com.CenterResizeMode = m_CenterResizeMode;
            return com.GetImage(rc.Size);
        }

        private void DrawAlpha(Graphics gr, Image img, Rectangle rc, double opacity)
        {
            gr.DrawImage(img, rc, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, GetAlphaAttributes(opacity));
        }

        private ImageAttributes GetAlphaAttributes(double opacity)
        {
            // Matrix33 scales each pixel's alpha; for example, opacity 0.5 halves it.
            m_ColorMatrix.Matrix33 = (float)opacity;
            m_AlphaAttributes.SetColorMatrix(m_ColorMatrix);
            return m_AlphaAttributes;
        }
        #endregion
    }
}
