namespace BraviVia.BaseControls
{
	/// <summary>
	/// The possible fixed panels.
	/// </summary>
	public enum FixedPanel
	{
		/// <summary>
		/// Which panel keeps its size.
		/// </summary>
		None,
		Panel1,
		Panel2
	};
}
