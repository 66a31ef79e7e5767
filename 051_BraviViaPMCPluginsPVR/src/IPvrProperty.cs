using BraviVia.PMC.Base;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// IPvrProperty interface.
	/// </summary>
	public interface IPvrProperty : IProperty
	{
		/// <summary>
		/// Connect.
		/// </summary>
		/// <param name="pvrHook">The PVR hook.</param>
		void Connect(PvrHook pvrHook);
		/// <summary>
		/// Disconnect.
		/// </summary>
		void Disconnect();
		/// <summary>
		/// Channel changed.
		/// </summary>
		void ChannelChanged();
		/// <summary>
		/// Update PVR.
		/// </summary>
		/// <param name="pvrHook">The PVR hook.</param>
		void UpdatePvr(PvrHook pvrHook);
		/// <summary>
		/// Get allow proxy property.
		/// </summary>
		bool AllowProxyProperty{get;}
	}
}
