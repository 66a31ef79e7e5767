/*
 * Identifies an Album by media item type and property value; the parameterless constructor
 * registers the type with ObjectIDManager.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class AlbumObjectIDMS2 : BaseMediaItemPropertyObjectIDMS2
	{
		public AlbumObjectIDMS2() : base()
		{
			ObjectIDManager.Instance.AddType(GetType());
		}

		public AlbumObjectIDMS2(MediaItemType mediaItemType, string propertyName) : base(typeof(Album), mediaItemType, propertyName)
		{
		}
	}
}
