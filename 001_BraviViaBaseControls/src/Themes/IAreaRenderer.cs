using System;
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
	/// The main interface for all area renderer
	/// </summary>
	public interface IAreaRenderer : IRenderer, ICloneable, IDisposable
	{
		/// <summary>
		/// Area drawing takes no ControlState, unlike the image renderer's Draw; only bounds and
		/// opacity vary.
		/// </summary>
		void Draw( PaintEventArgs e, Rectangle rcDest, double opacity );
	}
} // namespace BraviVia.BaseControls.Themes
