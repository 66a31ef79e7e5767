using System.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel;

namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Renderer for cycle button controls.
	/// </summary>
	public interface ICycleButtonRenderer : IButtonRenderer, IRenderer
	{
		/// <summary>
		/// Maps the control bounds rcCtrl to the rectangle of the cycle part.
		/// </summary>
		Rectangle GetCycleRectangle( Rectangle rcCtrl );
	}
} // namespace BraviVia.BaseControls.Themes
