/*
 * Adds the current channel to a favourites channel list, picked by the channel's media type, and
 * creates that list when the query finds none. The action accepts only processes that provide a
 * channel. When no process is set, the Channel property falls back to PlayerProcess.Instance.
 */
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Processes;
using BraviVia.LORRETOR.Base.Player;

namespace BraviVia.PMC.Base.Player
{
	public class AddToFavouritesAction : PMCActionModel
	{
		public AddToFavouritesAction() : base("AddToFavouritesAction.action")
		{
		}

		public AddToFavouritesAction(PMCProcess process) : base("AddToFavouritesAction.action", process)
		{
		}

		public override bool AcceptProcess(IBusinessProcess process)
		{
			if (process is IChannelProvider)
				return true;
			return false;
		}

		protected override void ExecuteImplementation()
		{
			Channel channel = this.Channel;
			if (channel == null)
				return;
			ChannelList list = this.GetFavourites(channel);
			if (list != null)
			{
				list.Add(channel);
				list.Commit();
			}
		}

		private Channel Channel
		{
			get
			{
				IBusinessProcess process = Process;
				// Without an attached process, the channel comes from the player's shared process
				// instance.
				if (process == null)
					process = PlayerProcess.Instance;

				IChannelProvider channelProvider = process as IChannelProvider;
				if (channelProvider != null)
					return channelProvider.Channel;
				return null;
			}
		}

		private ChannelList GetFavourites(Channel channel)
		{
			IQuery query = new Query(typeof(ChannelList));
			// Video channels go to MyVideoFavourites, and every other media type goes to
			// MyAudioFavourites.
			if (channel.MediaType == MediaItemType.Video)
				query.And(new QueryExpressionEqual("Name", "MyVideoFavourites"));
			else
				query.And(new QueryExpressionEqual("Name", "MyAudioFavourites"));
			IQueryResult result = query.Execute();
			// With several matches the first item is used; if it is not a ChannelList, null is
			// returned and nothing is added.
			if ((result != null) && (result.Count > 0))
				return result.Items[0] as ChannelList;

			ChannelList list = new ChannelList();
			if (channel.MediaType == MediaItemType.Video)
				list.Name = "MyVideoFavourites";
			else
				list.Name = "MyAudioFavourites";
			list.Create();
			return list;
		}
	}
}
