/*
 * Full-screen handler whose overlay starts out not filling the window. The keyboard toggles
 * overlay fill only when the window is maximized and a normal panel is set, and otherwise toggles
 * maximization. A double click always toggles overlay fill.
 */
using System.Windows.Forms;

namespace LORRETOR.UI.Forms
{
    public class FullScreen10ftHandler : FullScreenHandler
    {
        public FullScreen10ftHandler() : base ()
        {
            OverlayFillsWindow = false;
        }

        protected override void SwitchModeByKeyboard()
        {
            if (WindowIsMaximized && NormalPanel != null)
            {
                SwitchControlMode();
            }
            else
            {
                SwitchWindowMode();
            }
        }

        protected override void SwitchModeByMouse()
        {
            SwitchControlMode();
        }

        public override void HandleKeyDown(KeyEventArgs e)
        {
            base.HandleKeyDown(e);

            if (e.Handled)
            {
                return;
            }

            if (MappedKey.MOVE_UP.IsEqual(e) || MappedKey.MOVE_DOWN.IsEqual(e) || MappedKey.SELECT.IsEqual(e))
            {
                // Up, down and select are consumed only while the overlay fills the window and a
                // player is attached; otherwise they pass on to other handlers.
                e.Handled = OverlayFillsWindow && playerControl != null;
            }
        }
    }
}
