/*
 * Wraps a Channel as a list view row, labelled either by its name or by a zero-padded index with
 * the name in a second column, optionally holding an untyped descriptor object.
 */
using BraviVia.PMC.Base.MediaItems;
using System.Windows.Forms;

namespace BraviVia.LORRETOR.Tools.SamplePlayer.Channels
{
	public class ChannelListViewItem : ListViewItem
	{
		Channel _channel;
		object _channelDescriptor;

		public ChannelListViewItem (Channel channel)
		{
			Text = channel.Name;
			_channel = channel;
		}

		public ChannelListViewItem	(Channel channel, int index)
		{
			// Index 7 becomes "007", which ToString then returns instead of the channel name.
			Text = index.ToString ("000");
			SubItems.Add (channel.Name);
			_channel = channel;
		}

		public ChannelListViewItem (Channel channel, object channelDescriptor) : this (channel)
		{
			_channelDescriptor = channelDescriptor;
		}

		public Channel Channel { get { return _channel; }}
		public object ChannelDescriptor { get { return _channelDescriptor; }}
		public override string ToString()
		{
			return Text;
		}
	}
}
