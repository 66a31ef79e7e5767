/*
 * Checked menu button renderer registered under ICheckedMenuButtonRenderer, with 2-pixel content
 * margins and a background covering the whole rectangle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Printing;

using BraviVia.Misc.Drawing;

namespace BraviVia.BaseControls.Themes 
{	
	[ThemeType(typeof(ICheckedMenuButtonRenderer))]
	public class CheckedMenuButtonRenderer : ButtonRendererBase, ICheckedMenuButtonRenderer
	{
        public CheckedMenuButtonRenderer()
        {
            base.ContentMargins = new Margins(2, 2, 2, 2);
        }

        /// <summary>
        /// Lays the background over the whole control rectangle.
        /// </summary>
        protected override Rectangle GetBackgroundImageRectangle(Rectangle rc)
        {
            return rc;
        }
		}
}
