/*
 * Picture box carrying a settable ControlID string, null until assigned.
 */
namespace LORRETOR.UI.Controls
{
	public class WinPictureBox: System.Windows.Forms.PictureBox
	{
		string controlID = null;

		public string ControlID
		{
			get{ return controlID; }
			set{ controlID = value; }
		}
	}
}
