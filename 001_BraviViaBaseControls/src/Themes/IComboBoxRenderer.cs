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
	/// Renderer for combobox controls.
	/// </summary>
	public interface IComboBoxRenderer : IButtonRenderer, IRenderer
	{
		/// <summary>
		/// Draws the control.
		/// </summary>
		/// <param name="e">PaintEventArgs</param>
		/// <param name="rcDest">The bounding rectangle of the button</param>
		/// <param name="state">The button state</param>
		/// <param name="opacity">The opacity of the control</param>
		/// <param name="text">The text of the button</param>
		/// <param name="style">The combobox style, which determines the layout of the button</param>
		void Draw( PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity, string text, IImageRenderer foreground, ComboBoxStyle style );

		/// <summary>
		/// TextMargins is separate from the Margins property inherited from IRenderer and can be
		/// replaced after creation, so callers changing the text inset must set this one.
		/// </summary>
		Margins TextMargins { get; set; }
	}
} // namespace BraviVia.BaseControls.Themes
