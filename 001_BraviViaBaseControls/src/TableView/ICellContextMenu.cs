using System.Windows.Forms;

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Describes abilities that an column must implement to provide cell specific context menues to the user.
	/// </summary>
	public interface ICellContextMenu
	{
		///<summary>
		///  Make a list of the cell specific menu items.
		///</summary>
		///<param name="p_Position">The position of the cell for which the list is requested.</param>
		///<returns>The implementation should return the list of the cell specific MenuItems.</returns>
		GalrozaMenuItemList GetContextMenu(Position p_Position);
	}
}
