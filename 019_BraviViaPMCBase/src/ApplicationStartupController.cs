namespace BraviVia.PMC.Base
{
	/// <summary>
	/// What a PMC program does first on starting.
	/// </summary>
	public class ApplicationStartupController
	{
		/// <summary>
		/// Makes the program's own folder the current one, so the plug-in and data files the
		/// program names by relative paths are found there, also when started as a service.
		/// </summary>
		public static void StartApplication()
		{
			System.Environment.CurrentDirectory = System.AppDomain.CurrentDomain.BaseDirectory;
		}
	}
}
