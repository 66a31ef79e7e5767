/*
 * Full-screen handler that keeps the overlay filling the window, setting it again after
 * SetControls. Both the keyboard shortcut and a double click toggle window maximization.
 */
using System.Windows.Forms;

namespace LORRETOR.UI.Forms
{
    public class FullScreen2ftHandler : FullScreenHandler
    {
        public FullScreen2ftHandler() : base ()
        {
            OverlayFillsWindow = true;
        }

        public override void SetControls(Control aPlayerControl, Control anOsdContainer)
        {
            base.SetControls(aPlayerControl, anOsdContainer);

            // overlay should always fill window
            OverlayFillsWindow = true;
        }

        protected override void SwitchModeByKeyboard()
        {
            SwitchModeByMouse();
        }

        protected override void SwitchModeByMouse()
        {
            SwitchWindowMode();
        }
    }
}
