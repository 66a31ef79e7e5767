/*
 * A GUID-based object ID for channel references that registers its type with ObjectIDManager on
 * first construction.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	/// <summary>
	/// File ObjectID for ChannelReference
	/// </summary>
	public class ChannelReferenceObjectID : GuidObjectID
	{
		static bool _registered = false;
		public ChannelReferenceObjectID()
		{
			if (!_registered)
			{
				_registered = true;
				ObjectIDManager.Instance.AddType(this.GetType());
			}		
		}
	}
}
