using BraviVia.PMC.Licensing;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Which recording formats the licence allows: MPEG2, MPEG4 and DivX each by its own licence
	/// feature, as the capture settings list them (040 SettingsFactory.CreateCaptureFormatList).
	/// </summary>
	public class Licenses
	{
		/// <summary>
		/// True when the licence allows the format; no quality needs a licence of its own.
		/// </summary>
		public static bool VerifyFormatQuality(string aFormat, string aQuality)
		{
			switch (aFormat)
			{
				case "MPEG2":
					return License.GetLicense().IsMPEG2Available();
				case "MPEG4":
					return License.GetLicense().IsMPEG4Available();
				case "DivX":
					return License.GetLicense().IsDivXAvailable();
				default:
					return false;
			}
		}
	}
}
