/*
 * A GUID-based object ID for channel lists that registers its type with ObjectIDManager once, on
 * first construction.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	/// <summary>
	/// File ObjectID for ChannelList
	/// </summary>
	public class ChannelListObjectID : GuidObjectID
	{
		static bool _registered = false;
		public ChannelListObjectID()
		{
			if (!_registered)
			{
				_registered = true;
				ObjectIDManager.Instance.AddType(this.GetType());
			}		
		}	
	}
}
