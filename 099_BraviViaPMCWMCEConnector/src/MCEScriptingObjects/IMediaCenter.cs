/*
 * Script contract of the media center object, called late-bound over IDispatch. Its properties
 * hand out the experience, view ports, mixer and capabilities. Its methods cover navigation,
 * dialogs, search and playback, and the on-prefixed members pass host events to the page's script.
 */
namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
	using System.Collections;
	using System.Runtime.InteropServices;

	using BraviVia.PMC.WMCEConnector.PMCScriptingObjects;
	using BraviVia.PMC.WMCEConnector;

    [Guid("9E56DE41-743F-40f1-A264-F2EDA8BB24AD")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IMediaCenter
    {
        IExperience Experience
        {
            get;
        }
    
        IViewPort CustomViewPort
        {
            get;
        }

        IViewPort SharedViewPort
        {
            get;
        }

        IAudioMixer AudioMixer
        {
            get;
        }

        ICapabilities Capabilities
        {
            get;
        }

        void CloseApplication();

        int MajorVersion
        {
            get;
        }

        int MinorVersion
        {
            get;
        }

        string BGColor
        {
            get;
            set;
        }

        System.Collections.ArrayList FindService(string callsign, string description);
        
        System.Collections.ArrayList FindProgram(string keyword, bool titleOnly);

        bool Navigate(string url);

        /// <summary>
        /// MediaCenter casts nType straight to MessageBoxButtons, so 1 gives OK and Cancel, and
        /// reads timeout as seconds. It returns the DialogResult as an int, or 0 when there is no
        /// browser.
        /// </summary>
        int Dialog(string text, string caption, int nType, int timeout, bool modal);

        bool DirectXExclusive
        {
            get;
            set;
        }

        void ReEnterDirectXExclusiveMode();

        void CreateMCL(string name,string url,string startimageurl,string thumbnail, int category,int type,int capabilities,string description,string companyName);

        void AddSongToQueue(string sUrl);

        bool IsMCEEnabled();

        void GoToFullScreen();


		/// <summary>
		/// Each on-prefixed member calls the page's script function of the same name and yields its
		/// answer as an int. It yields 0 when the browser is missing, the call fails or the answer
		/// is null.
		/// </summary>
		void onScaleEvent(float amount);
		int onPlayStateChange();
		int onIRCFunction(string message);
		int onIRCFunctionEnabled(string message);
		bool onRemoteEvent(int keyCode);
		bool PlayMedia(int mediaType, string mediaLocation);
		bool HideCustomViewPort();
    }
}

namespace BraviVia.PMC.WMCEConnector
{
	public enum SharedViewPortTypes
	{
		ignore,
		close,
		pause,
		stop,
		mute,
	}
}
