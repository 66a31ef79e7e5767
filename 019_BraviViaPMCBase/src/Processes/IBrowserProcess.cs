/*
 * Business process for browsing a list model, with query models, a selected item and a flag for a
 * running query.
 */
namespace BraviVia.PMC.Base.Processes
{
	public interface IBrowserProcess : OOF.IBusinessProcess
	{
		bool Editable{get;}
		IListModel Model{get; set;}
		IListModel Queries{get; set;}
		object SelectedItem{get; set;}
		bool QueryRunning{get;}
	}
}
