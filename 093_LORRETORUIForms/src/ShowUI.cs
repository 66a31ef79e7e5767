/*
 * Holds the display values for one programme guide entry together with a state image, for list or
 * grid binding. The constructor formats the start and end times as HH:mm and captures the channel
 * name once. Title and the descriptions are read through the entry each time.
 */
using LORRETOR.PVR.Facade;
using System.Drawing;
using LORRETOR.Typedefs;

namespace LORRETOR.UI.Forms {
    public class ShowUI {
        #region Privates
        string startTime, channel, endTime;
        IPMCEpgEntry pmcEpgEntry = null;
        Image stateImage;
        #endregion

        public ShowUI(IPMCEpgEntry aPMCEpgEntry, Image aStateImage) {
            if (aPMCEpgEntry == null) {
                // If the entry is null, every field stays null, including the state image passed
                // in.
                return;
            }
            pmcEpgEntry = aPMCEpgEntry;
            startTime = aPMCEpgEntry.StartTime.ToString("HH:mm");
            endTime = aPMCEpgEntry.EndTime.ToString("HH:mm");
            // An entry without a channel shows an empty channel name.
            channel = (aPMCEpgEntry.ChannelItem == null) ? string.Empty : aPMCEpgEntry.ChannelItem.DisplayName;
            stateImage = aStateImage;
        }

        public string StartTime {
            get { return startTime; }
        }

        public string EndTime {
            get { return endTime; }
        }

        public string StartEnd {
            // This gives text such as "20:15 - 21:00".
            get { return startTime + " - " + endTime; }
        }

        public string Channel {
            get { return channel; }
        }

        public string Title {
            get {
                return PMCEpgEntry.Title;
            }
        }

        public string ExtendedDescription {
            get { return PMCEpgEntry.ExtendedDescription; }
        }

        public string ShortDescription {
            get {
                return PMCEpgEntry.ShortDescription;
            }
        }

        public IPMCEpgEntry PMCEpgEntry {
            get { return pmcEpgEntry; }
        }

        public Image StateImage {
            get { return stateImage; }
            // StateImage is the only writable member, so the state icon can change after
            // construction.
            set { stateImage = value; }
        }
    }
}
