using System.Windows.Forms;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Settings.Channel.Scan
{
    /// <summary>
    /// Provides a user interface for TV/Radio Scanner.
    /// </summary>
    public class ScanPageImpl : SettingsImpl
    {
        public ScanPageImpl()
            : base("Scan.", typeof(ScanPanel) )
        {
        }	   
        

        /// <summary>
        /// Always returns the translated "Scan". Assignments are ignored.
        /// </summary>
        public override string Text
        {
            get
            {
                return Global.Translated("Scan");
            }
            set
            {
                // make sure we don't do anything here!
            }
        }
    }
}
