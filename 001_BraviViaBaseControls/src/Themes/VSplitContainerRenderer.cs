namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Summary description for VSplitContainerRenderer.
	/// </summary>
	[ThemeType(typeof(IVSplitContainerRenderer))]
	public class VSplitContainerRenderer : SplitContainerRenderer, IVSplitContainerRenderer
	{
		/// <summary>
		/// All behaviour comes from SplitContainerRenderer.
		/// </summary>
		public VSplitContainerRenderer()
		{
		}
	}
}
