using System.Globalization;

namespace LORRETOR.PVR.Facade
{
	/// <summary>
	/// Where the program runs, as the system's region says.
	/// </summary>
	public class RegionalData
	{
		public static bool IsUS()
		{
			return RegionInfo.CurrentRegion.TwoLetterISORegionName == "US";
		}
	}

	/// <summary>
	/// Player notices posted to the recording events sink, numbered after its own WM_ messages.
	/// </summary>
	public enum IPCMessages : uint
	{
		IPC_SWITCH_CHANNEL = 0x0804,
		IPC_GRAPH_ACTIVE = 0x0805,
		IPC_GRAPH_UIREADY = 0x0806
	}
}
