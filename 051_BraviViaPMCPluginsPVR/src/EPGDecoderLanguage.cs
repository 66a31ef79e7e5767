namespace BraviVia.PMC.Plugins.PVR
{
	public partial class EPGDecoder
	{
		/// <summary>
		/// The language code of an event as the EPG decoder stores it: the three letters of the
		/// ISO 639 code, one per byte, e.g. 0x646575 is "deu". Null when there is none.
		/// </summary>
		private string GetLanguage(int languageCode)
		{
			if (languageCode == 0)
				return null;
			return new string(new char[] { (char)((languageCode >> 16) & 0xFF), (char)((languageCode >> 8) & 0xFF), (char)(languageCode & 0xFF) });
		}
	}
}
