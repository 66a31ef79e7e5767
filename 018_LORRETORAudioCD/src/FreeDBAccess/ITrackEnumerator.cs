/*
 * A typed enumerator over tracks, driven by MoveNext, Current and Reset.
 */
namespace LORRETOR.AudioCD.FreeDBAccess
{
	public interface ITrackEnumerator
	{
		Track Current
		{
			get;
		}
		bool MoveNext();
		void Reset();
	}
}
