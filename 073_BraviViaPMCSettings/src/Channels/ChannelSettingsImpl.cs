/*
 * Registers the "Channels" settings category and shows it with a ChannelPanel page.
 */
using BraviVia.PMC;
using BraviVia.PMC.Settings.Base;

namespace BraviVia.PMC.Settings.Channels
{
    public class ChannelSettingsImpl : SettingsImpl
    {
        public ChannelSettingsImpl()
            : base("Channels", typeof(ChannelPanel))
        {
        }
    }
}
