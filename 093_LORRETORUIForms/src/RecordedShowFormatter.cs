/*
 * Wraps one recorded show item and turns its channel, times and title into display strings,
 * formatting them again on every property read rather than storing them.
 */
using LORRETOR.Controller.ChannelPlayer;

namespace LORRETOR.UI.Forms
{
    public class RecordedShowFormatter
    {
        /// <summary>
        /// Set once by the constructor; every property reads from it.
        /// </summary>
        private RecordedShowItem item;

        public RecordedShowFormatter(RecordedShowItem anItem)
        {
            item = anItem;
        }

        public string Channel
        {
            get
            {
                return item.Channel;
            }
        }

        public string StartDay
        {
            get
            {
                return item.StartTime.ToString(@"ddd");
            }
        }

        public string StartDate
        {
            get
            {
                // Month without a leading zero, day with one, so March 5 becomes "3-05".
                return item.StartTime.ToString(@"M-dd");
            }
        }

        public string StartTime
        {
            get
            {
                // 24-hour clock, so 2:05 PM becomes "14:05".
                return item.StartTime.ToString(@"HH:mm");
            }
        }

        public string StopTime
        {
            get
            {
                return item.StopTime.ToString(@"HH:mm");
            }
        }

        public string Name
        {
            get
            {
                // Only an exactly empty title falls back to the channel; a null title is returned
                // as is.
                if (item.Title == string.Empty)
                {
                    return item.Channel;
                }
                else
                {
                    return item.Title;
                }
            }
        }
    }
}
