using System;
using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Palettes
{
	/// <summary>
	/// Two-state button of the palettes. A click turns it over and raises CheckedChanged; setting
	/// Checked from code only changes the look.
	/// </summary>
	public class PaletteCheckBox : GalrozaCheckable
	{
		public PaletteCheckBox()
		{
			this.Click += new EventHandler(OnClickCheckBox);
		}

		/// <summary>
		/// Sets the checked state and, if fireEvent is true, raises CheckedChanged with it.
		/// </summary>
		public void SetCheckedState(bool isChecked, bool fireEvent)
		{
			Checked = isChecked;

			if (fireEvent)
			{
				OnCheckedChanged(isChecked);
			}
		}

		private void OnClickCheckBox(object sender, EventArgs e)
		{
			SetCheckedState(!Checked, true);
		}
	}
}
