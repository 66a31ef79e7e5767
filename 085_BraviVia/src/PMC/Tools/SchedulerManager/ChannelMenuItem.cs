/*
 * Wraps a Channel so a list control shows its name while the selected item still carries the
 * channel itself.
 */
using System.Windows.Forms;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Tools.SchedulerManager
{
	public class ChannelMenuItem : MenuItem
	{
		private Channel _channel;

		public ChannelMenuItem( Channel channel )
			: base( channel.Name )
		{
			_channel = channel;
		}

		public override string ToString()
		{
			return this.Channel.Name;
		}

		public Channel Channel
		{
			get { return _channel; }
		}
	}
}
