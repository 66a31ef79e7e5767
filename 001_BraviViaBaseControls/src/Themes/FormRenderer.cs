/*
 * Form renderer registered under IFormRenderer that paints the window body and its frame
 * separately, using rounded-rectangle clip paths. With no border margins it is a plain
 * ImageRenderer draw. Otherwise the body is clipped to an inner rounded rectangle, and the Border
 * renderer paints only the ring between the outer and inner paths. MarginsResize falls back to
 * MarginsBorder, which in turn falls back to the inherited Margins.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

using BraviVia.Misc.Drawing;

namespace BraviVia.BaseControls.Themes 
{	
    [ThemeType(typeof(IFormRenderer))]
	public class FormRenderer : ImageRenderer, IFormRenderer
	{
        /// <summary>
        /// Created as a PanelRenderer but exposed through Border as an ImageRenderer.
        /// </summary>
        PanelRenderer m_BorderRenderer = new PanelRenderer();
        /// <summary>
        /// Null means no explicit value was set, so the getter falls back to MarginsBorder.
        /// </summary>
        Margins m_MarginsResize = null;
        Margins m_MarginsBorder = null;
        int m_EdgeRadius = 0;

        #region IFormRenderer Members

        /// <summary>
        /// Read by callers as the resize margins; when never set it equals MarginsBorder, and
        /// therefore possibly the inherited Margins.
        /// </summary>
        public Margins MarginsResize
        {
            get
            {
                return (m_MarginsResize == null) ? MarginsBorder : m_MarginsResize;
                
            }
            set
            {
                m_MarginsResize = value;
            }
        }

        /// <summary>
        /// Null falls back to the inherited Margins, so themes that only set Margins still get a
        /// border of that thickness.
        /// </summary>
        public Margins MarginsBorder
        {
            get
            {
                return (m_MarginsBorder == null) ? Margins : m_MarginsBorder;
            }
            set
            {
                m_MarginsBorder = value;
            }
        }

        /// <summary>
        /// Corner radius of the outer path; the inner path uses this minus the top border margin.
        /// </summary>
        public int EdgeRadius
        {
            get
            {
                return m_EdgeRadius;
            }
            set
            {
                m_EdgeRadius = value;
            }
        }

        public ImageRenderer Border
        {
            get
            {
                return m_BorderRenderer;
            }
        }

        #endregion

        public override void Draw(PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity)
        {
            Margins mgn = MarginsBorder;

            // All-zero border margins mean there is no frame, so the body is drawn over the whole
            // rectangle without clipping.
            if (mgn.Left == 0 && mgn.Right == 0 && mgn.Top == 0 && mgn.Bottom == 0)
            {
                base.Draw (e, rcDest, state, opacity);
                return;
            }

            // The outer path follows the full destination rectangle with the given corner radius.
            GraphicsPath  grPath = GraphicsHelper.GetRoundedRectanglePath(
                rcDest.Left, rcDest.Top, rcDest.Width, rcDest.Height,
                EdgeRadius);

            // The inner path is inset by the border margins, e.g. rcDest 0,0,200,100 with 4-pixel
            // margins and radius 10 gives 4,4,192,92 with radius 6.
            GraphicsPath grPath2 = GraphicsHelper.GetRoundedRectanglePath(
                rcDest.Left + mgn.Left, rcDest.Top + mgn.Top,
                rcDest.Width - mgn.Left - mgn.Right, rcDest.Height - mgn.Top - mgn.Bottom,
                EdgeRadius - MarginsBorder.Top);

            Region oldClip = e.Graphics.Clip;
            // One-argument SetClip replaces the current clip, so the body is drawn only inside the
            // inner rounded path.
            e.Graphics.SetClip(grPath2);
            base.Draw(e, rcDest, state, opacity);
            // Replacing with the outer path and then excluding the inner one leaves only the frame
            // ring for the border renderer.
            e.Graphics.SetClip(grPath);
            e.Graphics.SetClip(grPath2, CombineMode.Exclude);
            Border.Draw(e, rcDest, state, opacity);
            // Restores the caller's clip, which the SetClip calls above had replaced.
            e.Graphics.Clip = oldClip;
        }
	}
}
