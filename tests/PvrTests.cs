using System;
using System.Collections;
using System.IO;
using System.Threading;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Plugins.PVR;
using BraviVia.PMC.Plugins.PVR.Configuration;
using Microsoft.Win32;
using Xunit;

namespace MediaCenter.Tests
{
	public class TestDVBT : DefaultDVBT, IPvrConfiguration
	{
		public PvrConfigurationAcceptType CanAccept(string source, string tuner)
		{
			return tuner.ToLower().StartsWith("dvbt") ? PvrConfigurationAcceptType.GenericSupport : PvrConfigurationAcceptType.NotSupported;
		}
	}

	public class TestFM : DefaultFMRadio, IPvrConfiguration
	{
		public PvrConfigurationAcceptType CanAccept(string source, string tuner)
		{
			return tuner.ToLower().StartsWith("fmradio") ? PvrConfigurationAcceptType.GenericSupport : PvrConfigurationAcceptType.NotSupported;
		}
	}

	public class PvrTests
	{
		static PvrComponent Scanned(ArrayList components, string card, string input)
		{
			foreach (PvrComponent c in components)
			{
				if (!c.FullName.StartsWith(card + ":" + input))
					continue;
				IChannelFinder finder = c.GetChannelFinder(0);
				ManualResetEvent done = new ManualResetEvent(false);
				finder.ChannelFound += delegate { };
				finder.ChannelFindingDone += delegate { done.Set(); };
				finder.Start(ChannelFinderScanMode.Full);
				Assert.True(done.WaitOne(20000));
				((ITransactionObject)finder).Commit();
				finder.Cleanup();
				return c;
			}
			return null;
		}

		static int Stored(PvrComponent component)
		{
			Query q = new Query(typeof(PvrChannelDescriptor));
			q.And(new QueryExpressionEqual("DeviceName", component.FullName));
			return q.Execute().Count;
		}

		[Fact]
		public void TunerDevicesScannedAndAChannelRecorded()
		{
			string data = TestFiles.NewFolder();
			string card = "Tests Card " + Guid.NewGuid().ToString("N");
			File.WriteAllText(Path.Combine(data, "devices.txt"), card + ";DVBT;FMRadio\n");
			File.WriteAllText(Path.Combine(data, "frequencies.txt"), "dvbt;506000;Das Erste;sid=28106;tsid=1101;onid=8468\ndvbt;506000;arte;sid=28109;tsid=1101;onid=8468\nfm;88800;Radio Eins\nfm;101300;Klassik FM\n");
			// descriptors of earlier runs stay in the data path under their list ids: this engine's lists start past a spare DVB-C list
			File.WriteAllText(Path.Combine(data, "channellists.xml"), "<channellists><list><p id=\"4097\" t=\"i\">2</p><p id=\"4096\" t=\"i\">" + new Random().Next(100, 1000000) + "</p></list></channellists>");
			System.Environment.SetEnvironmentVariable("TALDEVEL_DATA", data);
			string shared = TestFiles.NewFolder();
			Directory.CreateDirectory(Path.Combine(shared, "Programs/PclePvr/TuningTables/AnalogTV"));
			File.WriteAllText(Path.Combine(shared, "Programs/PclePvr/TuningTables/AnalogTV/index.xml"), "<AnalogTvCountries><Country Name=\"Germany\" CountryCode=\"49\" DefaultVideoStandard=\"PAL_B\" /></AnalogTvCountries>");
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\Elreno Systems"))
				k.SetValue("SharedPath", shared);
			string capture = TestFiles.NewFolder();
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
				k.SetValue("Capture.Path", capture);

			PluginManager pm = PluginManager.Instance;
			BasePersistenceManager.RemoveAllPersistenceManager();
			pm.LoadPlugin(typeof(PvrComponent).Assembly.Location);
			pm.LoadPlugin(typeof(TestDVBT).Assembly.Location);
			pm.InitializeComponents();
			BasePersistenceManager.InitializeAll();
			ArrayList components = pm.FindComponents(typeof(PvrComponent));
			foreach (PvrComponent c in components)
				if (c.FullName.StartsWith(card + ":"))
					Assert.IsType(c.FullName.EndsWith("DVBT") ? typeof(TestDVBT) : typeof(TestFM), c.Configuration);

			PvrComponent dvbt = Scanned(components, card, "DVBT");
			PvrComponent fm = Scanned(components, card, "FMRadio");
			Assert.Equal(2, Stored(dvbt));
			Assert.Equal(2, Stored(fm));

			IPvrChannelDescriptor descriptor = (IPvrChannelDescriptor)dvbt.ChannelDescriptors[0];
			Channel channel = new Channel();
			channel.Name = ((IChannelDescriptor)descriptor).Name;
			channel.MediaType = descriptor.MediaType;
			channel.AddChannelDescriptor(descriptor);
			channel.Create();
			channel.Commit();
			Recorder recorder = (Recorder)dvbt.Recorder;
			Assert.True(recorder.CanAcceptForRecording(channel));
			SchedulerRecordTask task = new SchedulerRecordTask();
			task.Channel = channel;
			task.Title = "Instant";
			task.Create();
			task.Commit();
			Thread recording = new Thread(delegate() { recorder.StartRecording(channel, DateTime.Now.ToUniversalTime(), TimeSpan.Zero, task); });
			recording.Start();
			Thread.Sleep(3000);
			Assert.True(recorder.IsRecording());
			recorder.StopRecording();
			Assert.True(recording.Join(10000));
			string[] files = Directory.GetFiles(capture, "*.mpg", SearchOption.AllDirectories);
			Assert.Single(files);
			Assert.True(new FileInfo(files[0]).Length > 0);
		}
	}
}
