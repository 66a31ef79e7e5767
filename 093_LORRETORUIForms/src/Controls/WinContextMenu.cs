using System.Windows.Forms;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Context menu of the LORRETOR windows; the base of the player context menus and the
	/// default (main window) menu.
	/// </summary>
	public class WinContextMenu : ContextMenu
	{
	}
}
