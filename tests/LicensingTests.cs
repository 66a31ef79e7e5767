/*
 * With no licence granted, the licence reports the MPEG-2, Dolby 5.1 and ten-foot features as
 * unavailable.
 */
using BraviVia.PMC.Licensing;
using Xunit;

namespace MediaCenter.Tests
{
	public class LicensingTests
	{
		[Fact]
		public void RefusedLicenceTurnsCodecFeaturesOff()
		{
			ILicense license = License.GetLicense();
			Assert.False(license.IsMPEG2Available());
			Assert.False(license.IsDolby51Available());
			Assert.False(license.IsTenFtAvailable());
		}
	}
}
