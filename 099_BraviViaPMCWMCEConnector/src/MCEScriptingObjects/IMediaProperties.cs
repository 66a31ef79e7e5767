namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// The current media's properties, each one an ExProperty read from the player when asked.
	/// </summary>
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IMediaProperties
	{
		IExProperty Item(string name);
	}
}
