using System.Collections.Specialized;

namespace LORRETOR.AudioCD.FreeDBAccess
{
	/// <summary>
	/// A FreeDB entry in the xmcd form: "#" lines are comments, the others KEYWORD=value, a
	/// keyword repeated going on with its value. DTITLE holds "artist / title".
	/// </summary>
	public class CDEntry
	{
		private string artist;
		private string title;
		private TrackCollection tracks = new TrackCollection();

		public CDEntry(StringCollection data)
		{
			string dtitle = "";
			foreach (string line in data)
			{
				int equals = line.IndexOf('=');
				if (line.StartsWith("#") || equals < 0)
				{
					continue;
				}
				string keyword = line.Substring(0, equals);
				string value = line.Substring(equals + 1);
				if (keyword == "DTITLE")
				{
					dtitle += value;
				}
				else if (keyword.StartsWith("TTITLE"))
				{
					int number = int.Parse(keyword.Substring(6));
					if (number < tracks.Count)
					{
						tracks[number].Title += value;
					}
					else
					{
						tracks.Add(new Track(value));
					}
				}
			}
			int slash = dtitle.IndexOf(" / ");
			artist = slash < 0 ? dtitle : dtitle.Substring(0, slash);
			title = slash < 0 ? dtitle : dtitle.Substring(slash + 3);
		}

		public string Artist
		{
			get { return artist; }
		}

		public string Title
		{
			get { return title; }
		}

		public TrackCollection Tracks
		{
			get { return tracks; }
		}
	}
}
