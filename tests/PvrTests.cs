/*
 * Tests of the video recorder plugin and its teletext decoding, run against test tuner
 * configurations and an in-memory teletext source. TestDVBT and TestFM claim tuners by name
 * prefix, so the plugin picks them as configurations, and TestTeletext serves hand-built pages
 * from a table. The tuner and guide tests run in their own application domain. They set data paths
 * through an environment variable and registry values, scan channels with Scanned, and then play,
 * record or decode the guide. The teletext tests decode bytes directly with no device, and two
 * tests check facade types: one copies decoded character sizes, one checks that an event handler
 * is removed.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.Teletext;
using BraviVia.PMC.Plugins.PVR;
using BraviVia.PMC.Plugins.PVR.Configuration;
using BraviVia.PMC.Plugins.PVR.Teletext;
using Microsoft.Win32;
using Xunit;

namespace MediaCenter.Tests
{
	/// <summary>
	/// Accepts any tuner whose lowercased name starts with "dvbt", so the "DVBT" input listed in
	/// devices.txt is taken by it; every other tuner is refused.
	/// </summary>
	public class TestDVBT : DefaultDVBT, IPvrConfiguration
	{
		public PvrConfigurationAcceptType CanAccept(string source, string tuner)
		{
			return tuner.ToLower().StartsWith("dvbt") ? PvrConfigurationAcceptType.GenericSupport : PvrConfigurationAcceptType.NotSupported;
		}
	}

	/// <summary>
	/// Same rule for tuners starting with "fmradio" in any case, which matches the "FMRadio" input.
	/// </summary>
	public class TestFM : DefaultFMRadio, IPvrConfiguration
	{
		public PvrConfigurationAcceptType CanAccept(string source, string tuner)
		{
			return tuner.ToLower().StartsWith("fmradio") ? PvrConfigurationAcceptType.GenericSupport : PvrConfigurationAcceptType.NotSupported;
		}
	}

	/// <summary>Teletext pages as received: 26 rows of 40 bytes, unused bytes Hamming coded 0.</summary>
	public class TestTeletext : TeletextAdapter
	{
		static readonly byte[] Codes = { 0x15, 0x02, 0x49, 0x5E, 0x64, 0x73, 0x38, 0x2F, 0xD0, 0xC7, 0x8C, 0x9B, 0xA1, 0xB6, 0xFD, 0xEA };
		/// <summary>
		/// Page number mapped to its 1040-byte row array; GetPage and GetSubPageCount read from
		/// here.
		/// </summary>
		public Hashtable Pages = new Hashtable();
		/// <summary>
		/// Allocates 26 rows of 40 bytes, fills every byte with the same code and stores the array
		/// under the page number, replacing any page stored there before; callers then write into
		/// the returned array.
		/// </summary>
		public byte[] NewPage(int page)
		{
			byte[] rows = new byte[26 * 40];
			for (int i = 0; i < rows.Length; i++)
				rows[i] = 0x15;
			Pages[page] = rows;
			return rows;
		}
		/// <summary>
		/// Writes one table code per nibble at consecutive offsets starting at at, where an offset
		/// is row times 40 plus column, so 3 * 40 + 20 is row 3, column 20. A nibble outside 0 to
		/// 15 throws IndexOutOfRangeException.
		/// </summary>
		public static void Nibbles(byte[] rows, int at, params int[] nibbles)
		{
			for (int i = 0; i < nibbles.Length; i++)
				rows[at + i] = Codes[nibbles[i]];
		}
		/// <summary>
		/// Writes each character's low byte with no table coding, so control bytes such as \x01 go
		/// in unchanged.
		/// </summary>
		public static void Text(byte[] rows, int at, string text)
		{
			for (int i = 0; i < text.Length; i++)
				rows[at + i] = (byte)text[i];
		}
		/// <summary>
		/// One subpage for a stored page, none otherwise.
		/// </summary>
		public override int GetSubPageCount(int nPage) { return Pages.Contains(nPage) ? 1 : 0; }
		public override int GetLastReceivedSubPage(int nPage) { return 1; }
		/// <summary>
		/// Ignores the subpage and the other buffers; a page never stored gives null from the
		/// Hashtable, so the method returns false.
		/// </summary>
		public override bool GetPage(int nPage, int nSubPage, ref byte[] rows, ref byte[] controlBits, ref byte[] language, ref byte[] reserved1, ref byte[] reserved2)
		{
			rows = (byte[])Pages[nPage];
			return rows != null;
		}
		public override int GetCNI() { return 0; }
	}

	public class PvrTests
	{
		/// <summary>
		/// Scans the first component whose full name starts with card:input and returns it, or
		/// returns null if none matches. The full scan must report done within 20 seconds, and the
		/// finder is committed as a transaction before Cleanup.
		/// </summary>
		internal static PvrComponent Scanned(ArrayList components, string card, string input)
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

		/// <summary>
		/// Counts stored descriptors whose DeviceName equals the component's full name.
		/// </summary>
		static int Stored(PvrComponent component)
		{
			Query q = new Query(typeof(PvrChannelDescriptor));
			q.And(new QueryExpressionEqual("DeviceName", component.FullName));
			return q.Execute().Count;
		}

		[Fact]
		public void TunerDevicesScannedAndAChannelRecorded()
		{
			TestFiles.InOwnDomain(TunerDevicesScannedAndAChannelRecordedInItsDomain);
		}

		static void TunerDevicesScannedAndAChannelRecordedInItsDomain()
		{
			string data = TestFiles.NewFolder();
			string card = "Tests Card " + Guid.NewGuid().ToString("N");
			// One card with two inputs; component names checked below start with the card name and
			// a colon.
			File.WriteAllText(Path.Combine(data, "devices.txt"), card + ";DVBT;FMRadio\n");
			// Two DVB-T lines and two FM lines, so each scanned component must store exactly 2
			// descriptors.
			File.WriteAllText(Path.Combine(data, "frequencies.txt"), "dvbt;506000;Das Erste;sid=28106;tsid=1101;onid=8468\ndvbt;506000;arte;sid=28109;tsid=1101;onid=8468\nfm;88800;Radio Eins\nfm;101300;Klassik FM\n");
			// descriptors of earlier runs stay in the data path under their list ids: this engine's lists start past a spare DVB-C list
			File.WriteAllText(Path.Combine(data, "channellists.xml"), "<channellists><list><p id=\"4097\" t=\"i\">2</p><p id=\"4096\" t=\"i\">" + new Random().Next(100, 1000000) + "</p></list></channellists>");
			// The data folder is passed through this variable; the guide test reads it back to
			// find the epg folder.
			System.Environment.SetEnvironmentVariable("TALDEVEL_DATA", data);
			string shared = TestFiles.NewFolder();
			Directory.CreateDirectory(Path.Combine(shared, "Programs/PclePvr/TuningTables/AnalogTV"));
			File.WriteAllText(Path.Combine(shared, "Programs/PclePvr/TuningTables/AnalogTV/index.xml"), "<AnalogTvCountries><Country Name=\"Germany\" CountryCode=\"49\" DefaultVideoStandard=\"PAL_B\" /></AnalogTvCountries>");
			// Shared path in the local machine hive, holding a one-country analogue tuning index.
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
			// Each of this card's components must carry the matching test configuration: TestDVBT
			// for the name ending in DVBT, TestFM for any other.
			foreach (PvrComponent c in components)
				if (c.FullName.StartsWith(card + ":"))
					Assert.IsType(c.FullName.EndsWith("DVBT") ? typeof(TestDVBT) : typeof(TestFM), c.Configuration);

			PvrComponent dvbt = Scanned(components, card, "DVBT");
			PvrComponent fm = Scanned(components, card, "FMRadio");
			Assert.Equal(2, Stored(dvbt));
			Assert.Equal(2, Stored(fm));

			// The first stored DVB-T descriptor becomes a new channel, stored with Create and
			// Commit before playing.
			IPvrChannelDescriptor descriptor = (IPvrChannelDescriptor)dvbt.ChannelDescriptors[0];
			Channel channel = new Channel();
			channel.Name = ((IChannelDescriptor)descriptor).Name;
			channel.MediaType = descriptor.MediaType;
			channel.AddChannelDescriptor(descriptor);
			channel.Create();
			channel.Commit();
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
				k.SetValue("Timeshift.Enable", "True");
			BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.GetInstance().SetProperty("Timeshift.Enable", "True"); // also where the settings are cached
			Player player = (Player)new PlayerFactory().CreatePlayer(dvbt);
			player.PreparePlayer(channel);
			player.Play(channel);
			Assert.Equal(PlayerState.Playing, player.PlayerState);
			// Waits up to 100 × 100 ms = 10 s for the position maximum to become nonzero with
			// timeshift on.
			for (int i = 0; i < 100 && player.PositionMaximum.MilliSeconds == 0; i++)
				Thread.Sleep(100);
			Assert.True(player.PositionMaximum.MilliSeconds > 0);
			player.ShutdownPlayer();

			Recorder recorder = (Recorder)dvbt.Recorder;
			Assert.True(recorder.CanAcceptForRecording(channel));
			SchedulerRecordTask task = new SchedulerRecordTask();
			task.Channel = channel;
			task.Title = "Instant";
			task.Create();
			task.Commit();
			// StartRecording runs on its own thread, from now in UTC with zero duration; after
			// three seconds the recorder must report recording, and after StopRecording the thread
			// must end within ten seconds.
			Thread recording = new Thread(delegate() { recorder.StartRecording(channel, DateTime.Now.ToUniversalTime(), TimeSpan.Zero, task); });
			recording.Start();
			Thread.Sleep(3000);
			Assert.True(recorder.IsRecording());
			recorder.StopRecording();
			Assert.True(recording.Join(10000));
			string[] files = Directory.GetFiles(capture, "*.mpg", SearchOption.AllDirectories);
			// Exactly one .mpg file anywhere under the capture folder, and it must not be empty.
			Assert.Single(files);
			Assert.True(new FileInfo(files[0]).Length > 0);
		}

		[Fact]
		public void TunedStationsGuideDecodedIntoTheEpgStore()
		{
			TestFiles.InOwnDomain(TunedStationsGuideDecodedIntoTheEpgStoreInItsDomain);
		}

		static void TunedStationsGuideDecodedIntoTheEpgStoreInItsDomain()
		{
			string station;
			PvrComponent dvbt = SamplePlayerTests.Tuner(out station);
			ChannelFinderProcess.InitializeChannels(); // the smart scan makes the station a channel, as the sync and the live guide do first
			Query channels = new Query(typeof(Channel));
			channels.And(new QueryExpressionEqual("Name", station));
			IQueryResult found = null;
			// Polls up to 100 times at 100 ms until the query returns entries; Single below fails
			// on none or on more than one.
			for (int w = 0; w < 100 && ((found = channels.Execute()) == null || found.Count == 0); w++) // it may not have begun when asked whether it runs
				Thread.Sleep(100);
			Channel channel = (Channel)Assert.Single(found.Items);
			// the full guide holds every station on the air, also one that came on after the scan
			string data = System.Environment.GetEnvironmentVariable("TALDEVEL_DATA");
			// Two programmes for the station, one per line, with start, end and title separated by
			// semicolons.
			File.WriteAllText(Path.Combine(data, "epg", station + ".txt"), "2031-05-01 20:00;2031-05-01 21:00;News\n2031-05-01 21:00;2031-05-01 22:45;Film\n");
			// The later station enters the frequency list only after the scan, so no channel
			// exists for it.
			File.AppendAllText(Path.Combine(data, "frequencies.txt"), "dvbt;522000;Later " + station + ";sid=28006;tsid=1079;onid=8468\n");
			File.WriteAllText(Path.Combine(data, "epg", "Later " + station + ".txt"), "2031-05-01 20:00;2031-05-01 21:00;Elsewhere\n");

			EPGDecoder decoder = (EPGDecoder)dvbt.EPGDecoder;
			decoder.StartEPGDecodeChannel(channel, EPGDecoderMode.Normal);
			Query entries = new Query(typeof(DefaultEPGEntry));
			// Entries are matched by the channel's object ID.
			entries.And(new QueryExpressionEqual("ChannelID", channel.ObjectID));
			ArrayList titles = new ArrayList();
			foreach (EPGEntry e in entries.Execute())
				titles.Add(e.Title + " " + e.StartTime.ToString("HH:mm"));
			// Sorted so the comparison does not depend on store order.
			titles.Sort();
			Assert.Equal(new ArrayList { "Film 21:00", "News 20:00" }, titles);
			// The private counter is read by reflection and must be exactly 1; the later station's
			// guide holds one line.
			Assert.Equal(1L, typeof(EPGDecoder).GetField("_entriesIgnored", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(decoder));

			// a stopped decode leaves later ones running; a newer guide in the preferred language updates the entry, its language too,
			// and a still newer one in that language updates it again
			decoder.StopEPGDecode();
			string language = decoder.PreferredLanguage;
			// Two rounds, each rewriting the guide with a new title for the same start time and
			// the decoder's preferred language in the sixth field; each round must replace the
			// stored title and keep that language.
			foreach (string title in new string[] { "Tagesschau", "Nachrichten" })
			{
				File.WriteAllText(Path.Combine(data, "epg", station + ".txt"), "2031-05-01 20:00;2031-05-01 21:00;" + title + ";;;" + language + "\n");
				decoder.StartEPGDecodeChannel(channel, EPGDecoderMode.Normal);
				EPGEntry news = null;
				// If several entries start at 20:00, the last one found is checked; if none does,
				// news stays null and reading it fails the test.
				foreach (EPGEntry e in entries.Execute())
					if (e.StartTime.ToString("HH:mm") == "20:00")
						news = e;
				Assert.Equal(title, news.Title);
				Assert.Equal(language, news.Language);
			}
		}

		[Fact]
		public void TeletextPageAndTopMenuDecoded()
		{
			TestTeletext adapter = new TestTeletext();
			byte[] rows = adapter.NewPage(0x100);
			// Row 1 starts at offset 40 with control byte 0x01, so "H" lands at offset 41.
			TestTeletext.Text(rows, 40, "\x01Hello");
			TeletextPage page = new TeletextPage(0x100, 1);
			new TeletextParser(new TeletextCharSet()).Decode(rows, 0, page);
			// Characters is indexed like the rows, row times 40 plus column.
			TeletextChar h = (TeletextChar)page.Characters[41];
			Assert.Equal('H', h.WideChar);
			// The letter after the control byte carries one foreground value, and the control cell
			// itself keeps the value checked next.
			Assert.Equal(0x0F0F0000u, h.ForegroundColor);
			Assert.Equal(0x0F0F0F0Fu, ((TeletextChar)page.Characters[40]).ForegroundColor);

			// Top-menu table page, written as nibble codes.
			byte[] btt = adapter.NewPage(0x1F0);
			TestTeletext.Nibbles(btt, 40, 2, 6); // pages 100 and 101
			TestTeletext.Nibbles(btt, 3 * 40 + 20, 3); // page 200
			TestTeletext.Nibbles(btt, 21 * 40, 1, 15, 1, 0, 0, 0, 0, 2); // AIT on page 1F1
			byte[] ait = adapter.NewPage(0x1F1);
			TestTeletext.Nibbles(ait, 40, 1, 0, 0);
			TestTeletext.Text(ait, 48, "Index");
			TestTeletext.Nibbles(ait, 60, 2, 0, 0);
			TestTeletext.Text(ait, 68, "Sport");
			TeletextMenu menu = null;
			// Update fills the menu passed by reference and must return true.
			Assert.True(new TeletextTOP(adapter).Update(ref menu));
			Assert.Equal(2, menu.Items.Count);
			TeletextMenuItem index = (TeletextMenuItem)menu.Items[0];
			// Names are padded, so trailing spaces are trimmed; the Index entry carries the next
			// page as a child item.
			Assert.Equal("100 - Index", index.Name.TrimEnd());
			Assert.Equal(0x101, ((TeletextMenuItem)index.Items[0]).Page);
			Assert.Equal("200 - Sport", ((TeletextMenuItem)menu.Items[1]).Name.TrimEnd());
		}

		[Fact]
		public void FacadeCharacterKeepsTheDecodedSizes()
		{
			byte[] rows = new TestTeletext().NewPage(0x100);
			TestTeletext.Text(rows, 40, "\x0EW\x0DH"); // double width, then double height
			TeletextPage page = new TeletextPage(0x100, 1);
			new TeletextParser(new TeletextCharSet()).Decode(rows, 0, page);
			// Set copies a decoded character into the facade's type; W sits at 41 and H at 43,
			// after their control cells.
			LORRETOR.PVR.Facade.TeletextChar wide = new LORRETOR.PVR.Facade.TeletextChar(), high = new LORRETOR.PVR.Facade.TeletextChar();
			wide.Set(page.Characters[41]);
			high.Set(page.Characters[43]);
			// W is double width only and H double height only; both mark their line as double
			// height.
			Assert.Equal(new[] { true, false, true }, new[] { wide.DoubleWidth, wide.DoubleHeight, wide.LineDoubleHeight });
			Assert.Equal(new[] { false, true, true }, new[] { high.DoubleWidth, high.DoubleHeight, high.LineDoubleHeight });
		}

		[Fact]
		public void FacadePlayerClosedHandlerRemovedByAnEqualOne()
		{
			LORRETOR.PVR.Facade.TeletextFacade facade = new LORRETOR.PVR.Facade.TeletextFacade();
			// Private delegate field of the player process singleton, read by reflection before
			// and after.
			System.Reflection.FieldInfo closed = typeof(BraviVia.LORRETOR.Base.Player.PlayerProcess).GetField("_playerClosed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			object before = closed.GetValue(BraviVia.LORRETOR.Base.Player.PlayerProcess.Instance);
			// Two separate delegate instances for the same static method compare equal, so the
			// removal must undo the addition and leave the field as it was, null included.
			facade.PlayerClosed += new EventHandler(Closed);
			facade.PlayerClosed -= new EventHandler(Closed); // as subscribers unsubscribe
			Assert.Equal(before, closed.GetValue(BraviVia.LORRETOR.Base.Player.PlayerProcess.Instance));
		}

		/// <summary>
		/// No-op handler; only its identity matters.
		/// </summary>
		static void Closed(object sender, EventArgs e) { }
	}
}
