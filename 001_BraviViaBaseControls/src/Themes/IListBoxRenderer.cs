using System.Collections;
using System.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel;

namespace BraviVia.BaseControls.Themes
{
	#region IListBoxRenderer
	/// <summary>
	/// Renderer for list boxes.
	/// </summary>
	public interface IListBoxRenderer : IRenderer
	{
		/// <summary>
		/// Renders the detail caption.
		/// </summary>
		void Draw( PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity );

		/// <summary>
		/// Retrieves the frame of an item at the specified index.
		/// </summary>
		/// <param name="rcCtrl">The bounding rectangle of the control</param>
		Rectangle GetItemRectangle( Rectangle rcCtrl, IList items, int nItemIndex );

		/// <summary>
		/// Renders the detail rows.
		/// </summary>
		void DrawItem( DrawItemEventArgs e, Rectangle rcItem, ControlState state, double opacity, string text );
	}
	#endregion
} // namespace BraviVia.BaseControls.Themes
