using System.Collections;

namespace LORRETOR.AudioCD.FreeDBAccess
{
	/// <summary>
	/// One match of a CDDB query, from a line "category discid artist / title".
	/// </summary>
	public class QueryResult
	{
		private string category;
		private string discid;
		private string artist;
		private string title;

		public QueryResult(string queryResult)
		{
			string[] words = queryResult.Trim().Split(new char[] {' '}, 3);
			category = words[0];
			discid = words[1];
			string dtitle = words.Length > 2 ? words[2] : "";
			int slash = dtitle.IndexOf(" / ");
			artist = slash < 0 ? dtitle : dtitle.Substring(0, slash);
			title = slash < 0 ? dtitle : dtitle.Substring(slash + 3);
		}

		public string Category
		{
			get { return category; }
		}

		public string Discid
		{
			get { return discid; }
		}

		public string Artist
		{
			get { return artist; }
		}

		public string Title
		{
			get { return title; }
		}
	}

	/// <summary>
	/// The matches of a CDDB query that found several (codes 210 and 211).
	/// </summary>
	public class QueryResultCollection : CollectionBase
	{
		public QueryResult this[int index]
		{
			get { return (QueryResult)List[index]; }
		}

		public int Add(QueryResult queryResult)
		{
			return List.Add(queryResult);
		}
	}
}
