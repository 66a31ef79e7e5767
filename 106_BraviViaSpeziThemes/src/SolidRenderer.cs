/*
 * Fills a rectangle with one colour, held in a SolidBrush, the same for every state; opacity is
 * applied by rewriting the colour's alpha.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace BraviVia.Spezi.Themes
{
    /// <summary>
    /// Summary description for SolidRenderer.
    /// </summary>
    public class SolidRenderer : IImageRenderer
    {
        #region IImageRenderer implementation
        /// <summary>
        /// One element, holding the enum's default value.
        /// </summary>
        private static ControlState[] m_States = new ControlState[1];
        #endregion

        #region Member Variables
        public Color Color
        {
            get { return m_Brush.Color; }
            set { m_Brush.Color = value; }
        }

        /// <summary>
        /// Starts as Color.Empty, which is fully transparent, until Color is set.
        /// </summary>
        private SolidBrush m_Brush = new SolidBrush(Color.Empty);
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
            get { return Size.Empty; }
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
            // Opacity replaces the colour's own alpha with opacity × 255, truncated, so 0.5 gives
            // 127. Opacity must lie between 0 and 1, since Color.FromArgb rejects an alpha outside
            // 0 to 255.
            if (m_Brush == null) return;

            // fill
            if (opacity == 1)
                e.Graphics.FillRectangle(m_Brush, rcDest);
            else
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb((int)(opacity * 255), m_Brush.Color)), rcDest);
        }
        #endregion
    }
}
