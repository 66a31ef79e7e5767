/*
 * Radio version of the schedule-recording form in which every field is locked and the format
 * selector starts out blank. It keeps the parent's skin name and changes only the resource id used
 * to format the frequency text.
 */
using System;

namespace LORRETOR.UI.Forms.TenFt
{
    public class RadioEditInstantRecording10ftUI : RadioScheduleRecording10ftUI
    {
        public override void Initialize()
        {
            base.Initialize();
            // An index of -1 together with empty Text clears any format that the base Initialize
            // preselected, so no format shows as chosen.
            formatNavigator.SelectedIndex = -1;
            formatNavigator.Text = String.Empty;
        }

        protected override void InitializeUIControls()
        {
            base.InitializeUIControls();
            // This runs after base.InitializeUIControls, so the disabled state is applied on top
            // of whatever the base has already set up.
            channelButton.Enabled = false;
            dayNavigator.Enabled = false;
            startHourNavigator.Enabled = false;
            startMinuteNavigator.Enabled = false;
            frequencyNavigator.Enabled = false;
            destinationNavigator.Enabled = false;
            formatNavigator.Enabled = false;
            preferredDeviceNavigator.Enabled = false;
        }

        protected override string GetFrequencyResourceId()
        {
            return "RecordShowsUI.Frequency.FormatWithInstant";
        }

        protected override string GetSkinName()
        {
            return "RadioScheduleRecording10ftUI";
        }
    }
}
