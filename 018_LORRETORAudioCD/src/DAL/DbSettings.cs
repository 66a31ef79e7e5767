namespace LORRETOR.AudioCD.DAL
{
	public class DbSettings
	{
		/// <summary>
		/// The settings manager is queried again on every access.
		/// </summary>
		public static string ConnectionString
		{
			get
			{
				return BraviVia.LORRETOR.LORRETORSettingsManager.LorretorSettingsManager.GetInstance().GetProperty("General.ConnectionString");
			}
		}

		public DbSettings()
		{
		}
	}
}
