using System;
using BraviVia.OOF;
using BraviVia.PMC.COMInterop;
using Xunit;
using MI = BraviVia.PMC.Base.MediaItems;

namespace MediaCenter.Tests
{
	public class ComInteropTests
	{
		[Fact]
		public void ScriptApiListsChannelsAndPlansRecordings()
		{
			TestFiles.InOwnDomain(ScriptApiListsChannelsAndPlansRecordingsInItsDomain);
		}

		static void ScriptApiListsChannelsAndPlansRecordingsInItsDomain()
		{
			string run = Guid.NewGuid().ToString("N").Substring(0, 6);
			BasePersistenceManager.RemoveAllPersistenceManager();
			new BasePersistenceManager(typeof(MI.Channel)).AddWrapper(new MemoryWrapper(typeof(MI.Channel), typeof(MI.ChannelObjectID)));
			new BasePersistenceManager(typeof(MI.ChannelList)).AddWrapper(new MemoryWrapper(typeof(MI.ChannelList), typeof(MI.ChannelListObjectID)));
			Session session = new Session();

			MI.Channel tv = new MI.Channel();
			tv.Name = "TV " + run;
			tv.MediaType = MI.MediaItemType.Video;
			tv.Create();
			tv.Commit();
			IChannel channel = session.ChannelManager.GetChannelListByName("Video").GetChannelByName(tv.Name);
			Assert.Equal(tv.ObjectID.IDToString(), channel.Id);
			Assert.Null(session.ChannelManager.GetChannelListByName("Audio").GetChannelByName(tv.Name));

			ITaskManager tasks = session.TaskManager;
			ITask film = tasks.CreateTask();
			film.Channel = channel;
			film.StartTimeText = new DateTime(2031, 5, 1, 20, 15, 0).ToString();
			film.Duration = "5400";
			film.Title = "Film " + run;
			film.Commit();
			ITask clash = tasks.CreateTask();
			clash.Channel = channel;
			clash.StartTimeText = new DateTime(2031, 5, 1, 21, 0, 0).ToString();
			clash.DurationText = "01:00:00";
			clash.Title = "Clash " + run;
			clash.Commit();
			Assert.Equal("01:30:00", film.DurationText);
			Assert.Equal("Clash " + run, Assert.Single(film.GetConflicts()).Title);
			Assert.False(film.Verify());
			clash.Delete();
			film.Delete();
		}
	}
}
