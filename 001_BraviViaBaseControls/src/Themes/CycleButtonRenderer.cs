/*
 * Cycle button renderer registered under ICycleButtonRenderer. The background covers the whole
 * control. Two separate margin sets carve rectangles out of it: CycleMargins for the cycle area
 * that callers ask for through GetCycleRectangle, and TextMargins for the single-line,
 * ellipsis-trimmed, left-aligned caption. Drawing itself is the inherited button sequence.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;

using BraviVia.Misc.Drawing;
using BraviVia.Misc.Util;

namespace BraviVia.BaseControls.Themes
{
    [ThemeType(typeof(ICycleButtonRenderer))]
    public class CycleButtonRenderer : ButtonRendererBase, ICycleButtonRenderer
    {
        #region Construction
        public CycleButtonRenderer()
        {
            base.Text.Align = ContentAlignment.MiddleLeft;
            base.Text.MultiLine = false;
            base.Text.Trimming = StringTrimming.EllipsisCharacter;
        }
        #endregion	

        #region Public Methods
        /// <summary>
        /// Shrinks the control rectangle by CycleMargins on every side, e.g. 0,0,120,24 with
        /// margins left 96, others 0 gives 96,0 to 120,24.
        /// </summary>
        public Rectangle GetCycleRectangle(Rectangle rcCtrl)
        {
            return Rectangle.FromLTRB(rcCtrl.Left + m_CycleMargins.Left, rcCtrl.Top + m_CycleMargins.Top, rcCtrl.Right - m_CycleMargins.Right, rcCtrl.Bottom - m_CycleMargins.Bottom);
        }
        #endregion

        #region Public Properties
        public Margins CycleMargins
        {
            get
            {
                return m_CycleMargins;
            }
            set
            {
                m_CycleMargins = value;
            }
        }
        public Margins TextMargins
        {
            get
            {
                return m_TextMargins;
            }
            set
            {
                m_TextMargins = value;
            }
        }
        #endregion

        #region Member variables
        /// <summary>
        /// Both margin sets start at zero, so until a theme sets them the cycle and text rectangles
        /// equal the rectangles passed in.
        /// </summary>
        Margins m_CycleMargins = new Margins(0, 0, 0, 0);
        Margins m_TextMargins = new Margins(0, 0, 0, 0);

        #endregion

        #region Public methods
        /// <summary>
        /// Forwards unchanged to the base sequence, so layout differences come only from the
        /// overridden rectangle methods.
        /// </summary>
        public override void Draw(PaintEventArgs e, Rectangle rcDest, ControlState state,
            double opacity, string text, IImageRenderer foreground)
        {
            base.Draw(e, rcDest, state, opacity, text, foreground);
        }
        #endregion
        #region Protected methods
        /// <summary>
        /// The base Draw passes the content rectangle here, so TextMargins apply on top of
        /// ContentMargins; the foreground image position is ignored. Example: content 0..120 with
        /// TextMargins left 4, right 20 gives text from 4 to 100.
        /// </summary>
        protected override Rectangle GetTextRectangle(Rectangle rcCtrl, Image imgForeground)
        {
            return Rectangle.FromLTRB(rcCtrl.Left + m_TextMargins.Left, rcCtrl.Top + m_TextMargins.Top, rcCtrl.Right - m_TextMargins.Right, rcCtrl.Bottom - m_TextMargins.Bottom);
        }

        /// <summary>
        /// Lays the background over the whole control rectangle.
        /// </summary>
        protected override Rectangle GetBackgroundImageRectangle(Rectangle rc)
        {
            return rc;
        }
        #endregion
        }
}
