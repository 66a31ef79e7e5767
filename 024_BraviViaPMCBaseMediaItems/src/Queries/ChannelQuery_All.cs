using BraviVia.OOF;

// Of the channel query family BraviVia.PMC.Base.MediaItems.Queries, which no part declared (030, 086, 063,
// 073, 079 and 082 name it).
namespace BraviVia.PMC.Base.MediaItems.Queries
{
	/// <summary>
	/// All channels, whatever their media type.
	/// </summary>
	public class ChannelQuery_All : Query
	{
		public ChannelQuery_All() : base(typeof(Channel))
		{
		}
	}
}
