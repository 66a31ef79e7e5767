/*
 * Mute and volume of one player; MediaCenter's audio mixer works through this interface.
 */
namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
    public interface IAudioController
    {
        bool     Mute   {get; set;}
        int      Volume {get; set;}
    }
}
