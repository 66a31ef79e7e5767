using System.Windows.Forms;
using System.Drawing;
using Elreno.Spezi.Controls;

namespace Elreno.Spezi.Controls.ComboBox
{
	/// <summary>
	/// Represents the ComboList button the GalrozaComboBox uses to drop down
	/// the list when clicked on.
	/// </summary>
	class GalrozaComboListButton : GalrozaButton
	{
		/// <summary>
		/// Creates the combo list button and loads/sets the properties of the button.
		/// </summary>
		public GalrozaComboListButton () : base () {
			ImageDisabled = ControlsHelper.LoadBitmap ("comboListButtonDisabled.png");
			ImageDown = ControlsHelper.LoadBitmap ("comboListButtonDown.png");
			ImageMouseOver = ControlsHelper.LoadBitmap ("comboListButtonMouseOver.png");
			ImageNormal = ControlsHelper.LoadBitmap ("comboListButtonNormal.png");
			Size = ImageNormal.Size;
			// Caption offsets are in thousandths of the control size in ten-foot mode; the down
			// offset adds to this normal one.
			Offset = new Point (70, 0);
			OffsetDisabled = new Point (0, 0);
			OffsetDown = new Point (5, 50);
			OffsetOver = new Point (0, 0);
			CaptionHorizontalAlign = StringAlignment.Near;
			CaptionVerticalAlign = StringAlignment.Center;
		}
	}
}
