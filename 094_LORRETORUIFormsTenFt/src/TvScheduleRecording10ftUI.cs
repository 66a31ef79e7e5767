/*
 * The TV version of the schedule-recording form. It sets the scheduling controller to video
 * channels, makes its info topology ignore number keys, and shows the maximum duration for the
 * chosen target as the info title.
 */
using System;
using System.Windows.Forms;

using LORRETOR.Typedefs;
using DateTime=System.DateTime;

using LORRETOR.Logging;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;

using LORRETOR.UI.Forms;
using LORRETOR.UI.FX;

using BraviVia.Translation;
using BraviVia.PMC.PMCSettingsManager;


namespace LORRETOR.UI.Forms.TenFt
{
	/// <summary>
	/// Summary description for TvScheduleRecording10ftUI.
	/// </summary>
	public class TvScheduleRecording10ftUI : ScheduleRecording10ftUI
	{
		public TvScheduleRecording10ftUI()
		{
		}

        public override void Initialize()
        {
            base.Initialize ();

            // This is set after base.Initialize, so the video media type replaces whatever the
            // base left in the controller.
            scheduledRecordingController.CurrentMediaType = ChannelMediaType.videoChannel;
            Topology.IgnoreNumericInput = true;
        }

        protected override BaseFormTopology CreateTopology()
        {
            return new TvInfo10ftTopology (this);
        }

		protected override void MaxDurationChanged(TimeSpan maxDuration)
		{
			string maxDurationOnTarget = LanguageManager.GetInstance().GetString("maxDurationOnTarget");
			// The localized text takes the duration in {0}. For 90 minutes, TimeSpan.ToString
			// gives "01:30:00".
			Topology.SetInfoTitle(string.Format(maxDurationOnTarget,maxDuration.ToString()));
		}

		protected TvInfo10ftTopology Topology
		{
			get { return base.Topology as TvInfo10ftTopology; }
		}
	}
}
