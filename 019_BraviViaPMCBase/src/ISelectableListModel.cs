/*
 * Extends IListModel with selection by index, a selection mode (single, multi or always one), and
 * a SelectionChanged event.
 */
using System.Collections;

namespace BraviVia.PMC.Base
{
	public enum ListSelectMode
	{
		Single, Multi, AlwaysOne
	}

	public interface ISelectableListModel : IListModel
	{
		ArrayList SelectedItems{get;}
		ListSelectMode SelectMode{get; set; }

		bool IsSelected(int index);
		void SelectItem(int index);
		void UnselectItem(int index);
		void ClearSelection();

		event System.EventHandler SelectionChanged;
	}
}
