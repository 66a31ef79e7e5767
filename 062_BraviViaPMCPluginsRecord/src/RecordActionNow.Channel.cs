using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.Record
{
	public partial class RecordActionNow
	{
		/// <summary>
		/// The channel set on the action, else the channel of its process.
		/// </summary>
		private Channel GetChannel()
		{
			if (_channel != null)
				return _channel;
			IChannelProvider channelProvider = Process as IChannelProvider;
			if (channelProvider == null)
				return null;
			return channelProvider.Channel;
		}
	}
}
