/*
 * Tree view carrying a settable ControlID string, null until assigned.
 */
using System.Windows.Forms;

namespace LORRETOR.UI.Forms
{
	public class WinTreeView: TreeView
	{
		string controlID = null;

		public string ControlID
		{
			get{ return controlID; }
			set{ controlID = value; }
		}
	}
}
