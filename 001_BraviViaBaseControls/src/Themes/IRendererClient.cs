using System;
using System.Design;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel;

namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Interface for all controls that can use an external renderer from the theme assigned to the control's parent.
	/// </summary>
	public interface IRendererClient
	{
		/// <summary>
		/// The ID pattern this control searches for in its own theme.
		/// </summary>
		string ThemeItemID { get; set; }

		/// <summary>
		/// The type of renderer a control will use.
		/// </summary>
		Type RendererType { get; }

		/// <summary>
		/// Sets the internally cached renderer to null.
		/// </summary>
		void ResetRenderer();
	}
} // namespace BraviVia.BaseControls.Themes
