/*
 * Mutable rectangle for script, returned by IViewPort.Rectangle, holding left, top, width and
 * height as integers.
 */
namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
	using System;
	using System.Runtime.InteropServices;

    [Guid("E92FF520-4E09-4386-9A07-714BB2C37415")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRectangle 
    {
        int Left
        {
            get; set;
        }

        int Top
        {
            get; set;
        }

        int Width
        {
            get; set;
        }

        int Height
        {
            get; set;
        }
    }
}
