/*
 * A scheduled-recordings browser for radio. After base setup it points the scheduled recording
 * browser controller's current folder at a recording task folder for audio channels, and
 * Uninitialize releases that controller type. Each change of selection also pushes the selected
 * task's time and channel line, and its description, into the RadioInfo10ftTopology.
 */
namespace LORRETOR.UI.Forms.TenFt
{
    using System.Windows.Forms;
    using LORRETOR.Controller;
    using LORRETOR.Typedefs;
    using BraviVia.Translation;

    public class RadioScheduledRecordingBrowser10ftUI : ScheduledRecordingBrowser10ftUI
    {
        public override void Initialize()
        {
            base.Initialize();
			
            LORRETOR.Controller.Tv.ScheduledRecordingBrowserController browserController = ControllerManager.GetInstance().CreateSchdeuledRecordingBrowserController();
            // The folder is replaced after base.Initialize has already built the filter and the
            // edit controller for the audio media type.
            browserController.CurrentFolder = new LORRETOR.Controller.ChannelPlayer.PMCRecordingTaskFolder(ChannelMediaType.audioChannel);
        }

        public override void Uninitialize()
        { 
            // The browser controller type is released before the base tears down its own state.
            ControllerManager.GetInstance().ReleaseController(typeof(LORRETOR.Controller.Tv.ScheduledRecordingBrowserController));
			
            base.Uninitialize();
        }

        protected override BaseFormTopology CreateTopology()
        {
            return new RadioInfo10ftTopology(this);
        }

        protected override ChannelMediaType GetCurrentMediaType()
        {
            return ChannelMediaType.audioChannel;
        }

        protected override void CurrentItemChanged()
        {
            base.CurrentItemChanged();

            // The as-cast skips the info update when the topology is of another type.
            RadioInfo10ftTopology topology = Topology as RadioInfo10ftTopology;
            if (topology != null)
            {
                topology.SetInfoTitle(GetCurrentTask());
                topology.SetInfoDescription(GetCurrentTaskDescription());
            }
        }
    }
}
