/*
 * TV channel player window laid out by a TvPlayerFormTopology with a ChannelPlayerPalette, with
 * static TvController helpers. Closing takes two steps, both only while the controller's LockPip
 * is off: CanClose may prompt about child players and can veto, then Uninitialize closes the PIPs
 * and the selector dialog before the base teardown.
 */
using LORRETOR.UI.Palettes;
using LORRETOR.UI.Docking;
using LORRETOR.Controller;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.ChannelPlayer;
using BraviVia.Translation;
using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Forms
{
	public class TvPlayerUI : ChannelPlayerUI
	{
        public static void ReleaseTv()
        {
            TvController.ReleaseTv();
        }

        public static bool HaveChannels()
        {
            return TvController.HaveChannels();
        }


	    /// <summary>
	    /// The PIP teardown runs only for a TvController with LockPip off, and base.Uninitialize
	    /// runs afterwards in every case.
	    /// </summary>
	    public override void Uninitialize()
	    {
	        TvController controller = this.channelPlayerController as TvController;
	        if (controller != null)
	        {
                if (!controller.LockPip)
                {
                    // CreateTopology below builds a TvPlayerFormTopology, which is the type this
                    // cast expects.
                    TvPlayerFormTopology tvTopology = this.Topology as TvPlayerFormTopology;
                    tvTopology.CloseAllPips(true, PmcForm.MainForm.IsClosing);


                    // The selector dialog is closed only when the floating container manager
                    // exists.
                    if (PmcForm.MainForm.FloatingContainerManager != null)
                        PmcForm.MainForm.FloatingContainerManager.CloseDialog(typeof(PipSelector2ftUI));

                }
	        }
	        base.Uninitialize();
	    }

	    /// <summary>
	    /// Returns false only when the user declines a prompt. When child players exist and
	    /// CanShutdownPip is true, the user is asked about closing all PIPs, unless the main form
	    /// is already closing, in which case there is no prompt and the result is true. When
	    /// CanShutdownPip is false, the stop-recording warning is shown, and a yes answer shuts the
	    /// PIPs down here before returning true.
	    /// </summary>
	    public override bool CanClose()
        {
            TvController controller = this.channelPlayerController as TvController;
	        if (controller != null && !controller.LockPip)
            {
                if (PlayerArranger.GetInstance().HasChildPlayers)
                {
                    if (controller.CanShutdownPip() == true)
                    {
                        if (!PmcForm.MainForm.IsClosing)
                        {
                            string question = LanguageManager.GetInstance().GetString("WARN_CLOSE_ALL_PIPS");
                            MessageBoxResult result = SkinedMessageBox.ShowYesNoDialog(PmcForm.MainForm.GetContainer(), question, MessageBoxIconType.Warning);
                            return result == MessageBoxResult.FirstButton;
                        }
                    }
                    else
                    {
                        string question = LanguageManager.GetInstance().GetString("WARN_STOP_RECORDING_ALL_PIPS");
                        MessageBoxResult result = SkinedMessageBox.ShowYesNoDialog(PmcForm.MainForm.GetContainer(), question, MessageBoxIconType.Warning);
                        if (result != MessageBoxResult.FirstButton)
                            return false;
                            
                        controller.ShutdownPip();                
                        
                        return true;
                    }
                }
            }
                           
	        return true;
        }   

		/// <summary>
		/// Creates the actual topology.
		/// </summary>
		/// <returns>The newly created topology.</returns>
        protected override BaseFormTopology CreateTopology()
        {
		    return new TvPlayerFormTopology(this, typeof(ChannelPlayerPalette));
        }

        protected override ChannelPlayerController CreatePlayerController()
        {
            return ControllerManager.GetInstance().CreateTvController();
        }
    }
}
