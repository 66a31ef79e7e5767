/*
 * Radio version of the schedule-recording form. It marks the scheduled-recording controller as
 * handling audio channels and shows the maximum allowed duration as the info title of its radio
 * topology.
 */
using System;
using System.Text;
using LORRETOR.Controller.ChannelPlayer;
using BraviVia.Translation;
using LORRETOR.Typedefs;
using LORRETOR.Logging;
namespace LORRETOR.UI.Forms.TenFt
{
    public class RadioScheduleRecording10ftUI : ScheduleRecording10ftUI
    {
        public RadioScheduleRecording10ftUI() : base()
        {
            
        }
        public override void Initialize()
        {
            base.Initialize();
            scheduledRecordingController.CurrentMediaType = ChannelMediaType.audioChannel;
        }

        protected override BaseFormTopology CreateTopology()
        {
            return new RadioInfo10ftTopology(this);
        }

        protected override void MaxDurationChanged(TimeSpan maxDuration)
        {
            string message = LanguageManager.GetInstance().GetString("maxDurationOnTarget");
            // The localized text needs a {0} placeholder. TimeSpan.ToString fills it, giving
            // 01:30:00 for 90 minutes.
            Topology.SetInfoTitle(string.Format(message, maxDuration.ToString()));
        }

        protected RadioInfo10ftTopology Topology
        {
            get { return base.Topology as RadioInfo10ftTopology; }
        }
    }
}
