/*
 * Identifies an Artist by media item type and property value; the parameterless constructor
 * registers its type with ObjectIDManager.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class ArtistObjectIDMS2 : BaseMediaItemPropertyObjectIDMS2
	{
		public ArtistObjectIDMS2() : base()
		{
			ObjectIDManager.Instance.AddType(GetType());
		}

		public ArtistObjectIDMS2(MediaItemType mediaItemType, string propertyName) : base(typeof(Artist), mediaItemType, propertyName)
		{
		}
	}
}
