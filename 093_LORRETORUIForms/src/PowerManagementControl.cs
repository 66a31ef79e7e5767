/*
 * Groups three Windows power and screen saver settings so they can be changed together. The
 * constructor pairs each setting's get and set action codes into a SystemParameter. Save, Restore,
 * Disable and Enable then apply that call to each parameter in list order. ApplyPmcSettings picks
 * Disable or Enable from a stored setting. The single instance is created on the first GetInstance
 * call.
 */
using System.Collections;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.UI.Forms
{
	public class PowerManagementControl
	{
		private static int SPI_GETSCREENSAVEACTIVE = 16;
		private static int SPI_SETSCREENSAVEACTIVE = 17;
		private static int SPI_GETLOWPOWERACTIVE = 83;
		private static int SPI_SETLOWPOWERACTIVE = 85;
		private static int SPI_GETPOWEROFFACTIVE = 84;
		private static int SPI_SETPOWEROFFACTIVE = 86;

		private static PowerManagementControl theInstance = null;

		private ArrayList parameters;

		public static PowerManagementControl GetInstance()
		{
			if (theInstance == null)
			{
				theInstance = new PowerManagementControl();
			}
			return theInstance;
		}

		private PowerManagementControl()
		{
			parameters = new ArrayList();

			parameters.Add(new SystemParameter(SPI_GETSCREENSAVEACTIVE, SPI_SETSCREENSAVEACTIVE));
			parameters.Add(new SystemParameter(SPI_GETLOWPOWERACTIVE, SPI_SETLOWPOWERACTIVE));
			parameters.Add(new SystemParameter(SPI_GETPOWEROFFACTIVE, SPI_SETPOWEROFFACTIVE));
		}

		// public:

		public void ApplyPmcSettings()
		{
			// Disable is chosen only when "General.DisableSaver" reads true, with false passed as
			// the fallback value.
			bool disableSaver = PmcSettingsManager.GetInstance().GetPropertyAsBool("General.DisableSaver", false);
			if (disableSaver)
			{
				Disable();
			} 
			else 
			{
				Enable();
			}
		}

		public void Save()
		{
			foreach (SystemParameter param in parameters)
			{
				param.Save();
			}
		}

		/// <summary>
		/// Writes back the values captured by the last Save. Before any Save, each stored state is
		/// still 0, so Restore then acts like Disable.
		/// </summary>
		public void Restore()
		{
			foreach (SystemParameter param in parameters)
			{
				param.Restore();
			}
		}

		public void Disable()
		{
			foreach (SystemParameter param in parameters)
			{
				param.Disable();
			}
		}

		public void Enable()
		{
			foreach (SystemParameter param in parameters)
			{
				param.Enable();
			}
		}
	}
}
