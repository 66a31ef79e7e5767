/*
 * Script-facing audio mixer that pages reach as MediaCenter.AudioMixer, through late-bound
 * IDispatch calls.
 */
namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("4053B92B-EA0C-47DC-A1C6-9DCF57D6DCFB")]
    [ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAudioMixer
    {
        /// <summary>
        /// Read-only here, so script changes the volume only by steps.
        /// </summary>
        int      Volume    {get;}

        bool     Mute      {get; set;}

        void     VolumeDown();

        void     VolumeUp();
    }
}
