using LORRETOR.Typedefs;
using LORRETOR.PVR.Facade;

namespace LORRETOR.Controller.Tv
{
    /// <summary> This class provides a filter for all radio channels. </summary>
    public class RadioChannelsFilter : IFilterItem
    {
        /// <summary> Check if the given Item is a radio channels folder (with at least one channel). </summary>
        /// <param name="anItem">The tested Item</param>
        /// <returns>True if the given item is a radio channel folder, false otherwise</returns>
        public bool Check(IItem anItem)
        {
            // A channel item counts only when the facade reports its channel as a radio channel;
            // the cast is safe because the type test runs first.
            if (anItem is ChannelItem && RadioFacade.IsRadioChannel((anItem as ChannelItem).ItemChannel))
            {
                return true;
            }

            if (anItem is IFolder)
            {
                // Recursion means a folder matches when any nested folder holds a radio channel,
                // and an empty folder never matches.
                foreach(IItem subitem in (anItem as IFolder).Subitems)
                {
                    if (Check(subitem))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
