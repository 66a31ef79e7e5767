/*
 * Hooks device changes into the Windows Forms message loop. It rescans devices once when the
 * filter is constructed, then rescans again whenever a WM_DEVICECHANGE message passes through the
 * loop.
 */
using System.Windows.Forms;

using BraviVia.Misc.IO;

namespace BraviVia.PMC.Tools.PMCSIcon
{
    public class DeviceManagerMessageFilter : IMessageFilter
    {
        private const int WM_DEVICECHANGE = 0x0219;

        public DeviceManagerMessageFilter()
        {
            // scan devices on startup
            DeviceManager.Instance.CheckDeviceChanges();
        }
        #region IMessageFilter Member

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_DEVICECHANGE)
            {
                DeviceManager.Instance.CheckDeviceChanges();
            }
            
            // Returning false passes every message on to its normal target, so the filter watches
            // messages without ever consuming them.
            return false;
        }
        #endregion
    }
}
