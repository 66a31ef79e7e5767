namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
	using System.Windows.Forms;

	using BraviVia.PMC.Base.Remote;

	public delegate void PlayerStateChangeEventHandler(object sender, PlayerStateChangeEventArgs args);
	public delegate void NavigationEnableEventHandler(object sender, NavigationEnableEventArgs args);
	/// <summary>
	/// Produces the value of a named media property on demand.
	/// </summary>
	public delegate string ExPropertyValue(string name);
}
