/*
 * String object ID for .m3u playlists; registers its type with ObjectIDManager once, on first
 * construction.
 */
using BraviVia.QUASL;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class PlaylistObjectIDM3U : StringObjectID
	{
		private static bool _registered = false;

		public PlaylistObjectIDM3U() : base()
		{
			if( !_registered )
			{
				_registered = true;
				ObjectIDManager.Instance.AddType( GetType() );
			}
		}

	}
}
