using BraviVia.PMC.Base;

namespace BraviVia.PMC.Plugins.PVR.Configuration
{
	/// <summary>
	/// Puts the audio choice of a device's settings (the audio source and its input) on the
	/// graph just configured.
	/// </summary>
	public class AudioConfiguration
	{
		public void ConfigureAudio(PvrHook pvrHook)
		{
			PropertyList deviceSettings = pvrHook.Configuration.DeviceSettings as PropertyList;
			if (deviceSettings == null)
				return;
			foreach (object property in deviceSettings.CreateList("Device.Audio."))
			{
				if (property is IPvrProperty)
					(property as IPvrProperty).UpdatePvr(pvrHook);
			}
		}
	}
}
