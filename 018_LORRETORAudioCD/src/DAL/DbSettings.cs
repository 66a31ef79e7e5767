/*
 * Supplies the database connection string, fetched from the settings manager's
 * General.ConnectionString property on each read.
 */
namespace LORRETOR.AudioCD.DAL
{
	public class DbSettings
	{
		public static string ConnectionString
		{
			get
			{
				return BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.GetInstance().GetProperty("General.ConnectionString");
			}
		}

		public DbSettings()
		{
		}
	}
}
