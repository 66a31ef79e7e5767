namespace BraviVia.BaseControls
{
	/// <summary>
	/// Specifies how the GroupView is collapsed after assigning a list
	/// </summary>
	public enum GroupViewCollapseMode
	{
		/// <summary>
		/// all items are expanded
		/// </summary>
		ExpandAll,
		/// <summary>
		/// all items are collapsed
		/// </summary>
		CollapseAll,
		/// <summary>
		/// The Collapse/Expand states of the new list will be remembered according to the group key
		/// </summary>
		RememberedState
	}
}
