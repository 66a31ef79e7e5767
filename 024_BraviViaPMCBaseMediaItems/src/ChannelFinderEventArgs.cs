/*
 * Carries the channel descriptor handed to a ChannelFinderEventHandler; the descriptor is set once
 * in the constructor and exposed read-only.
 */
namespace BraviVia.PMC.Base.MediaItems
{
	public class ChannelFinderEventArgs
	{
		private IChannelDescriptor _channelDescriptor = null;

		#region constructors
		public ChannelFinderEventArgs( IChannelDescriptor channelDescriptor ) : base()
		{
			_channelDescriptor = channelDescriptor;
		}
		#endregion

		#region properties
		public IChannelDescriptor ChannelDescriptor
		{
			get
			{
				return _channelDescriptor;
			}
		}
		#endregion
	}
}
