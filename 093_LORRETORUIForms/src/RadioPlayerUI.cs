/*
 * Docked radio player built on ChannelPlayerUI. It supplies a radio controller and a
 * RadioPlayerFormTopology created with the ChannelPlayerPalette type. On uninitialize it closes
 * any floating radio channel browser dialog, and it ignores the fast-forward and fast-backward
 * keys.
 */
using System.Windows.Forms;
// using Elreno.Internationalization; (no such namespace)

using LORRETOR.UI.Controls;
using LORRETOR.UI.Docking;
using LORRETOR.UI.Palettes;

using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Radio;
using LORRETOR.Controller.Settings;

using LORRETOR.Typedefs;

namespace LORRETOR.UI.Forms
{
    /// <summary>
    /// This class represents the Docked Radio Player.
    /// </summary>
    public class RadioPlayerUI : ChannelPlayerUI
    {        
        #region BaseForm overrides

        public override void Uninitialize()
        {
            // The floating container manager can be null, so the dialog is closed only when it
            // exists; this happens before base.Uninitialize releases the controller.
            if (PmcForm.MainForm.FloatingContainerManager != null)
            {
                PmcForm.MainForm.FloatingContainerManager.CloseDialog(typeof(RadioChannelBrowser2ftUI));
            }

            base.Uninitialize();
        }

        #endregion

        #region ChannelPlayerUI overrides

        protected override BaseFormTopology CreateTopology()
        {
            // ChannelPlayerUI reads this topology through its Topology property, which casts it to
            // ChannelPlayerFormTopology.
            return new RadioPlayerFormTopology(this, typeof(ChannelPlayerPalette));
        }

        protected override ChannelPlayerController CreatePlayerController()
        {
            return Controller.ControllerManager.GetInstance().CreateRadioController();
        }

        #endregion

        #region Key handling

        protected override void HandleKeyDown(object sender, KeyEventArgs e)
        {
            // Returning before the base call means the base handler never receives either key.
            if (MappedKey.FAST_FORWARD.IsEqual(e) || MappedKey.FAST_BACKWARD.IsEqual(e))
            {
                return;
            }

            base.HandleKeyDown(sender, e);
        }

        #endregion
    }
}
