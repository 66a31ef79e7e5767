/*
 * Caption bar button renderer registered under ICaptionButtonRenderer, behaving exactly like
 * ButtonRenderer.
 */
using System.Windows.Forms;

namespace BraviVia.BaseControls.Themes
{
	[ThemeType(typeof(ICaptionButtonRenderer))]
	public class CaptionButtonRenderer : ButtonRenderer, ICaptionButtonRenderer
	{
		#region Construction

		public CaptionButtonRenderer()
		{
		}

		#endregion


	}
}
