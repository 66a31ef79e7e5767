using BraviVia.OOF;

// Of the channel query family named BraviVia.PMC.Base.MediaItems.Queries (024's namespace), which no
// part declares; written here for ChannelManager's default lists, to move to 024 beside the rest of the family.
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
