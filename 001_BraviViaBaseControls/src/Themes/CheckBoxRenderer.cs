/*
 * Check box renderer registered under ICheckBoxRenderer. The inherited Image, the check glyph, is
 * drawn at the left edge and centred vertically. The caption is left-aligned and starts right
 * after the glyph. Per-state images, including the indeterminate ones, are stored through GetImage
 * and SetImage by ControlState. Both layout overrides read Image, so a glyph must be assigned
 * before drawing.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using BraviVia.Misc.Drawing;

namespace BraviVia.BaseControls.Themes 
{	
	[ThemeType(typeof(ICheckBoxRenderer))]
	public class CheckBoxRenderer : ButtonRendererBase, ICheckBoxRenderer
	{
		public CheckBoxRenderer()
        {
            Text.Align = ContentAlignment.MiddleLeft;
		}

        /// <summary>
        /// Each indeterminate property stores one image keyed by its ControlState, alongside the
        /// checked and unchecked images kept by the base renderer.
        /// </summary>
        public Image ImageIndeterminate
        {
            get { return GetImage(ControlState.Indeterminate); }
            set { SetImage(ControlState.Indeterminate, value); }
        }

        public Image ImageIndeterminateMouseOver
        {
            get { return GetImage(ControlState.IndeterminateMouseOver); }
            set { SetImage(ControlState.IndeterminateMouseOver, value); }
        }

        public Image ImageIndeterminateDisabled
        {
            get { return GetImage(ControlState.IndeterminateDisabled); }
            set { SetImage(ControlState.IndeterminateDisabled, value); }
        }

        public Image ImageIndeterminateDown
        {
            get { return GetImage(ControlState.IndeterminateDown); }
            set { SetImage(ControlState.IndeterminateDown, value); }
        }

		/// <summary>
		/// Moves the text past the glyph width and ignores the foreground image, e.g. content
		/// rectangle x=4 width 100 with a 13-pixel glyph gives x=17 width 87.
		/// </summary>
		protected override Rectangle GetTextRectangle(Rectangle rc, Image imgForeground)
		{
            rc.Width -= Image.Width;
            rc.X += Image.Width;
			return rc;
		}

        /// <summary>
        /// The glyph is placed at x=0 whatever rc.X is, and centred vertically with integer
        /// division, e.g. rc height 20 and glyph height 13 give y=3.
        /// </summary>
        protected override Rectangle GetBackgroundImageRectangle(Rectangle rc)
        {
            Size s = Image.Size;
            Point pt = new Point(0, (rc.Height - s.Height) / 2);
            return new Rectangle(pt, s);
        }
	}
}
