using System.Drawing;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Must be implemented by clients of the ToolTipClient.
	/// </summary>
	public interface IToolTipClient
	{
		/// <summary>
		/// Rectangle the tooltip belongs to.
		/// </summary>
		Rectangle TT_Rect{get;}
		string TT_Text{get;}
		Font TT_Font{get;}
		StringFormat TT_Format{get;}
	}
}
