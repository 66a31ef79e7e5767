/*
 * Display wrapper for a TV show. The constructor turns the start and end times into 24-hour HH:mm
 * text and copies the channel display name and a state image. Title, descriptions, recording
 * status and the show itself are read from the show on each access. Only the state image can be
 * changed afterwards.
 */
using LORRETOR.PVR.Facade;
using System;
using System.Drawing;
// using BraviVia.Modular; (no such namespace)
// using BraviVia.WinForms.Controls; (no such namespace)
using LORRETOR.Controller;
using LORRETOR.Controller.ChannelPlayer;

namespace LORRETOR.UI.Forms
{
    public class TvShowUI
    {
        // Members
        String startTime;
        String channel;
        String endTime;
        TvShow show;
        Image stateImage;

        public TvShowUI(TvShow aShow, Image aStateImage)
        {
            if (aShow == null)
            // Refuse to create an UI element if we don't have a show
            {
                // A null show leaves every field null: the time and channel properties return
                // null, StartEnd returns " - ", and the members that read from show throw.
                return;
            }
            show = aShow;
            // Example: a start of 21:05 gives "21:05"; HH is the 24-hour hour, so 9 PM shows as
            // "21", not "09".
            startTime = aShow.StartTime.ToString("HH:mm");
            endTime = aShow.EndTime.ToString("HH:mm");
            // A show without a channel item gets an empty channel name instead of null.
            channel = (aShow.ChannelItem == null) ? string.Empty : aShow.ChannelItem.DisplayName;
            stateImage = aStateImage;


        }
        // Members
        public string StartTime
        {
            get
            {
                return startTime;
            }
        }
        public string EndTime
        {
            get
            {
                return endTime;
            }
        }
        public string StartEnd
        {
            get
            {
                // Built on each read, e.g. start "20:15" and end "21:45" give "20:15 - 21:45".
                return startTime + " - " + endTime;
            }
        }
        public string Channel
        {
            get
            {
                return channel;
            }
        }
        public string Title
        {
            get
            {
                return show.Title;
            }
        }
        public string ExtendedDescription
        {
            get
            {
                return show.ExtendedDescription;
            }
        }
        public string ShortDescription
        {
            get
            {
                return show.ShortDescription;
            }
        }

        public LORRETOR.Controller.ChannelPlayer.TaskStatus Status
        {
            get
            {
                return show.RecordingStatus;
            }
        }
        public LORRETOR.Controller.ChannelPlayer.TvShow TvShow
        {
            get
            {
                return show;
            }
        }

        public Image StateImage
        {
            get
            {
                return stateImage;
            }
            set
            {
                stateImage = value;
            }
        }
    }
}
