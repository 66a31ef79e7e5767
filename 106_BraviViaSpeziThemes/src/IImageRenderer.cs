/*
 * Contract for renderers that paint an image-only element per control state.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.Spezi.Themes
{
	public interface IImageRenderer : IRenderer
	{
		void Draw(PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity);
	}
}
