/*
 * A browser for scheduled TV recordings. Initialize gets the scheduled-recording browser
 * controller from ControllerManager and points it at a video-channel task folder before the base
 * initializes. Uninitialize releases that controller before the base runs, so the two calls belong
 * together. When the current item changes, the info title and description are refreshed, but only
 * if the topology is a TvInfo10ftTopology.
 */
using System.Windows.Forms;

using Elreno.Spezi.Controls;

using LORRETOR.Typedefs;
using LORRETOR.Logging;
using LORRETOR.UI.Palettes;

using LORRETOR.Controller;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;

using LORRETOR.UI.Forms;

using BraviVia.Translation;
using BraviVia.PMC.PMCSettingsManager;


namespace LORRETOR.UI.Forms.TenFt
{
	/// <summary>
	/// Summary description for TvScheduledRecordingBrowser10ftUI.
	/// </summary>
	public class TvScheduledRecordingBrowser10ftUI : ScheduledRecordingBrowser10ftUI
	{
        public override void Initialize()
        {
            ScheduledRecordingBrowserController aController = ControllerManager.GetInstance().CreateSchdeuledRecordingBrowserController();
            // The folder is set before base.Initialize, so the base starts with the video task
            // list already in place.
            aController.CurrentFolder = new PMCRecordingTaskFolder (ChannelMediaType.videoChannel);
		    base.Initialize();
        }

        public override void Uninitialize()
        {
            ControllerManager.GetInstance().ReleaseController(typeof(ScheduledRecordingBrowserController));
            base.Uninitialize();
        }

        #region Virtual methods
        protected override BaseFormTopology CreateTopology()
        {
            return new TvInfo10ftTopology (this);
        }

        protected override ChannelMediaType GetCurrentMediaType()
		{
			return ChannelMediaType.videoChannel;
		}

        protected override void CurrentItemChanged()
        {
            base.CurrentItemChanged ();
            // If the topology is of another type, the cast gives null and the info area is not
            // updated.
            TvInfo10ftTopology topology = Topology as TvInfo10ftTopology;
            if (topology != null)
            {
                topology.SetInfoTitle(GetCurrentTask ());
                topology.SetInfoDescription(GetCurrentTaskDescription ());
            }
        }
        #endregion
    }
}
