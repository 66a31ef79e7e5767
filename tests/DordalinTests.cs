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

		static void Spool(EpgSpooler spooler, string method, params object[] args)
		{
			typeof(EpgSpooler).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(spooler, args);
		}

		[Fact]
		public void AccountChannelsAndJobsGoThroughTheWebService()
		{
			int port = 19000 + new Random().Next(1000);
			Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter").Close();
			DordalinServer server = new DordalinServer(port);
			server.AddAccount("anna", "p@ss+/= word", "1", "2031-12-31 00:00:00 +0100", "2031-12-01");
			server.AddTargetSystem("31", "PC");
			server.AddChannel("31", "101", "Das Erste");
			server.AddChannel("31", "102", "ZDF");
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
				BasePersistenceManager.RemoveAllPersistenceManager();
				foreach (Type t in new[] { typeof(Channel), typeof(SchedulerRecordTask) })
				{
					BasePersistenceManager pm = new BasePersistenceManager(t);
					pm.AddWrapper(new MemoryWrapper(t, t == typeof(Channel) ? typeof(ChannelObjectID) : typeof(SchedulerRecordTaskObjectID)));
					pm.PrepareStorage();
				}
				Channel zdf = NewChannel("ZDF");
				Channel ard = NewChannel("Das Erste");
				ResourceManager.SetDordaLinJobList("");

				EPGSync sync = EPGSync.GetInstance();
				Assert.True(sync.RegisterAccount());
				Assert.Equal(128, Assert.Single(server.GetSystems("anna")).Length);
				Assert.True(sync.GetAccountStatus());
				Assert.Equal("2031-12-31", settings.GetKey("DORDALIN.AboExpires"));
				Assert.True(sync.GetChannelList(true));
				Assert.Equal("Das Erste,101\nZDF,102\n", File.ReadAllText(EPGSync.GetChannelsFileName()));
				TextWriter console = Console.Out;
				StringWriter targets = new StringWriter();
				Console.SetOut(targets);
				sync.GetTargetSystems();
				Console.SetOut(console);
				Assert.Contains("\nPC", targets.ToString());
				ChannellMappingUI mapping = new ChannellMappingUI();
				mapping.Show();
				Application.DoEvents();
				mapping.Close();
				Assert.Equal("102", zdf.DordaLinID);
				Assert.Equal("101", ard.DordaLinID);

				ArrayList jobs = sync.GetJobsByHand();
				Assert.Equal("+", ((dordalinJob)Assert.Single(jobs)).Status);
				SchedulerRecordTask task = (SchedulerRecordTask)Assert.Single(new Query(typeof(SchedulerRecordTask)).Execute().Items);
				Assert.Equal(zdf, task.Channel);
				Assert.Equal(TimeSpan.FromHours(1), task.Duration);
				Assert.Equal("i", ((dordalinJob)sync.GetJobsByHand()[0]).Status);

				server.AddJob("anna", "J2", "add", "Das Erste", "101", "2030-03-02 18:00:00 +0100", "2030-03-02 18:30:00 +0100", "Sport");
				EpgSpooler spooler = new EpgSpooler();
				Spool(spooler, "OnStart", new object[] { new string[0] });
				Spool(spooler, "theTimer_Elapsed", null, null);
				Spool(spooler, "OnStop");
				Assert.Equal(2, new Query(typeof(SchedulerRecordTask)).Execute().Count);

				Config.GetInstance().SetPassword("nope");
				Assert.False(sync.GetAccountStatus());
			}
			finally
			{
				server.Stop();
			}
		}
	}
}
