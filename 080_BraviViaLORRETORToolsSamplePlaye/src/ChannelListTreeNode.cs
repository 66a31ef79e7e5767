/*
 * Wraps a ChannelList as a tree node labelled with its name, so code handling the node can reach
 * the list.
 */
using BraviVia.PMC.Base.MediaItems;
using System.Windows.Forms;

namespace BraviVia.LORRETOR.Tools.SamplePlayer.Channels
{
	public class ChannelListTreeNode : TreeNode
	{
		ChannelList _channelList;

		public ChannelListTreeNode(ChannelList cl) : base(cl.Name)
		{
			_channelList = cl;
		}

		public ChannelList ChannelList { get { return _channelList; } }
	}
}
