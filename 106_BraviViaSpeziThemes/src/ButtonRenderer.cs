/*
 * Paints a themed button in three layers: a per-state background drawn by one ImageRenderer, the
 * caption drawn by a TextRenderer, and an optional foreground image centred by a second
 * ImageRenderer. Margins, and the sizing data reported through SupportedStates, OriginalSize and
 * ResizeOptions, are forwarded to the background renderer, so a button reports whatever that
 * renderer reports. The Image* and TextColor* properties fill per-state tables in the inner
 * renderers. A state left empty is resolved at draw time through ControlStateHelper's fallback
 * chain.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Printing;


namespace BraviVia.Spezi.Themes
{
    /// <summary>
    /// Draws a button from state images, text and an optional foreground image.
    /// </summary>
    public class ButtonRenderer : IButtonRenderer
    {
        #region Members
        private string m_Name;

        /// <summary>
        /// Holds the button's state images and supplies the size and state data this class reports.
        /// </summary>
        private ImageRenderer m_BackgroundRenderer = new ImageRenderer();
        /// <summary>
        /// Reused for every foreground image; Draw stores the passed image under the current state
        /// before painting it.
        /// </summary>
        private ImageRenderer m_ForegroundRenderer = new ImageRenderer();
        private TextRenderer m_TextRenderer = new TextRenderer();
        private BraviVia.Misc.Drawing.CompositeImage.Modes m_BorderResizeMode = BraviVia.Misc.Drawing.CompositeImage.Modes.Stretch;
        private BraviVia.Misc.Drawing.CompositeImage.Modes m_CenterResizeMode = BraviVia.Misc.Drawing.CompositeImage.Modes.Stretch;
        #endregion

        #region Constructor/Destructor
        public ButtonRenderer()
        {
            // By default the caption is centred both horizontally and vertically in the button
            // rectangle.
            m_TextRenderer.Alignment = StringAlignment.Center;
            m_TextRenderer.LineAlignment = StringAlignment.Center;
        }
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

        /// <summary>
        /// Stored on the background renderer, whose setter also empties its composite cache, so new
        /// margins take effect on the next draw.
        /// </summary>
        public Margins Margins
        {
            get { return m_BackgroundRenderer.Margins; }
            set { m_BackgroundRenderer.Margins = value; }
        }
        #endregion

        #region IButtonRenderer implementation
        /// <summary>
        /// Layers are painted in order, each over the last: background, then text, then foreground
        /// image. Every layer gets the same opacity.
        /// </summary>
        public void Draw(string text, Image imgForeground, PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity)
        {
            m_BackgroundRenderer.Draw(e, rcDest, state, opacity);

            // Null and empty captions are skipped, so an image-only button draws no text.
            if (text != null && text != string.Empty)
            {
                m_TextRenderer.Draw(text, e, rcDest, state, opacity);
            }

            if (imgForeground != null)
            {
                // Overwrites this state's entry on each call, so the renderer paints the image
                // passed in now and never one from an earlier draw.
                m_ForegroundRenderer.SetImage(state, imgForeground);
                // The image's centre sits at the rectangle's midpoint,
                // e.g. a 100x40 button puts a 16x16 image at (42,12). The offset includes rcDest's
                // own X and Y.
                Rectangle rcFore = new Rectangle(rcDest.X + (rcDest.Width - imgForeground.Width) / 2, rcDest.Y + (rcDest.Height - imgForeground.Height) / 2, imgForeground.Width, imgForeground.Height);
                m_ForegroundRenderer.Draw(e, rcFore, state, opacity);
            }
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
            get { return m_BackgroundRenderer.SupportedStates; }
        }
        public Size OriginalSize
        {
            get { return m_BackgroundRenderer.OriginalSize; }
        }
        public ResizeOptions ResizeOptions
        {
            get { return m_BackgroundRenderer.ResizeOptions; }
        }
        /// <summary>
        /// Always null: the button supplies no shaped region of its own.
        /// </summary>
        public Region Region
        {
            get { return null; }
        }
        #endregion

        public Font Font
        {
            get { return m_TextRenderer.Font; }
            set { m_TextRenderer.Font = value; }
        }

        #region Convenience properties
        /// <summary>
        /// Each of these setters stores into the background renderer's table, and the getters
        /// resolve through fallbacks. For example, reading ImageHover returns the Normal image when
        /// no hover image was set.
        /// </summary>
        public Image ImageNormal
        {
            get { return m_BackgroundRenderer.GetImage(ControlState.Normal); }
            set { m_BackgroundRenderer.SetImage(ControlState.Normal, value); }
        }

        public Image ImageDisabled
        {
            get { return m_BackgroundRenderer.GetImage(ControlState.Disabled); }
            set { m_BackgroundRenderer.SetImage(ControlState.Disabled, value); }
        }

        public Image ImagePushed
        {
            get { return m_BackgroundRenderer.GetImage(ControlState.Pushed); }
            set { m_BackgroundRenderer.SetImage(ControlState.Pushed, value); }
        }

        public Image ImageHover
        {
            get { return m_BackgroundRenderer.GetImage(ControlState.Hover); }
            set { m_BackgroundRenderer.SetImage(ControlState.Hover, value); }
        }

        public Image ImageChecked
        {
            get { return m_BackgroundRenderer.GetImage(ControlState.Checked); }
            set { m_BackgroundRenderer.SetImage(ControlState.Checked, value); }
        }

        public Image ImageCheckedHover
        {
            get { return m_BackgroundRenderer.GetImage(ControlState.CheckedHover); }
            set { m_BackgroundRenderer.SetImage(ControlState.CheckedHover, value); }
        }

        public Image ImageCheckedDisabled
        {
            get { return m_BackgroundRenderer.GetImage(ControlState.CheckedDisabled); }
            set { m_BackgroundRenderer.SetImage(ControlState.CheckedDisabled, value); }
        }

        public Image ImageCheckedPushed
        {
            get { return m_BackgroundRenderer.GetImage(ControlState.CheckedPushed); }
            set { m_BackgroundRenderer.SetImage(ControlState.CheckedPushed, value); }
        }
        /// <summary>
        /// Text colours are stored per state on the text renderer; only Normal and Disabled have
        /// properties here.
        /// </summary>
        public Color TextColorNormal
        {
            get { return m_TextRenderer.GetTextColor(ControlState.Normal); }
            set { m_TextRenderer.SetTextColor(ControlState.Normal, value); }
        }
        public Color TextColorDisabled
        {
            get { return m_TextRenderer.GetTextColor(ControlState.Disabled); }
            set { m_TextRenderer.SetTextColor(ControlState.Disabled, value); }
        }
        #endregion
    }
}
