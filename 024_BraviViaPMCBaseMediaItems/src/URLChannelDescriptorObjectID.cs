/*
 * GUID object ID for URL channel descriptors; registers its type with ObjectIDManager once, on
 * first construction.
 */
using BraviVia.QUASL;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class URLChannelDescriptorObjectID : GuidObjectID
	{
		private static bool _registered = false;

		public URLChannelDescriptorObjectID() : base()
		{
			if( !_registered )
			{
				_registered = true;
				ObjectIDManager.Instance.AddType( GetType() );
			}
		}

	}
}
