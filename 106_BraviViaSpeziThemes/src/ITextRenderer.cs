using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.Spezi.Themes
{
	/// <summary>
	/// Summary description for ITextRenderer.
	/// </summary>
	public interface ITextRenderer : IRenderer
	{
		/// <summary>
		/// Draws text in rcDest using the state's colour faded by opacity.
		/// </summary>
		void Draw(string text, PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity);
	}
}
