using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Renderer for button controls.
	/// </summary>
	public interface IButtonRenderer : IRenderer
	{
		/// <summary>
		/// State, opacity and the foreground image renderer are all supplied by the caller on each
		/// paint.
		/// </summary>
		void Draw( PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity, string text, IImageRenderer foreground );

		/// <summary>
		/// Calculates the required size without considering the margin.
		/// </summary>
		Size GetTextSize( Graphics gr, string text );
	}
} // namespace BraviVia.BaseControls.Themes
