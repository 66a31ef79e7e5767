/*
 * Runs the Dordalin client end to end against a local DordalinServer on a random port, covering
 * accounts, channel lists, channel mapping and recording jobs. Each test seeds the server and
 * points the shared PmcSettingsManager and Config singletons at it. It then drives EPGSync, the
 * spooler or the wizard controller and checks what ends up in the stores, in files or in the
 * browser's history. NewChannel supplies committed channels that jobs can be matched to, and Spool
 * reaches the spooler's non-public methods. The server is stopped in a finally block, so a failed
 * assertion doesn't leave its port bound.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.PMCSettingsManager;
using Dordalin;
using LORRETOR.Dordalin.Access;
using LORRETOR.Dordalin.Spooler;
using LORRETOR.Dordalin.Wizard;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MediaCenter.Tests
{
	public class DordalinTests
	{
		/// <summary>
		/// Creates and commits a video channel with one URL descriptor whose name, label and local
		/// URL all come from the given name; the descriptor is attached without raising an event
		/// before the channel is stored.
		/// </summary>
		static Channel NewChannel(string name)
		{
			Channel c = new Channel();
			c.Name = name;
			c.MediaType = MediaItemType.Video;
			c.AddChannelDescriptorNoEvent(new URLChannelDescriptor(name, name, "http://127.0.0.1/" + name, MediaItemType.Video));
			c.Create();
			c.Commit();
			return c;
		}

		/// <summary>
		/// Calls a non-public instance method of EpgSpooler by name, with args as its parameters; a
		/// wrong name gives a null MethodInfo and so a NullReferenceException.
		/// </summary>
		static void Spool(EpgSpooler spooler, string method, params object[] args)
		{
			typeof(EpgSpooler).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(spooler, args);
		}

		[Fact]
		public void AccountChannelsAndJobsGoThroughTheWebService()
		{
			// A random port from 19000 to 19999, which makes clashes between repeated runs less
			// likely.
			int port = 19000 + new Random().Next(1000);
			// CreateSubKey also opens the key if it already exists; the handle is closed at once.
			Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter").Close();
			DordalinServer server = new DordalinServer(port);
			// The password holds '+', '/', '=' and a space, characters that URL or Base64 encoding
			// would alter; the GetPassword assertion below checks that it round-trips unchanged.
			server.AddAccount("anna", "p@ss+/= word", "1", "2031-12-31 00:00:00 +0100", "2031-12-01");
			server.AddTargetSystem("31", "PC");
			server.AddChannel("31", "101", "Das Erste");
			server.AddChannel("31", "102", "ZDF");
			// One job on the second channel id, one hour long, which the Duration assertion later
			// expects.
			server.AddJob("anna", "J1", "add", "ZDF", "102", "2030-03-01 20:00:00 +0100", "2030-03-01 21:00:00 +0100", "Evening news");
			server.Start();
			try
			{
				PmcSettingsManager settings = PmcSettingsManager.GetInstance();
				settings.SetProperty("DORDALIN.Target", "127.0.0.1");
				settings.SetProperty("DORDALIN.Port", port.ToString());
				Config.GetInstance().SetAccount("anna");
				Config.GetInstance().SetPassword("p@ss+/= word");
				Assert.Equal("p@ss+/= word", Config.GetInstance().GetPassword());
				// Drops every registered persistence manager and registers fresh ones for channels
				// and record tasks, each backed by a MemoryWrapper keyed on the matching ObjectID
				// type.
				BasePersistenceManager.RemoveAllPersistenceManager();
				foreach (Type t in new[] { typeof(Channel), typeof(SchedulerRecordTask) })
				{
					BasePersistenceManager pm = new BasePersistenceManager(t);
					pm.AddWrapper(new MemoryWrapper(t, t == typeof(Channel) ? typeof(ChannelObjectID) : typeof(SchedulerRecordTaskObjectID)));
					pm.PrepareStorage();
				}
				Channel zdf = NewChannel("ZDF");
				Channel ard = NewChannel("Das Erste");
				ResourceManager.SetDordaLinJobList("J10:"); // an earlier job whose uid holds J1

				EPGSync sync = EPGSync.GetInstance();
				Assert.True(sync.RegisterAccount());
				// Registering adds exactly one system to the account, with an identifier 128
				// characters long.
				Assert.Equal(128, Assert.Single(server.GetSystems("anna")).Length);
				Assert.True(sync.GetAccountStatus());
				// Only the date part of the account's expiry timestamp is stored.
				Assert.Equal("2031-12-31", settings.GetKey("DORDALIN.AboExpires"));
				Assert.True(sync.GetChannelList(true));
				// The channel file holds one "name,id" line per server channel, each ending in a
				// newline.
				Assert.Equal("Das Erste,101\nZDF,102\n", File.ReadAllText(EPGSync.GetChannelsFileName()));
				// GetTargetSystems writes to the console, so standard output is swapped for a
				// StringWriter and put back right after the call.
				TextWriter console = Console.Out;
				StringWriter targets = new StringWriter();
				Console.SetOut(targets);
				sync.GetTargetSystems();
				Console.SetOut(console);
				Assert.Contains("\nPC", targets.ToString());
				settings.GetKey("DORDALIN.ChannelsSerial"); // the stored serial, as the wizard's next start reads it
				Assert.True(sync.GetChannelList(false)); // none changed since: the file stays as it is
				// Showing the mapping window and pumping messages once writes the server ids onto
				// the local channels, which carry the same names as the server's.
				ChannellMappingUI mapping = new ChannellMappingUI();
				mapping.Show();
				Application.DoEvents();
				mapping.Close();
				Assert.Equal("102", zdf.DordaLinID);
				Assert.Equal("101", ard.DordaLinID);

				// The first fetch reports the job as "+" and creates one record task on the mapped
				// channel with the job's one-hour span; a second fetch reports the same job as
				// "i".
				ArrayList jobs = sync.GetJobsByHand();
				Assert.Equal("+", ((dordalinJob)Assert.Single(jobs)).Status);
				SchedulerRecordTask task = (SchedulerRecordTask)Assert.Single(new Query(typeof(SchedulerRecordTask)).Execute().Items);
				Assert.Equal(zdf, task.Channel);
				Assert.Equal(TimeSpan.FromHours(1), task.Duration);
				Assert.Equal("i", ((dordalinJob)sync.GetJobsByHand()[0]).Status);

				// With a wrong password the status call fails, which shows that the earlier true
				// results depend on the credentials.
				Config.GetInstance().SetPassword("nope");
				Assert.False(sync.GetAccountStatus());
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void SpoolerStoresTheRecordingsOfItsJobs()
		{
			TestFiles.InOwnDomain(SpoolerStoresTheRecordingsOfItsJobsInItsDomain);
		}

		static void SpoolerStoresTheRecordingsOfItsJobsInItsDomain()
		{
			int port = 19000 + new Random().Next(1000);
			// The random tag and id keep this run's channel, job and task apart from any left in
			// the stores by other runs.
			string tag = Guid.NewGuid().ToString("N").Substring(0, 8), id = new Random().Next(1000, 1000000).ToString();
			DateTime day = new DateTime(2040, 1, 1).AddDays(new Random().Next(3000));
			DordalinServer server = new DordalinServer(port);
			server.AddAccount("berta", "secret", "1", "2039-12-31 00:00:00 +0100", "2039-12-01");
			server.AddTargetSystem("31", "PC");
			server.AddJob("berta", "S" + tag, "add", "Sport " + tag, id, day.ToString("yyyy-MM-dd") + " 18:00:00 +0100", day.ToString("yyyy-MM-dd") + " 18:30:00 +0100", "Match " + tag);
			server.Start();
			try
			{
				PmcSettingsManager.GetInstance().SetProperty("DORDALIN.Target", "127.0.0.1");
				PmcSettingsManager.GetInstance().SetProperty("DORDALIN.Port", port.ToString());
				Config.GetInstance().SetAccount("berta");
				Config.GetInstance().SetPassword("secret");
				// An empty job list, so the spooler knows no job yet.
				ResourceManager.SetDordaLinJobList("");
				// the plug-ins of the program's folder that hold the stores, which the spooler's start joins
				foreach (Type t in new Type[] { typeof(BasePersistenceManager), typeof(Channel), typeof(SchedulerRecordTask) })
					BraviVia.PMC.Base.PluginManager.Instance.LoadPlugin(t.Assembly.Location);
				// OnStart runs first, and only then is the channel created and given the job's id;
				// the timer tick that follows matches the job to it and schedules the recording
				// before OnStop.
				EpgSpooler spooler = new EpgSpooler();
				Spool(spooler, "OnStart", new object[] { new string[0] });
				Channel sport = NewChannel("Sport " + tag);
				sport.DordaLinID = id;
				sport.Commit();
				Spool(spooler, "theTimer_Elapsed", null, null);
				Spool(spooler, "OnStop");
				// Exactly one task sits on the channel, titled after the job and lasting its 30
				// minutes.
				SchedulerRecordTask task = (SchedulerRecordTask)Assert.Single(ToolsTests.Tasks(sport));
				Assert.Equal("Match " + tag, task.Title);
				Assert.Equal(TimeSpan.FromMinutes(30), task.Duration);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void NewAccountHandsTheSignUpAddressToTheBrowser()
		{
			TestFiles.InOwnDomain(NewAccountHandsTheSignUpAddressToTheBrowserInItsDomain);
		}

		static void NewAccountHandsTheSignUpAddressToTheBrowserInItsDomain()
		{
			// A fresh account name per run, which the browser history must contain.
			string name = "new" + Guid.NewGuid().ToString("N").Substring(0, 8);
			// The file the test polls for the addresses the browser was given.
			string history = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "IExplore/history.txt");
			System.Environment.CurrentDirectory = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../bin")); // the wizard's folder, where its start finds the browser by name
			// Answers the user data page when it appears: fills in a name and a matching password
			// twice, then clicks Next on the page's inner page.
			SamplePlayerTests.Answer<UserDataUI>(delegate(UserDataUI page)
			{
				page.UserName = name;
				page.Password = "pw";
				page.PasswordConfirmation = "pw";
				GistTests.Click((Control)GistTests.Field(GistTests.Field(page, "page"), "btnNext"));
			});
			// DoCreateAccount is non-public, so it is invoked by reflection; it returns the
			// wizard's next state.
			object next = typeof(dordalinController).GetMethod("DoCreateAccount", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new dordalinController(), null);
			Assert.Equal("ST_COMPLETED_WITH_INFO", next.ToString()); // the wizard goes on to its closing page
			// Waits up to 200 × 100 ms, 20 seconds, for the history to show the sign-up address
			// with this account name.
			for (int i = 0; i < 200 && !(File.Exists(history) && File.ReadAllText(history).Contains("account=" + name)); i++)
				System.Threading.Thread.Sleep(100);
			Assert.Contains("/registration.php?language=", File.ReadAllText(history));
			Assert.Contains("account=" + name, File.ReadAllText(history));
		}
	}
}
