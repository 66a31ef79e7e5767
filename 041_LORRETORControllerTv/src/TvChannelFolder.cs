/*
 * Supplies the TV-specific hooks for a channel folder: the channel list from the player manager's
 * TV facade, a test that accepts only TV channels, subfolders of the same type and a translated
 * name for channel groups.
 */
using System.Text;
using LORRETOR.Typedefs;
using LORRETOR.PVR.Facade;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.ChannelPlayer;

using BraviVia.Translation;

using BraviVia.PMC.Base.MediaItems;

namespace LORRETOR.Controller.Tv
{
    /// <summary>
    /// The content of a folder of channels including subfolders.
    /// </summary>
    public class TvChannelFolder : ChannelFolder
    {
        public TvChannelFolder(string aName) : base(aName)
        {
        }

        protected override PmcChannelList GetChannelList()
        {
            // The explicit cast throws InvalidCastException if the facade's list is not a
            // PmcChannelList.
            return (PmcChannelList)(PlayerManager.Instance.TvFacade as ChannelPlayerFacade).ChannelList;
        }

        protected override bool CheckChannel(Channel aChannel)
        {
            return TvFacade.IsTvChannel(aChannel);
        }

        protected override ChannelFolder CreateFolder(string aName)
        {
            // Subfolders are TvChannelFolder too, so they keep the same TV-only channel test.
            return new TvChannelFolder(aName);
        }

        protected override string GetGroupsDisplayName()
        {
            return LanguageManager.GetInstance().GetString("TV_CHANNEL_GROUPS");
        }
    }
}
