/*
 * Read-only flags that a page reads through MediaCenter.Capabilities to learn what the host
 * permits, such as video, audio, DirectX and intensive rendering, and whether it runs on a console
 * or a TV display.
 */
namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
	using System;
	using System.Runtime.InteropServices;

    [Guid("974B85E1-5F6C-4E43-B025-F2B4C9861CA4")]
    [ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICapabilities 
    {
        bool IsIntensiveRenderingAllowed
        {
            get;
        }

        bool IsVideoAllowed
        {
            get;
        }

        bool IsAudioAllowed
        {
            get;
        }
    
        bool IsConsole
        {
            get;
        }

        bool IsDisplayTV
        {
            get;
        }
               
        bool IsDirectXAllowed
        {
            get;
        }
    }
}
