using BraviVia.OOF;

namespace BraviVia.PMC.Plugins.Net.RSS
{
	/// <summary>
	/// Summary description for RSSChannelDescriptorObjectID.
	/// </summary>
	public class RSSChannelDescriptorObjectID : GuidObjectID
	{
		/// <summary>
		/// Object ID type that the wrapper pairs with RSSChannelDescriptor when storing
		/// descriptors.
		/// </summary>
		public RSSChannelDescriptorObjectID()
		{
		}
	}
}
