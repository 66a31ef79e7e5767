using System.Collections;

namespace LORRETOR.AudioCD.FreeDBAccess
{
	/// <summary>
	/// One track of a FreeDB entry (its TTITLEn line).
	/// </summary>
	public class Track
	{
		private string title;

		public Track(string title)
		{
			this.title = title;
		}

		public string Title
		{
			get { return title; }
			set { title = value; }
		}
	}

	/// <summary>
	/// The tracks of a FreeDB entry, the first at index 0.
	/// </summary>
	public class TrackCollection : CollectionBase
	{
		public Track this[int index]
		{
			get { return (Track)List[index]; }
		}

		public int Add(Track track)
		{
			return List.Add(track);
		}
	}
}
