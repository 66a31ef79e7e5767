using System.Resources;
using BraviVia.PMC.Settings;
using BraviVia.PMC.Settings.Controls;
using BraviVia.PMC.Settings.Channels;

namespace BraviVia.PMC.Settings.Channels
{
	/// <summary>
	/// settings entry for the channels pages.
	/// </summary>
	public class ChannelSettingsImpl : SettingsImpl
	{
		#region Constructor
		/// <summary>
		/// "Channels" is the same id ChannelPanel passes to Global.GetSubpages and Global.Expand.
		/// </summary>
		public ChannelSettingsImpl() 
			: base("Channels", typeof(ChannelPanel))
		{
		}
		#endregion
	}
}
