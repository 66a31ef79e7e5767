using LORRETOR.Typedefs;
using LORRETOR.PVR.Facade;

namespace LORRETOR.Controller.Tv
{
    /// <summary>
    /// Filter checked for the special channels.
    /// </summary>
    class SpecialChannelsFilter : IFilterItem
    {
        /// <summary>
        /// Check if the given channel is an video input channel.
        /// </summary>
        /// <param name="anItem">The item to check.</param>
        /// <returns>True if the given item is an video input channel, false otherwise.</returns>
        public bool Check(IItem anItem)
        {
            // Folders and other items are rejected here, so unlike the radio filter this one never
            // looks inside subfolders.
            if (!(anItem is ChannelItem))
            {
                return false;
            }

            // The decision is left to the facade; only the item's channel is passed on.
            return TvFacade.IsVideoInput((anItem as ChannelItem).ItemChannel);
        }
    }
}
