namespace BraviVia.PMC.Settings.PropertyEditors
{
	/// <summary>
	/// A property editor the configuration page can order: wider editors first, then by property
	/// name.
	/// </summary>
	public interface ICompareablePropertyEditor
	{
		int Weight { get; }
		string PropertyName { get; }
	}
}
