using BraviVia.OOF;

// Media item queries the sample player's browser names (BrowserWindow); the channel queries of the
// family are in 024, the playlist ones in 073.
namespace BraviVia.PMC.Base.MediaItems.Queries
{
	/// <summary>
	/// All media items of the given type.
	/// </summary>
	public class BaseMediaItemQuery_AllVideo : Query
	{
		public BaseMediaItemQuery_AllVideo() : base(typeof(BaseMediaItem))
		{
			And(new QueryExpressionEqual("MediaType", MediaItemType.Video.ToString()));
		}
	}

	public class BaseMediaItemQuery_AllAudio : Query
	{
		public BaseMediaItemQuery_AllAudio() : base(typeof(BaseMediaItem))
		{
			And(new QueryExpressionEqual("MediaType", MediaItemType.Audio.ToString()));
		}
	}

	public class BaseMediaItemQuery_AllImage : Query
	{
		public BaseMediaItemQuery_AllImage() : base(typeof(BaseMediaItem))
		{
			And(new QueryExpressionEqual("MediaType", MediaItemType.Image.ToString()));
		}
	}
}
