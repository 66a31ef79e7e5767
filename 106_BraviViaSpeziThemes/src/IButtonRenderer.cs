/*
 * Contract for renderers that draw a button from text, a foreground image, a target rectangle, a
 * state and an opacity.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.Spezi.Themes
{
	/// <summary>
	/// Summary description for IButtonRenderer.
	/// </summary>
	public interface IButtonRenderer : IRenderer
	{
		void Draw(string text, Image imgForeground, PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity);
	}
}
