/*
 * Stores ChannelList objects through a cached file wrapper under Environment.DataPath, identified
 * by ChannelListObjectID.
 */
using System;
using BraviVia.OOF;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Base.MediaItems
{
	public class ChannelListPersistenceManager : BasePersistenceManager
	{
		public ChannelListPersistenceManager() : base(typeof(ChannelList))
		{
			this.AddWrapper(new BaseWrapperFileWithCaching(typeof(ChannelList), typeof(ChannelListObjectID), Environment.DataPath));
		}
	}
}
