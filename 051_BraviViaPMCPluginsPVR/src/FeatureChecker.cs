/*
 * Maps each feature to a check against the current license, so callers ask one static method
 * instead of reading license flags themselves. AC3, and any feature with no case, count as always
 * available.
 */
using BraviVia.PMC.Licensing;

namespace BraviVia.PMC.Plugins.PVR
{
	public class FeatureChecker
	{
		public enum FeatureType
		{
			DirectToDiscRecording = 0,
			MPEG2 = 1,
			MPEG4 = 2,
			DIVX = 3,
			MP3 = 4,
			Dolby = 5,
			D2D = 6,
			PSP = 7,
			IPOD = 8,
			AC3 = 9
		}

		/// <summary>
		/// DirectToDiscRecording and D2D need the same pair of flags: a full license plus MPEG2.
		/// PSP and IPOD both need MPEG4 plus mobility.
		/// </summary>
		public static bool HasFeature(FeatureType feature)
		{
			switch(feature)
			{
				case FeatureType.DirectToDiscRecording:
					return License.GetLicense().IsMPEG2Available() && License.GetLicense().IsFull;
				case FeatureType.MPEG2:
					return License.GetLicense().IsMPEG2Available();
				case FeatureType.D2D:
					return License.GetLicense().IsFull && License.GetLicense().IsMPEG2Available();
				case FeatureType.MPEG4:
					return License.GetLicense().IsMPEG4Available();
				case FeatureType.DIVX:
					return License.GetLicense().IsDivXAvailable();
				case FeatureType.AC3:
					return true; 
				case FeatureType.PSP:
					return License.GetLicense().IsMPEG4Available() && License.GetLicense().IsMobililtyAvailable();
				case FeatureType.IPOD:
					return License.GetLicense().IsMPEG4Available() && License.GetLicense().IsMobililtyAvailable();
			}
			return true;
		}
	}
}
