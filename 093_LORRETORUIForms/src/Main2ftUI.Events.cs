using System;
using LORRETOR.Logging;
using BraviVia.PMC;
using LORRETOR.UI.FX;
using System.Windows.Forms;
using LORRETOR.UI.Palettes;
using BraviVia.Translation;
using LORRETOR.Controller;
using LORRETOR.UI.Main;
// using LORRETOR.UI.Controls.ClockControl; (no such namespace)

namespace LORRETOR.UI.Forms
{
    public partial class Main2ftUI
    {

        #region Events

        /// <summary>
        /// Panel mouse down handling (allow user to drag to move window)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPanelMouseDown(object sender, MouseEventArgs e)
        {
            // The mouse capture taken by the mouse-down must be released first, otherwise Windows
            // does not begin the caption drag that the message below asks for.
            User32.ReleaseCapture();

            // If the application is not maximized, move the form as expected
            if (!PmcForm.MainForm.IsMaximized())
            {
                // Send mouse-down-on-capion event to move form
                User32.SendMessage(
                     PmcForm.MainForm.Handle,    // Destination form
                     User32.WM_NCLBUTTONDOWN,       // Message
                     (IntPtr)User32.HTCAPTION,          // wParam
                     (IntPtr)0);                        // lParam
            }
        }

        #endregion
    }
}
