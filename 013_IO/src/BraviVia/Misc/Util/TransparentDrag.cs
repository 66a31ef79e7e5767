using System;
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.Misc.Util
{
    /// <summary>
    /// Shows a see-through picture of the dragged data that follows the mouse cursor during a
    /// drag operation.
    /// </summary>
    public class TransparentDrag
    {
        private double m_Opacity = 0.5;
        private Form m_Form;
        private Point m_HotSpot;

        public double Opacity
        {
            get { return m_Opacity; }
            set { m_Opacity = value; }
        }

        /// <summary>
        /// Shows the picture; (hotX, hotY) is the point of the picture that sits at the cursor,
        /// a negative hotY puts the picture below it.
        /// </summary>
        public void StartDrag(Image image, int hotX, int hotY)
        {
            CompleteDrag();
            m_HotSpot = new Point(hotX, hotY);
            m_Form = new Form();
            m_Form.FormBorderStyle = FormBorderStyle.None;
            m_Form.ShowInTaskbar = false;
            m_Form.TopMost = true;
            m_Form.StartPosition = FormStartPosition.Manual;
            m_Form.Opacity = m_Opacity;
            m_Form.BackgroundImage = image;
            m_Form.Size = image.Size;
            MoveDrag();
            m_Form.Show();
        }

        /// <summary>
        /// Moves the picture to the current cursor position.
        /// </summary>
        public void MoveDrag()
        {
            if (m_Form != null)
            {
                Point pt = Cursor.Position;
                m_Form.Location = new Point(pt.X - m_HotSpot.X, pt.Y - m_HotSpot.Y);
            }
        }

        /// <summary>
        /// Removes the picture.
        /// </summary>
        public void CompleteDrag()
        {
            if (m_Form != null)
            {
                m_Form.Close();
                m_Form.Dispose();
                m_Form = null;
            }
        }
    }
}
