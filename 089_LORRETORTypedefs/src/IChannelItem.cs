/*
 * Channel entry in the item tree, extending IItem with validity, logo, activity and the devices
 * that can receive it.
 */
using System;
using System.Drawing;

namespace LORRETOR.Typedefs
{
    public interface IChannelItem : IItem
    {

        bool IsValidChannel
        {
            get;
        }

        Image ChannelLogo
        {
            get;
        }

        /// <summary>
        /// The same devices are reachable by name through GetDeviceByName, with a fallback from
        /// GetDefaultDeviceId.
        /// </summary>
        IDeviceId[] Devices
        {
            get;
        }

        /// <summary>
        /// Index is the only writable member here, so callers can renumber a channel without
        /// touching anything else.
        /// </summary>
        int Index { get; set; }

        bool _ActiveChannel_
        {
            get;
        }

        int _ChannelDescriptorsCount_
        {
            get;
        }

        string _ChannelDescriptorsDescription_
        {
            get;
        }

        bool Active { get; }

        IDeviceId GetDeviceByName(string aDeviceName);
        IDeviceId GetDefaultDeviceId();
    }
}
