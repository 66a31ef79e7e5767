/*
 * Saves, disables, enables and restores three Windows settings (screen saver, low-power and
 * power-off active) through SystemParametersInfo. PowerManagementControl holds one SystemParameter
 * per setting and forwards each call to all three in turn. Save must come before Restore, because
 * Restore writes back only the value the last Save captured. Failures are traced, not thrown.
 */
using System.Runtime.InteropServices;
using BraviVia.QUASL;

namespace LORRETOR.UI.Main {
	public class PowerManagementControl {

		private static int SPI_GETSCREENSAVEACTIVE = 16;
		private static int SPI_SETSCREENSAVEACTIVE = 17;

		private static int SPI_GETLOWPOWERACTIVE = 83; 
		private static int SPI_SETLOWPOWERACTIVE = 85;

		private static int SPI_GETPOWEROFFACTIVE = 84; 
		private static int SPI_SETPOWEROFFACTIVE = 86; 

		private System.Collections.ArrayList parameters;

		public PowerManagementControl() {
			parameters = new System.Collections.ArrayList();

			// "ScreenSaveActive", the screen saver
			parameters.Add( new SystemParameter(SPI_GETSCREENSAVEACTIVE, SPI_SETSCREENSAVEACTIVE) );

			parameters.Add( new SystemParameter(SPI_GETLOWPOWERACTIVE, SPI_SETLOWPOWERACTIVE) );

			parameters.Add( new SystemParameter(SPI_GETPOWEROFFACTIVE, SPI_SETPOWEROFFACTIVE) );
		}

		public void Save() {
			foreach (SystemParameter p in parameters) {
				p.Save();
			}
		}

		public void Restore() {
			foreach (SystemParameter p in parameters) {
				p.Restore();
			}
		}

		public void Disable() {
			foreach (SystemParameter p in parameters) {
				p.Disable();
			}
		}

		public void Enable() {
			foreach (SystemParameter p in parameters) {
				p.Enable();
			}
		}

	}



	public class SystemParameter {

		private int getAction;
		private int setAction;
		/// <summary>
		/// Holds 0 until Save runs, so a Restore without a prior Save disables the setting.
		/// </summary>
		private int state;

		[DllImport("USER32.DLL", EntryPoint="SystemParametersInfo")]
		public static extern unsafe short SystemParametersInfo(int uiAction, int uiParam, int * pvParam, int fWinIni);


		public SystemParameter(int aGetAction, int aSetAction) {
			getAction = aGetAction;
			setAction = aSetAction;
		}

		public void Save() {
			state = Get();
		}

		public void Restore() {
			Set(state);
		}

		public void Disable() {
			Set(0);
		}

		public void Enable() {
			Set(1);
		}

		private unsafe void Set(int newValue) {
			// The set actions take the new value in uiParam and need no buffer, so pvParam is
			// null. Passing 0 for fWinIni leaves the user profile unchanged.
			short err = SystemParametersInfo(setAction, newValue, null, 0);
			if (err == 0) {
				PTrace.DERR("Could not set system parameter");
			}
		}

		private unsafe int Get() {
			int buf = 0;
			// The get actions write the current flag into buf through pvParam.
			short err = SystemParametersInfo(getAction, 0, &buf, 0);
			if (err == 0) {
				PTrace.DERR("Could not get system parameter");
				// Because a failed read yields 0, a later Restore would disable the setting.
				return 0;
			}
			return buf;
		}

	}
}
