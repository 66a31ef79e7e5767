/*
 * A typed enumerator over sites, driven by MoveNext, Current and Reset.
 */
namespace LORRETOR.AudioCD.FreeDBAccess
{
	public interface ISiteEnumerator
	{
		Site Current
		{
			get;
		}
		bool MoveNext();
		void Reset();
	}
}
