/*
 * Combo box renderer registered under IComboBoxRenderer. It draws a button-style face that shows
 * the caption only in DropDownList mode. The caption is single-line, trimmed with an ellipsis, and
 * placed inside horizontal TextMargins.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace BraviVia.BaseControls.Themes
{
	[ThemeType(typeof(IComboBoxRenderer))]
	public class ComboBoxRenderer : ButtonRenderer, IComboBoxRenderer
	{

#region Construction

		public ComboBoxRenderer()
		{
			Text.Align = ContentAlignment.MiddleLeft;
			Text.MultiLine = false;
			Text.Trimming = StringTrimming.EllipsisCharacter;
        }

#endregion

        public void Draw(PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity,
            string text, IImageRenderer foreground, ComboBoxStyle style)
        {
            // Any style other than DropDownList has its text cleared, so the base Draw skips the
            // text step and paints only the background, focus and image.
            if (style != ComboBoxStyle.DropDownList)
                text = null;

            base.Draw(e, rcDest, state, opacity, text, foreground);
        }

#region Private members
        Margins m_TextMargins = new Margins(0, 0, 0, 0);

#endregion
		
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
        /// <summary>
        /// Applies only the left and right TextMargins and ignores the image, e.g. x=4 width 100
        /// with margins left 2, right 18 gives x=6 width 80; top and bottom stay as passed.
        /// </summary>
        protected override Rectangle GetTextRectangle(Rectangle rc, Image imgForeground)
        {
            Margins mgn = TextMargins;
            rc.Width -= mgn.Left + mgn.Right;
            rc.X += mgn.Left;
            return rc;
        }
		}

}
