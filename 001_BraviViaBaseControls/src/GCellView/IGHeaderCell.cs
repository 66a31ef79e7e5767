namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// IGHeaderCell defines the properties and operations that a class must support to override a GHeaderCellBase
	/// </summary>
	public interface IGHeaderCell : IGCell
	{
		#region Properties
		/// <summary>
		/// Enables collapsing or expanding the corresponding list items
		/// </summary>
		bool CanCollapse
		{
			get;
			set;
		}

		/// <summary>
		/// Group information used for collapsing the corresponding items.
		/// </summary>
		GroupInfoList GroupInfoList
		{
			get;
			set;
		}
		#endregion
	}
}
