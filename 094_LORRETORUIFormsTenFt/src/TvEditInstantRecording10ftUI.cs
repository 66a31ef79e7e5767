/*
 * An edit screen for an instant recording, built on the schedule-recording form. It reuses that
 * form's skin and disables every schedule input it inherits. It also clears the format choice and
 * uses an instant-specific frequency text.
 */
using System.Windows.Forms;

using LORRETOR.Logging;
using LORRETOR.Typedefs;
using LORRETOR.Controller.Media;

using LORRETOR.UI.Forms;
using LORRETOR.UI.FX;

namespace LORRETOR.UI.Forms.TenFt
{
	/// <summary>
	/// Summary description for TvEditInstantRecording10ftUI.
	/// </summary>
	public class TvEditInstantRecording10ftUI : TvScheduleRecording10ftUI
	{
        public override void Initialize()
        {
			base.Initialize ();
            // This runs after base.Initialize, so it overrides whatever format the base set up.
            this.formatNavigator.SelectedIndex = -1;
            this.formatNavigator.Text = string.Empty;
        }

		protected override void InitializeUIControls()
		{
			base.InitializeUIControls ();
			// All eight inherited inputs are disabled after the base creates them, so the
			// recording can be shown here but not changed.
			this.channelButton.Enabled = false;
			this.dayNavigator.Enabled = false;
			this.startHourNavigator.Enabled = false;			
			this.startMinuteNavigator.Enabled = false;			
			this.frequencyNavigator.Enabled = false;			
			this.destinationNavigator.Enabled = false;			
			this.formatNavigator.Enabled = false;			
			this.preferredDeviceNavigator.Enabled = false;								
		}

        protected override string GetFrequencyResourceId()
        {
            return "RecordShowsUI.Frequency.FormatWithInstant";
        }

		protected override string GetSkinName()
		{
			return "TvScheduleRecording10ftUI";
		}
	}
}
