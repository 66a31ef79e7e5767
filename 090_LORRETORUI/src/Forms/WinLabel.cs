/*
 * Windows Forms label carrying a settable ControlID string, null until assigned.
 */
using System.Windows.Forms;

namespace LORRETOR.UI.Forms
{
	public class WinLabel : Label
	{
		string controlID = null;

		public string ControlID
		{
			get{ return controlID; }
			set{ controlID = value; }
		}
	}
}
