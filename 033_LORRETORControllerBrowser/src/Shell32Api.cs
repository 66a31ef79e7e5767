using System;

namespace LORRETOR.Controller.Browser
{
	/// <summary>
	/// The shell's special folders by CSIDL number; the numbers are those of Environment.SpecialFolder,
	/// which answers the lookup.
	/// </summary>
	public class Shell32Api
	{
		public enum CSIDL
		{
			CSIDL_PERSONAL = 0x0005,
			CSIDL_MYMUSIC = 0x000d,
			CSIDL_MYVIDEO = 0x000e,
			CSIDL_MYPICTURES = 0x0027
		}

		public static string GetShellFolderPath(CSIDL folder)
		{
			return Environment.GetFolderPath((Environment.SpecialFolder)folder);
		}
	}
}
