/*
 * A table header cell that stores its display text as its value. It gets header visuals, a context
 * menu and a behavior that keeps it from being selected, plus sorting when flagged sortable. Its
 * context menu is the owning view's show/hide-column menu.
 */
namespace BraviVia.BaseControls.TableView
{
	public class HeaderCell : CellBase, ICellContextMenu
	{
		public HeaderCell () : this (null, false)
		{
		}
		bool m_bSortable = false;

		public HeaderCell (string DisplayText, bool bSortable)
		{
			m_DisplayText = DisplayText;
			m_bSortable = bSortable;

			Visual = new VisualHeader (m_bSortable);

			// The context menu behavior is added unconditionally.
			Behaviors.Add (new BehaviorContextMenu());

			Behaviors.Add (new BehaviorUnSelectable ());

			if (m_bSortable)
			{
				Behaviors.Add (new BehaviorSort ());
			}
		}

		public HeaderCell (string DisplayText) : this (DisplayText, false)
		{
		}

		public HeaderCell (HeaderCell Source) : base (Source)
		{
			m_DisplayText = Source.m_DisplayText;
			m_bSortable = Source.m_bSortable;
		}
		string m_DisplayText;

		public override object GetValue (Position Position)
		{
			return m_DisplayText;
		}
		public override void SetValue (Position Position, object Value)
		{
			// A value that is not a string is stored as null because of the "as" cast.
			m_DisplayText = Value as string;
		}
		public GalrozaMenuItemList GetContextMenu (Position Position)
		{
			// Returns null, meaning no menu, when the cell's data view is not an ITableView.
			ITableView View = DataView as ITableView;
			if (View != null)
			{
				return View.GetShowHideColumnMenu ();
			}

			return null;
		}
	}
}
