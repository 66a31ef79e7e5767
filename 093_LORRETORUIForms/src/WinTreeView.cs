using System.Windows.Forms;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Summary description for WinTreeView.
	/// </summary>
	public class WinTreeView : System.Windows.Forms.TreeView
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
