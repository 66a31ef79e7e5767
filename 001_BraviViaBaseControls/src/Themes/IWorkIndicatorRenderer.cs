using System.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel;

namespace BraviVia.BaseControls.Themes
{
	#region IWorkIndicatorRenderer interface
	/// <summary>
	/// Renderer for work indicators.
	/// </summary>
	public interface IWorkIndicatorRenderer : IRenderer
	{
		/// <summary>
		/// The renderer supplies the timing: AnimationTime and StepsPerLoop are read-only, and the
		/// control passes the step to paint to Draw as nPos.
		/// </summary>
		int AnimationTime { get; }
		int StepsPerLoop { get; }
		
		/// <summary>
		/// Paints the workindicator.
		/// </summary>
		/// <param name="e">PaintEventArgs</param>
		/// <param name="rcDest">The bounding rectangle of the work indicator</param>
		/// <param name="state">The state of the work indicator</param>
		/// <param name="opacity">The opacity of the work indicator</param>
		void Draw( PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity, int nPos );
	}
	#endregion
} // namespace BraviVia.BaseControls.Themes
