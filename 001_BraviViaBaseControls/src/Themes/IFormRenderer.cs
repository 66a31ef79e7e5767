using System.Design;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel;

namespace BraviVia.BaseControls.Themes
{
	#region IFormRenderer interface
	/// <summary>
	/// Renderer for forms with solid/optional transparency border.
	/// </summary>
	public interface IFormRenderer : IImageRenderer, IRenderer
	{
		/// <summary>
		/// Gets/sets the resize margins.
		/// </summary>
		/// <remarks>All margins must be less or equal than the border margins</remarks>
		Margins MarginsResize { get; set; }

		/// <summary>
		/// Gets/sets the border margins.
		/// </summary>
		Margins MarginsBorder { get; set; }

		/// <summary>
		/// The radius used for rounded edges.
		/// </summary>
		int EdgeRadius { get; set; }
	}
	#endregion
} // namespace BraviVia.BaseControls.Themes
