/*
 * Specializes the channel folder for radio: channels come from the radio facade's list, only
 * internet or FM radio channels pass the check, and subfolders are created as radio folders.
 */
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.PVR.Facade;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.Translation;

namespace LORRETOR.Controller.Radio {
  public class RadioChannelFolder : ChannelFolder {

    public RadioChannelFolder(string aName, bool isIndexed) : base(aName, isIndexed) { }

    protected override PmcChannelList GetChannelList() {
      return PlayerManager.Instance.RadioFacade.ChannelList;
    }

    /// <summary>
    /// Filter radio channels only and not the entire channel list
    /// </summary>
    protected override bool CheckChannel(Channel aChannel) {
      return RadioFacade.IsInternetRadioChannel(aChannel) || RadioFacade.IsFmRadioChannel(aChannel);
    }

    protected override ChannelFolder CreateFolder(string aName) {
      // Each child folder receives this folder's IsIndexed value.
      return new RadioChannelFolder(aName, IsIndexed);
    }

    protected override string GetGroupsDisplayName() {
      // The group title is looked up by translation key instead of being a literal string.
      return LanguageManager.GetInstance().GetString("RADIO_CHANNEL_GROUPS");
    }
  }
}
