/*
 * A PictureBox that cannot take focus and hands mouse input to its parent. Left- and right-button,
 * move and leave messages are posted to the parent with the same wParam and lParam, so any
 * coordinates they carry stay relative to this picture. Each paint of the picture also invalidates
 * the parent.
 */
using System.Windows.Forms;

namespace Elreno.Spezi.Controls
{
    class RedirectingPicture : PictureBox
    {
        public RedirectingPicture()
            : base()
        {
            SetStyle(System.Windows.Forms.ControlStyles.Selectable, false);
            SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
            SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
            Cursor = null;
            Enabled = true;
            SizeMode = PictureBoxSizeMode.Normal;
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case (int)WinAPI.WinMessages.WM_LBUTTONUP:
                case (int)WinAPI.WinMessages.WM_LBUTTONDOWN:
                case (int)WinAPI.WinMessages.WM_LBUTTONDBLCLK:
                case (int)WinAPI.WinMessages.WM_MOUSEMOVE:
                case (int)WinAPI.WinMessages.WM_RBUTTONDOWN:
                case (int)WinAPI.WinMessages.WM_RBUTTONUP:
                case (int)WinAPI.WinMessages.WM_MOUSELEAVE:
                    // PostMessage only queues the message. The picture still handles it through
                    // base.WndProc below. Parent must be set, or this line throws.
                    WinAPI.User32.PostMessage(Parent.Handle, (uint)m.Msg, m.WParam, m.LParam);
                    break;
                case (int)WinAPI.WinMessages.WM_PAINT:
                    // Each WM_PAINT of the picture marks the whole parent for repainting.
                    Parent.Invalidate();
                    break;
            }
            base.WndProc(ref m);
        }
    }
}
