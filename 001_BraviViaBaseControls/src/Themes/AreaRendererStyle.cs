/*
 * Lists the ways an area renderer can fill its rectangle: several image modes, solid and blended
 * colour fills, and frame, rectangle, ellipse or border shapes.
 */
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
	/// The rendering style of area
	/// </summary>
	public enum AreaRendererStyle
	{
		None,
		NormalImage,
		TiledImage,
		StretchedImage,
		CompositeImage,
		SolidColor,
		LinearGradient,
		ColorBlend,
		Frame,
		Rectangle,
		Ellipse,
		Border,
	}
} // namespace BraviVia.BaseControls.Themes
