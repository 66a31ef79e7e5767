/*
 * Declares the sort keys that the Sort methods parse from strings, and the IChannel interface that
 * clients use; its dispatch ids let late-bound clients call members by number.
 */
using System;
using System.Runtime.InteropServices;

namespace BraviVia.PMC.COMInterop
{
    public enum ChannelListSortType
    {
        Name,
        Index
    }

    public enum ChannelManagerSortType
    {
        Name
    }

    [
    Guid("61B41853-FFC2-4e1b-9A58-45645E768FDC")
   ]
    public interface IChannel
    {
        [DispId(1)]
        string Name { get; }

        [DispId(2)]
        string Type { get; }

        [DispId(3)]
        string Id { get; }

        /// <summary>
        /// Set by the owning list, not by the channel itself.
        /// </summary>
        [DispId(4)]
        int Index { get; }

        [DispId(5)]
        string MediaType { get; }

        [DispId(6)]
        string ChannelType { get; }

        [DispId(7)]
        string DisplayName { get; }

        [DispId(8)]
        bool Active { get;}
    }
}
