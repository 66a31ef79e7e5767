using BraviVia.OOF;

// Of the query family BraviVia.PMC.Base.MediaItems.Queries (024): the playlist queries the playback
// settings page names, which no part declared.
namespace BraviVia.PMC.Base.MediaItems.Queries
{
	/// <summary>
	/// All playlists of audio items.
	/// </summary>
	public class BaseMediaItemQuery_AllAudioPlayList : Query
	{
		public BaseMediaItemQuery_AllAudioPlayList() : base(typeof(Playlist))
		{
			And(new QueryExpressionEqual("MediaType", MediaItemType.AudioPlaylist.ToString()));
		}
	}

	/// <summary>
	/// All playlists of video items.
	/// </summary>
	public class BaseMediaItemQuery_AllVideoPlayList : Query
	{
		public BaseMediaItemQuery_AllVideoPlayList() : base(typeof(Playlist))
		{
			And(new QueryExpressionEqual("MediaType", MediaItemType.VideoPlaylist.ToString()));
		}
	}
}
