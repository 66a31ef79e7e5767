/*
 * Wraps a Channel as a tree node labelled by name or by "index - name", with an optional untyped
 * descriptor carried alongside.
 */
using BraviVia.PMC.Base.MediaItems;
using System.Windows.Forms;

namespace BraviVia.LORRETOR.Tools.SamplePlayer.Channels
{
	public class ChannelTreeNode : TreeNode
	{
		Channel _channel;
		object _channelDescriptor;

		public ChannelTreeNode (Channel c) : base(c.Name)
		{
			_channel = c;
		}

		public ChannelTreeNode(Channel c, object cd) : this(c)
		{
			_channelDescriptor = cd;
		}

		/// <summary>
		/// Index 3 gives "3 - " followed by the name; no descriptor is stored on this path.
		/// </summary>
		public ChannelTreeNode(Channel c, int index) : base (index + " - " + c.Name)
		{
			_channel = c;
		}

		public Channel Channel { get { return _channel; } }
		public object ChannelDescriptor { get { return _channelDescriptor; } }
	}
}
