using BraviVia.OOF;

// Of the channel query family named BraviVia.PMC.Base.MediaItems.Queries (024's namespace), which no
// part declares; written here for ChannelManager's default lists, to move to 024 beside the rest of the family.
namespace BraviVia.PMC.Base.MediaItems.Queries
{
	/// <summary>
	/// All channels whose media type is Audio.
	/// </summary>
	public class ChannelQuery_AllAudio : Query
	{
		public ChannelQuery_AllAudio() : base(typeof(Channel))
		{
			And(new QueryExpressionEqual("MediaType", MediaItemType.Audio.ToString()));
		}
	}
}
