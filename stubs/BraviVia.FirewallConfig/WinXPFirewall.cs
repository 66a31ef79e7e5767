// Stands in for BraviVia.FirewallConfig, the wrapper of the Windows Firewall COM objects (HNetCfg)
// that the PMC service (065) uses to add itself to the firewall exceptions. There is no Windows
// Firewall here: the exceptions are a list kept in memory.
using System.Collections;

namespace BraviVia.FirewallConfig
{
	/// <summary>
	/// Scope of an exception, as the firewall's NET_FW_SCOPE enumeration.
	/// </summary>
	public enum NET_FW_SCOPE_
	{
		NET_FW_SCOPE_ALL = 0,
		NET_FW_SCOPE_LOCAL_SUBNET = 1,
		NET_FW_SCOPE_CUSTOM = 2
	}

	public class WinXPFirewall
	{
		private static Hashtable _applications = new Hashtable();

		/// <summary>
		/// The in-memory firewall is always there.
		/// </summary>
		public bool Available
		{
			get { return true; }
		}

		/// <summary>
		/// Adds (or replaces) the exception for the program at path, under the given name, with
		/// the flag and scope as given.
		/// </summary>
		public void AddApp(string name, string path, bool enabled, NET_FW_SCOPE_ scope)
		{
			lock (_applications)
			{
				_applications[path.ToLower()] = new object[] { name, path, enabled, scope };
			}
		}
	}
}
