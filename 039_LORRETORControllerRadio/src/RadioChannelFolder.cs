/*
 * Fills a channel folder with radio channels: the list comes from the player manager's radio
 * facade, and a channel passes only if that facade reports it as radio.
 */
using LORRETOR.PVR.Facade;
using LORRETOR.Controller.ChannelPlayer;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.Translation;

namespace LORRETOR.Controller.Radio
{
	/// <summary>
	/// Channel folder holding radio channels.
	/// </summary>
	public class RadioChannelFolder : ChannelFolder
	{
		#region CONSTRUCTORS

		/// <summary>
		/// constructor
		/// </summary>
		public RadioChannelFolder(string aName) : base(aName) { }

		#endregion

		#region IMPLEMENTATION

		protected override PmcChannelList GetChannelList()
		{
			return ((ChannelPlayerFacade)PlayerManager.Instance.RadioFacade).ChannelList;
		}

		protected override bool CheckChannel(Channel aChannel)
		{
			return RadioFacade.IsRadioChannel(aChannel);
		}

		/// <summary>
		/// Returns a radio folder, so any folder created here uses the same radio channel list and
		/// radio filter.
		/// </summary>
		protected override ChannelFolder CreateFolder(string aName)
		{
			return new RadioChannelFolder(aName);
		}

		protected override string GetGroupsDisplayName()
		{
            return LanguageManager.GetInstance().GetString("RADIO_CHANNEL_GROUPS");
		}

		#endregion
	}
}
