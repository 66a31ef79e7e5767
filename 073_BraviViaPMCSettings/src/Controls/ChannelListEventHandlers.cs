using System.Collections;

namespace BraviVia.PMC.Settings.Controls
{
	/// <summary>
	/// Raised by a channel list page when the user asks to rename its selected channel (F2).
	/// </summary>
	public delegate void RenameChannelEventHandler(ChannelListPageControl pageControl, BraviVia.PMC.Base.MediaItems.Channel channelToRename);

	/// <summary>
	/// Raised by a channel list page when the user asks to delete its selected channels (Delete).
	/// </summary>
	public delegate void DeleteChannelsEventHandler(ChannelListPageControl pageControl, ArrayList channelsToDelete);
}
