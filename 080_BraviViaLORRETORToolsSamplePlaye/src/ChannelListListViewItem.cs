/*
 * Wraps a ChannelList as a list view row labelled with the list's name, keeping the list reachable
 * for callers and giving a ToString that adds the channel count.
 */
using BraviVia.PMC.Base.MediaItems;
using System;
using System.Linq;
using System.Windows.Forms;

namespace BraviVia.LORRETOR.Tools.SamplePlayer.Channels
{
	public class ChannelListListViewItem : ListViewItem
	{
		private ChannelList _channelList;

		public ChannelListListViewItem(ChannelList cl) : base(cl.Name)
		{
			_channelList = cl;
		}

		public ChannelList ChannelList { get { return _channelList; } }

		public override string ToString()
		{
			// For example, three channels give the name followed by " (3 channels)", while zero
			// and one get their own wording.
			switch(ChannelList.Channels.Count)
			{
				case 0:
					return ChannelList.Name + " (empty)";
				case 1:
					return ChannelList.Name + " (1 channel)";
				default:
					return ChannelList.Name + " (" + ChannelList.Channels.Count + " channels)";
			}
		}
	}
}
