/*
 * Passes the key "Channels.Editor" and the EditorPanel type to the SettingsImpl base constructor
 * and adds nothing else.
 */
namespace BraviVia.PMC.Settings.Channel.Editor
{
    public class EditorSettingsImpl : SettingsImpl
    {
        public EditorSettingsImpl() : base("Channels.Editor", typeof(EditorPanel)) {}
    }
}
