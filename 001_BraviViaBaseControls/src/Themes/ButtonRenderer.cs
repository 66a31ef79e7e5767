/*
 * Plain push button renderer, registered under IButtonRenderer, with centred text, 4-pixel content
 * margins and a background covering the whole rectangle.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace BraviVia.BaseControls.Themes
{
		[ThemeType(typeof(IButtonRenderer))]
	public class ButtonRenderer : ButtonRendererBase
	{

#region Construction

		public ButtonRenderer()
		{
			Text.Align = ContentAlignment.MiddleCenter;
			ContentMargins = new Margins(4, 4, 4, 4);
		}

#endregion

		/// <summary>
		/// The background image is laid over the full control rectangle with no offset.
		/// </summary>
		protected override Rectangle GetBackgroundImageRectangle(Rectangle rc)
		{
			return rc;
		}

		}

}
