/*
 * Enumerations for channel lists, channel finder scans, channel flags and EPG data availability.
 * ChannelListEditMode and ChannelFlags are bit flags; Default combines adding or removing with
 * reordering (0x01 | 0x02).
 */
using System;

namespace BraviVia.PMC.Base.MediaItems
{
	public enum ChannelCompareMethod
	{
		Name
	};

	[Flags]
	public enum ChannelListEditMode
	{
		None                = 0x00,
		AddRemoveChannels   = 0x01,
		ReorderChannels     = 0x02,
		Default             = 0x03
	};

	public enum ChannelListType
	{
		UserDefined,
		SystemList,
		HardwareList
	};

	public enum ChannelFinderScanMode
	{
		Full,
		Smart,
		Update
	};

	[Flags]
	public enum ChannelFlags
	{
		None				= 0x00,
		IgnoreChannel		= 0x01
	};

	public enum  EPGDataAvailabilty 
	{
		Unknown,
		Available,
		Unavailable,
		TemporaryUnavailable
	}

}
