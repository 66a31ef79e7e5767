/*
 * Script view of the media experience, reached through MediaCenter.Experience: its type, play
 * state, position and rate, with skip and full-screen commands. MediaCenter.GoToFullScreen
 * forwards to it.
 */
namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
	using System;
	using System.Runtime.InteropServices;

    [Guid("340B7CC2-4B56-44d3-BFE8-DD97AD3D2F12")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IExperience 
    {   
        int Type
        {
            get;
        }

        int PlayState
        {
            get;
        }

        int MediaPosition
        {
            get;
            set;
        }

        int PlayRate
        {
            get;
            set;
        }

        IMediaProperties MediaProperties
        {
            get;
        }

        void SkipForward();
	    
        void SkipBack();

        void GoToFullScreen();

        /// <summary>
        /// Reads one property by name, beside the MediaProperties collection.
        /// </summary>
        string MediaProperty(string name);
    }
}
