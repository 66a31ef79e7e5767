/*
 * Runs the script-facing interop layer against in-memory channel stores, and checks that a Session
 * starts the background media service exactly once. Each test body runs in its own application
 * domain through TestFiles.InOwnDomain. The first test looks channels up by name, index and media
 * type, then plans two overlapping recordings and checks their conflict. The second test points
 * the shared-path registry value at a temporary folder and waits for the service's start message
 * over IPC. It restores the registry value and stops the service in a finally block, whether or
 * not the test passed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using BraviVia.PMC.Base.IPC;
using Microsoft.Win32;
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
			// Six hex characters of a GUID make this run's channel and task names differ from
			// names left in the store by earlier runs.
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
			// The channel was created with MediaType Video, so it shows up in the "Video" list
			// and, as the next assertion checks, not in "Audio".
			IChannel channel = session.ChannelManager.GetChannelListByName("Video").GetChannelByName(tv.Name);
			Assert.Equal(tv.ObjectID.IDToString(), channel.Id);
			Assert.Null(session.ChannelManager.GetChannelListByName("Audio").GetChannelByName(tv.Name));
			MI.Channel radio = new MI.Channel();
			radio.Name = "Radio " + run;
			radio.Create();
			radio.Commit();
			// Index 1 is the second entry, so this needs both the TV and the radio channel in the
			// "All" query.
			Assert.NotNull(new ChannelList("All", new MI.Queries.ChannelQuery_All()).GetChannelByIndex(1));
			MI.ChannelList stored = new MI.ChannelList();
			stored.Add(tv);
			stored.Add(radio);
			// The list wrapped from the stored list keeps its order, so the index IndexOf gives
			// for radio has to return radio again.
			Assert.Equal(radio.Name, new ChannelList(stored).GetChannelByIndex(stored.IndexOf(radio)).Name);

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
			// 5400 seconds is 90 minutes, so the film runs from 20:15 to 21:45 and overlaps the
			// clash task that starts at 21:00.
			Assert.Equal("01:30:00", film.DurationText);
			Assert.Equal("Clash " + run, Assert.Single(film.GetConflicts()).Title);
			Assert.False(film.Verify());
			clash.Delete();
			film.Delete();
		}

		[Fact]
		public void SessionStartsTheServiceWhenNoneRunsAndItKeepsRunning()
		{
			TestFiles.InOwnDomain(SessionStartsTheServiceWhenNoneRunsAndItKeepsRunningInItsDomain);
		}

		/// <summary>The service processes started from the shared path.</summary>
		static Process[] Services(string shared)
		{
			return Array.FindAll(Process.GetProcesses(), delegate(Process p)
			{
				// /proc/<pid>/cmdline exists only on Linux. A process that has exited, or whose
				// command line can't be read, counts as no match.
				try { return File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains(shared); }
				catch { return false; }
			});
		}

		static void SessionStartsTheServiceWhenNoneRunsAndItKeepsRunningInItsDomain()
		{
			// the shared path holds the service's folder, here a link to the program's folder; the service's
			// tray takes its icons from the folder it was started from, lowercased
			string shared = TestFiles.NewFolder(), bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../bin"));
			foreach (string folder in new string[] { "Programs/MediaCenterService", "programs/mediacenterservice" })
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(shared, folder)));
				Process.Start("ln", "-s " + bin + " " + Path.Combine(shared, folder)).WaitForExit();
			}
			object before;
			// The previous value is kept so that the finally block can put it back, or delete it
			// if there was none.
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\Northwind Media"))
			{
				before = k.GetValue("SharedPath");
				k.SetValue("SharedPath", shared);
			}
			ManualResetEvent started = new ManualResetEvent(false);
			IPCMessageManager ipc = IPCMessageManager.Instance;
			// The filter is registered and receiving starts before the Session is made, so the
			// service's start message can't arrive unheard.
			ipc.AddFilter(new IPCMessageFilter("PMCS.Started", delegate { started.Set(); }));
			ipc.BeginReceive();
			try
			{
				Session session = new Session();
				Assert.True(started.WaitOne(60000)); // it runs: it tells its start
				Assert.True(session.IsPMCSRunning());
				// The two-second sleep gives a wrongly started second service time to show up
				// before the processes are counted.
				new Session();
				Thread.Sleep(2000);
				Assert.Single(Services(shared));
			}
			finally
			{
				// Asks the service to stop, then waits up to 300 × 100 ms = 30 s for it to exit,
				// and kills any that are still left.
				ipc.SendMessage("PMCS.Request.Stop");
				for (int i = 0; i < 300 && Services(shared).Length > 0; i++)
					Thread.Sleep(100);
				foreach (Process p in Services(shared))
					p.Kill();
				using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\Northwind Media")) // a later session starts no service from here
					if (before == null)
						k.DeleteValue("SharedPath");
					else
						k.SetValue("SharedPath", before);
			}
		}
	}
}
