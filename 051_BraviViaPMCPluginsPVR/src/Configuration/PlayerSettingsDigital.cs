/*
 * Builds the player settings list for a digital component: language, signal strength, signal
 * quality and SPDIF properties, added in that order, with only the language property given the
 * component.
 */
using BraviVia.PMC.Base;
using Base = BraviVia.PMC.Base;

//using BraviVia.PMC.Plugins.PVR.MediaItems; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.Record;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Plugins.PVR.Properties;
using BraviVia.PMC.Plugins.PVR.RecordingFormats;
using BraviVia.PMC.Plugins.PVR.RecordingDestinations;

using Interop.TaldeVel;
using Interop.PcleEpgDecoderLib;
using Interop.PcleDvdRtDestinationLib;

namespace BraviVia.PMC.Plugins.PVR.Configuration
{
  public class PlayerSettingsDigital : DefaultPlayerSettings
  {
    public PlayerSettingsDigital(PvrComponent pvrComponent)
    {
      Add(new LanguageProperty(pvrComponent));
      Add(new SignalStrengthProperty());
      Add(new SignalQualityProperty());

      Add(new SPDIFProperty());

    }
  }
}
