using System;

namespace Elreno.Spezi.Controls
{
	/// <summary>
	/// Check box (the PcleCheckBox of the dialogs and pages): a click toggles Checked, and every change of Checked
	/// raises CheckedChanged with the new value.
	/// </summary>
	public class GalrozaCheckBox : GalrozaCheckable
	{
		public GalrozaCheckBox()
		{
			this.Click += new EventHandler(OnClick);
		}

		public override bool Checked
		{
			get { return base.Checked; }
			set
			{
				if (base.Checked != value)
				{
					base.Checked = value;
					OnCheckedChanged(value);
				}
			}
		}

		private void OnClick(object sender, EventArgs e)
		{
			Checked = !Checked;
		}
	}
}
