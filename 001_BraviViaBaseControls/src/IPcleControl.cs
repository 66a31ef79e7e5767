namespace BraviVia.BaseControls
{
	/// <summary>
	/// Interface every PcleControl must implement.
	/// </summary>
	public interface IPcleControl
	{
		/// <summary>
		/// Opacity members applied to the control.
		/// </summary>
		double Opacity{get; set;}
		double OpacityForeground{get; set;}
		string ControlID{get; set;}
	}
}
