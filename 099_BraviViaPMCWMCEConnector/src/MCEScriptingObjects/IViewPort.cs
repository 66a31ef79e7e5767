/*
 * Script view of a browser view port; MediaCenter wraps the browser's custom and shared view ports
 * in it on each browser change, and shows players in the custom one.
 */
namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
	using System;
	using System.Runtime.InteropServices;

    [Guid("3FCC1043-A3D2-4BB3-AE16-FFF595380A59")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IViewPort 
    {
        bool Visible
        {
            get; set;
        }

        IRectangle Rectangle
        {
            get;
        }

        bool FullScreen
        {
            get;
            set;
        }

		void Focus();
    }
}
