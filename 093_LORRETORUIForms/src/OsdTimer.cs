/*
 * A Windows Forms timer whose interval is the General.OSDDuration setting in seconds. The default
 * of 2 gives 2000 ms. Restart stops and starts it to reset the countdown.
 */
using System.Windows.Forms;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.UI.Forms
{
    public class OsdTimer : Timer
    {
        public OsdTimer()
        {
            int osdDuration = PmcSettingsManager.GetInstance().GetPropertyAsInt("General.OSDDuration", 2);
            this.Interval = osdDuration * 1000;
        }

        public void Restart()
        {
            this.Stop();
            this.Start();
        }
    }
}
