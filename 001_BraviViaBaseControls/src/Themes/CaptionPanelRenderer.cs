/*
 * Caption panel renderer registered under ICaptionPanelRenderer, behaving exactly like
 * PanelRenderer.
 */
using System.Windows.Forms;

namespace BraviVia.BaseControls.Themes 
{	
	[ThemeType(typeof(ICaptionPanelRenderer))]
	public class CaptionPanelRenderer : PanelRenderer, ICaptionPanelRenderer
	{
		#region Construction
		
		public CaptionPanelRenderer()
		{
		}

		#endregion
	}
}
