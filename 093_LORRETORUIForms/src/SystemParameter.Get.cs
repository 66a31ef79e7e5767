using LORRETOR.Logging;

namespace LORRETOR.UI.Forms {
	/// <summary>
	/// The read half of SystemParameter (SystemParameter.cs holds the rest).
	/// </summary>
	public partial class SystemParameter {
		private unsafe int Get() {
			int buf = 0;
			// The GET actions write the current value through pvParam.
			short ret = SystemParametersInfo(getAction, 0, &buf, 0);
			if (ret == 0) {
				Logger.GetLogger().Error("Could not get system parameter");
				return 0;
			}
			return buf;
		}
	}
}
