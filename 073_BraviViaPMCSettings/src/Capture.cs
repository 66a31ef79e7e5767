/*
 * Defines a menu item that carries a recording device destination and uses its Name as both
 * caption and string form. It also defines the "Capture" settings page, which is bound to
 * CapturePanel and whose Apply hands the settings on to Global.SM.SetPMCSettings.
 */
using System.Windows.Forms;
using Elreno.Spezi.Controls;
using BraviVia.QUASL;
using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.Settings
{
    #region RecordingDeviceDestinationMenuItem

    public class RecordingDeviceDestinationMenuItem : MenuItem
    {
        private IRecordingDeviceDestination _destination;

        /// <summary>
        /// The caption is read from destination before the field is set, so a null destination
        /// throws here.
        /// </summary>
        public RecordingDeviceDestinationMenuItem( IRecordingDeviceDestination destination )
            : base( destination.Name )
        {
            _destination = destination;
        }

        override public string ToString()
        {
            return _destination.Name;
        }

        public IRecordingDeviceDestination RecordingDeviceDestination
        {
            get { return _destination; }
        }
    }

    #endregion

    #region CaptureSetupImpl

    public class CaptureSetupImpl : SettingsImpl
    {
        public CaptureSetupImpl() : base( "Capture", typeof( CapturePanel ) )
        {}

        /// <summary>
        /// Does not save anything itself; it only triggers SetPMCSettings on the shared Global.SM
        /// object.
        /// </summary>
        public override void Apply()
        {
            Global.SM.SetPMCSettings(); 
        }

    }
    #endregion

}
