/*
 * Channel player window that loads the "PipPlayerUI" skin, lays itself out with a PipFormTopology
 * bound to this form, and plays through a TV controller from ControllerManager.
 */
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.UI.Forms;
using LORRETOR.Controller;

namespace LORRETOR.UI.Forms
{
	public class TvPipPlayerUI : ChannelPlayerUI
	{
        protected override string GetSkinName()
        {
            return "PipPlayerUI";
        }

		/// <summary>
		/// Creates the actual topology.
		/// </summary>
		/// <returns>The newly created topology.</returns>
        protected override BaseFormTopology CreateTopology()
        {
            return new PipFormTopology(this);
        }

        protected override ChannelPlayerController CreatePlayerController()
        {
            return ControllerManager.GetInstance().CreateTvController();
        }

    }
}
