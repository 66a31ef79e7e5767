namespace BraviVia.Spezi.Themes
{
	/// <summary>
	/// Summary description for IRendererClient.
	/// </summary>
	public interface IRendererClient
	{
		/// <summary>
		/// Identifies the theme item; ResetRenderer drops the renderer so it is looked up again.
		/// </summary>
		string ThemeItemID { get; set; }
		
		void ResetRenderer();
	}
}
