using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// The main interface for all image renderer
	/// </summary>
	public interface IImageRenderer : IRenderer
	{
		/// <summary>
		/// The state picks the image that is drawn; GetImage returns that image for the same state.
		/// </summary>
		void Draw( PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity );

		/// <summary>
		/// Returns the image which will be drawn with the specified state
		/// </summary>
		Image GetImage( ControlState state );	
	}
} // namespace BraviVia.BaseControls.Themes
