/*
 * A name and value pair for script; DispId 0 makes Name the default member when a caller reads the
 * object itself.
 */
namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
	using System;
	using System.Runtime.InteropServices;

    [Guid("D86A04BD-C2BF-4cef-A029-D836D0CA05FA")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IExProperty 
    {
	    [DispId(0)]
        string Name
        {
            get;
        }

	    [DispId(1)]
        string Value
        {
            get;
        }
    }
}
