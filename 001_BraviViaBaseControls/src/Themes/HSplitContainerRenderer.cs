namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Summary description for HSplitContainerRenderer.
	/// </summary>
	[ThemeType(typeof(IHSplitContainerRenderer))]
	public class HSplitContainerRenderer : SplitContainerRenderer, IHSplitContainerRenderer
	{
		/// <summary>
		/// All behaviour comes from SplitContainerRenderer.
		/// </summary>
		public HSplitContainerRenderer()
		{
		}
	}
}
