/*
 * String key and value store for script; PluginHost serves one instance as both DataManager and
 * SettingsManager.
 */
namespace BraviVia.PMC.WMCEConnector.PMCScriptingObjects
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("AE67D7B8-249D-4c0d-A09F-4AF749F9E6CD")]
    [ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IDataManager
	{
	    string GetValue(string key);

	    void SetValue(string key, string val);
	}
}
