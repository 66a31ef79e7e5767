/*
 * Builds the wrapper for a channel manager list from the list's tuner type: an LNB tuner list
 * becomes a PvrLNBList and any other becomes a PvrChannelList. The three overloads differ only in
 * whether a cookie and an id are passed on. The antenna index reaches only channel lists.
 */
using System;
using Interop.TaldeVel;

namespace BraviVia.PMC.Plugins.PVR
{
	public class PvrChannelManagerListFactory
	{
		public static PvrChannelManagerList Create(PvrComponent pvrComponent, int antennaIndex, IChannelManager3 channelManager, IChannelList4 channelList, int cookie, int id)
		{
			_TunerType tunerType = GetTunerType(channelList);
			switch (tunerType)
			{
					
				case _TunerType.tunerLnb:
				{
					return new PvrLNBList(pvrComponent, channelManager, channelList, cookie, id);
				}
				default:
				{
					return new PvrChannelList(pvrComponent, antennaIndex, channelManager, channelList, cookie, id);
				}
			}
		}

		public static PvrChannelManagerList Create(PvrComponent pvrComponent, int antennaIndex, IChannelManager3 channelManager, IChannelList4 channelList, int cookie)
		{
			_TunerType tunerType = GetTunerType(channelList);
			switch (tunerType)
			{
					
				case _TunerType.tunerLnb:
				{
					return new PvrLNBList(pvrComponent, channelManager, channelList, cookie);
				}
				default:
				{
					return new PvrChannelList(pvrComponent, antennaIndex, channelManager, channelList, cookie);
				}
			}
		}

		public static PvrChannelManagerList Create(PvrComponent pvrComponent, int antennaIndex, IChannelManager3 channelManager, IChannelList4 channelList)
		{
			_TunerType tunerType = GetTunerType(channelList);
			switch (tunerType)
			{
					
				case _TunerType.tunerLnb:
				{
					return new PvrLNBList(pvrComponent, channelManager, channelList);
				}
				default:
				{
					return new PvrChannelList(pvrComponent, antennaIndex, channelManager, channelList);
				}
			}
		}

		/// <summary>
		/// Throws when the list does not expose the parameter interface. Otherwise the stored value
		/// is cast to the enum without a range check, so an unrecognized value takes the default
		/// branch in Create.
		/// </summary>
		private static _TunerType GetTunerType(IChannelList4 channelList)
		{
			IGetSetParamDisp paramDisp = channelList as IGetSetParamDisp;
			if (paramDisp == null)
			{
				throw new Exception("Unknown tuner type");
			}
			
			int tunerType = 0;
			paramDisp.GetLongParam((int) _ChannelListProperty.propChannelListTunerType, ref tunerType);
			return (_TunerType) tunerType;
		}
	}
}
