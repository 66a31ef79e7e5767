using System.Drawing;

namespace BraviVia.Spezi.Themes
{
	/// <summary>
	/// Summary description for IRenderer.
	/// </summary>
	public interface IRenderer
	{
		string Name { get;set; }
		ControlState[] SupportedStates { get; }
		/// <summary>
		/// SupportedStates may be null and OriginalSize may be empty when the renderer has neither.
		/// </summary>
		Size OriginalSize { get; }
		
		ResizeOptions ResizeOptions { get; }
		
		Region Region { get; }
	}
}
