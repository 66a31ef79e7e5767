using BraviVia.PMC.Plugins.PVR.Properties;

namespace BraviVia.PMC.Plugins.PVR.Configuration
{
	/// <summary>
	/// Player settings every TV player has: how the picture is shown (deinterlacing, letterbox,
	/// zoom). The settings of the device types add their own properties.
	/// </summary>
	public class DefaultPlayerSettings : PvrPropertyList
	{
		public DefaultPlayerSettings()
		{
			Add(new InterlaceProperty());
			Add(new LetterboxProperty());
			Add(new ZoomProperty());
		}
	}

	/// <summary>
	/// Player settings of an analog input add the audio language (sound mode) choice.
	/// </summary>
	public class PlayerSettingsAnalog : DefaultPlayerSettings
	{
		public PlayerSettingsAnalog(PvrComponent pvrComponent)
		{
			Add(new LanguageProperty(pvrComponent));
		}
	}
}
