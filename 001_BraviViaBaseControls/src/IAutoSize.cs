namespace BraviVia.BaseControls
{
	/// <summary>
	/// Interface that must be implemented to enable the AutoSize functionality for a control.
	/// </summary>
	public interface IAutoSize
	{
		/// <summary>
		/// Turns automatic sizing on or off.
		/// </summary>
		bool AutoSize {get; set;}

		AutoSizeHelper AutoSizeHelper {get;}
	}
}
