namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Preparation for the upcoming version of the control to make sorting
	/// and indexing of the datasource available to the user.
	/// </summary>
	public delegate void SortingEventHandler (object sender, SortingEventArgs e);
}
