/*
 * Builds a thumbnail for a given object and returns it untyped.
 */
namespace BraviVia.PMC.Base.UI
{
	public interface IThumbnailProvider
	{
		object CreateThumbnail(object obj);
	}
}
