/*
 * Recording settings for a digital component, stored under its FullName.
 */
namespace BraviVia.PMC.Plugins.PVR.Configuration
{
  public class RecorderSettingsDigital : DefaultRecordingSettings
  {
    public RecorderSettingsDigital(PvrComponent pvrComponent)
      : base(pvrComponent.FullName)
    {
    }
  }
}
