using BraviVia.OOF;

// Of the channel query family BraviVia.PMC.Base.MediaItems.Queries, which no part declared (030, 086, 063,
// 073, 079 and 082 name it).
namespace BraviVia.PMC.Base.MediaItems.Queries
{
	/// <summary>
	/// All channels whose media type is Video.
	/// </summary>
	public class ChannelQuery_AllVideo : Query
	{
		public ChannelQuery_AllVideo() : base(typeof(Channel))
		{
			And(new QueryExpressionEqual("MediaType", MediaItemType.Video.ToString()));
		}
	}
}
