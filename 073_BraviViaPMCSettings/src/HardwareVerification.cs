using System;

namespace BraviVia.PMC.Settings
{
	/// <summary>
	/// The pages whose subpages come from the hardware found (scan, audio) listen here, to build
	/// their subpages again when the hardware configuration changes.
	/// </summary>
	public class HardwareVerification
	{
		public static event EventHandler ConfigurationChanged;
	}
}
