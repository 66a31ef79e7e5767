using System.Windows.Forms;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Summary description for WinTextBox.
	/// </summary>
	public class WinTextBox : System.Windows.Forms.TextBox
	{
		/// <summary>
		/// Identifier carried for the skinning layer; not used by the control itself.
		/// </summary>
		string controlID;
		public string ControlID
		{
			get { return controlID; }
			set { controlID = value; }
		}
	}
}
