/*
 * Wraps one Windows system setting, named by a get action and a set action for user32
 * SystemParametersInfo. Save keeps the value read by Get in state and Restore writes it back.
 * Disable writes 0 and Enable writes 1.
 */
using System.Runtime.InteropServices;
using LORRETOR.Logging;

namespace LORRETOR.UI.Forms {
	public partial class SystemParameter {
		[DllImport("USER32.DLL")]
		public static extern unsafe short SystemParametersInfo(int uiAction, int uiParam, int* pvParam, int fWinIni);

		private int getAction;
		private int setAction;
		private int state;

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


		/// <summary>
		/// 
		/// </summary>
		/// <param name="newValue"></param>
		private unsafe void Set(int newValue) {
			// A zero fWinIni means the change is neither saved to the user profile nor broadcast.
			// A zero return is logged, not thrown.
			short ret = SystemParametersInfo(setAction, newValue, null, 0);
			if (ret == 0)
				Logger.GetLogger().Error("Could not set system parameter");
		}
	}
}
