/*
 * Windows Forms check box carrying a settable ControlID string, null until assigned.
 */
using LORRETOR.UI.Controls;

namespace LORRETOR.UI.Controls
{
	public class WinCheckBox: System.Windows.Forms.CheckBox
	{
		string controlID = null;

		public string ControlID
		{
			get{ return controlID; }
			set{ controlID = value; }
		}
	}
}
