using System;

namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
	/// <summary>
	/// Tells whether navigation is to be enabled or disabled.
	/// </summary>
	public class NavigationEnableEventArgs : System.EventArgs
	{
		private bool enable;

		public NavigationEnableEventArgs(bool enable)
		{
			this.enable = enable;
		}

		public bool Enable
		{
			get
			{
				return enable;
			}
		}
	}
}
