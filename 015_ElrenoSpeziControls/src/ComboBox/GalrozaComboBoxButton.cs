using System.Windows.Forms;
using System.Drawing;
using Elreno.Spezi.Controls;

namespace Elreno.Spezi.Controls.ComboBox
{
	/// <summary>
	/// Represents the Combo Box button that the
	/// GalrozaComboBox class uses.
	/// </summary>
	class GalrozaComboBoxButton : GalrozaButton
	{
		/// <summary>
		/// Creates the combo box button - sets up the images.
		/// </summary>
		public GalrozaComboBoxButton () : base () {
			// The base constructor flagged its images as defaults, so these setters dispose them
			// before replacing.
			ImageDisabled = ControlsHelper.LoadBitmap ("comboBoxButtonDisabled.png");
			ImageDown = ControlsHelper.LoadBitmap ("comboBoxButtonDown.png");
			ImageMouseOver = ControlsHelper.LoadBitmap ("comboBoxButtonMouseOver.png");
			ImageNormal = ControlsHelper.LoadBitmap ("comboBoxButtonNormal.png");
			Size = ImageNormal.Size;
			// Re-flags the new images so this button's Dispose releases them.
			SetDefaultImagesFlags ();
		}
	}
}
