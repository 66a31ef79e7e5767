/*
 * Groups the audio source and audio source input properties of a component; the input property
 * receives the source property.
 */
using BraviVia.PMC.Plugins.PVR.Properties;

namespace BraviVia.PMC.Plugins.PVR.Configuration
{
  public class DefaultDeviceSettings : PvrPropertyList
  {
    public DefaultDeviceSettings(PvrComponent pvrComponent)
    {
      AudioSourceProperty audioSourceProperty = new AudioSourceProperty(pvrComponent);
      Add(audioSourceProperty);
      Add(new AudioSourceInputProperty(pvrComponent, audioSourceProperty));
    }
  }
}
