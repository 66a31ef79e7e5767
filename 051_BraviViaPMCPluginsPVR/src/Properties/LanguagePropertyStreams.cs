using Interop.TaldeVel;

namespace BraviVia.PMC.Plugins.PVR.Properties
{
	public partial class LanguageProperty
	{
		/// <summary>
		/// The language code of an audio stream, e.g. "deu"; empty when the stream has none.
		/// </summary>
		private string GetAudioLanguage(IGetSetParamDisp paramDisp)
		{
			string language = null;
			paramDisp.GetStringParam((int)_MediaStreamProperty.propMediaStreamLanguageCode, ref language);
			return language != null ? language : "";
		}
	}
}
