/*
 * A typed enumerator over query results, driven by MoveNext, Current and Reset.
 */
namespace LORRETOR.AudioCD.FreeDBAccess
{
    public interface IQueryResultEnumerator
	{
		QueryResult Current
		{
			get;
		}
		bool MoveNext();
		void Reset();
	}
}
