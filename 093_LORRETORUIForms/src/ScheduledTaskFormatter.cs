/*
 * Wraps one recording task and turns its values into display strings, working each one out from
 * the task every time a property is read. The only state is the task reference, set once in the
 * constructor. Times use fixed format strings. Name falls back to a channel, format and quality
 * summary when the task has no show title. Quality and Format look up a translated string keyed by
 * the value's ToString text.
 */
using LORRETOR.PVR.Facade;
using System;
using System.Text;
using LORRETOR.Typedefs;
using BraviVia.Translation;
using BraviVia.PMC.Base.IPC;

namespace LORRETOR.UI.Forms {
    public class ScheduledTaskFormatter {

        IPMCRecordingTaskItem task;

        public ScheduledTaskFormatter(IPMCRecordingTaskItem aTask) {
            task = aTask;
        }

        public string StartDay {
            get {  return task.StartTime.ToString("ddd"); }
        }

        public string StartDate {
            get { return task.StartTime.ToString("M-dd"); }
        }

        public string StartTime {
            get { return task.StartTime.ToString("HH:mm"); }
        }

        public string StopTime {
            // Stop time is start plus duration, so a 23:30 start with a 90-minute duration shows
            // 01:00, and the change of day does not appear.
            get { return (task.StartTime+task.Duration).ToString("HH:mm"); }
        }

        public string Name {
            get {
                // Only an exactly empty title selects the fallback, so a null title is returned as
                // it is.
                if (task.ShowTitle != string.Empty) {
                    return task.ShowTitle;
                } else {
                    // With channel "News", format "HD" and quality "High" this gives "News (HD -
                    // High)", and an empty Format gives "News (High)".
                    if (Format != string.Empty) {
                        return Channel + " (" + Format + " - " + Quality + ")";
                    }
                    return Channel + " (" + Quality + ")";
                }
            }
        }

        public string Channel {
            get {
                if (task.ChannelItem != null) {
                    return task.ChannelItem.DisplayName;
                }
                return "";
            }
        }

        public string PreferredDevice {
            get {
                if (task.PreferredDevice != null) {
                    return task.PreferredDevice.DeviceName;
                }
                return "";
            }
        }

        public string Title {
            get {
                return task.ShowTitle;
            }
        }

        public string ShortDescription {
            get {
                return task.ShowDescription;
            }
        }

        public string Quality {
            get {
                string returnValue = LanguageManager.GetInstance().GetString(task.Quality.ToString());
                // An empty lookup result means no translation exists, so the raw ToString text is
                // shown instead.
                return (returnValue != string.Empty) ? returnValue : task.Quality.ToString();
            }
        }

        public string Format {
            get {
                string returnValue = LanguageManager.GetInstance().GetString(task.Format.ToString());
                return (returnValue != string.Empty) ? returnValue : task.Format.ToString();
            }
        }

        public string Duration {
            get {
                // TotalMinutes is a double, so 1 h 30 gives "90 min" and fractional minutes appear
                // with decimals.
                return task.Duration.TotalMinutes + " min";
            }
        }

        public string Type {
            get {
                return task.Type.ToString();
            }
        }
    }
}
