/*
 * Text box carrying a settable ControlID string, null until assigned.
 */
namespace LORRETOR.UI.Forms
{
	public class WinTextBox: System.Windows.Forms.TextBox
	{
		string controlID = null;

		public string ControlID
		{
			get{ return controlID; }
			set{ controlID = value; }
		}
	}
}
