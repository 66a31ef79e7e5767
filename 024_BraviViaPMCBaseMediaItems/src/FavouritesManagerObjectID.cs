/*
 * String object ID for favourites managers; registers its type with ObjectIDManager once, on first
 * construction.
 */
using BraviVia.QUASL;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class FavouritesManagerObjectID : StringObjectID
	{
		private static bool _registered = false;

		public FavouritesManagerObjectID() : base()
		{
			if( !_registered )
			{
				_registered = true;
				ObjectIDManager.Instance.AddType( GetType() );
			}
		}

	}
}
