/*
 * Lazily creates one shared PixieLicense on first request and returns it afterwards.
 */
namespace BraviVia.PMC.Licensing
{
	public class  License
	{
		private static ILicense license;
   
		public static ILicense GetLicense()
		{
			if (license == null)
			{
				license = new PixieLicense();
			}
			return license;
		}
	}

}
