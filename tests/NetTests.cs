/*
 * Exercises the network channel finders against a local HttpListener that serves a two-entry
 * playlist for any path ending in .pls, a two-item RSS 1.0 feed for any path ending in .rdf, and
 * an empty 404 for everything else. The constructor starts the listener and its serving thread,
 * then rebuilds the persistence managers for URL and RSS channel descriptors so each test starts
 * from fresh registrations. Dispose stops the listener, which also ends the serving loop. Each
 * test points a finder at its input through files and registry values, collects descriptors from
 * ChannelFound, and checks both the events and what the store holds.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.COMInterop;
using BraviVia.PMC.Plugins.Net;
using BraviVia.PMC.Plugins.Net.RSS;
using BraviVia.PMC.Plugins.Net.WinAmp;
using Microsoft.Win32;
using Xunit;

namespace MediaCenter.Tests
{
	public class NetTests : IDisposable
	{
		/// <summary>
		/// Shared by the constructor, Serve and Dispose; stopping it makes the blocking GetContext
		/// in Serve throw, which is how the serving thread exits.
		/// </summary>
		readonly HttpListener http = new HttpListener();
		readonly string root;
		/// <summary>
		/// Six hex characters of a fresh GUID are put into every URL a test stores, so Stored and
		/// the RSS query count only this instance's descriptors.
		/// </summary>
		readonly string run = Guid.NewGuid().ToString("N").Substring(0, 6);

		public NetTests()
		{
			// The port falls in 18000 to 18999; if it is already in use, Start throws and the test
			// fails in its constructor.
			int port = 18000 + new Random().Next(1000);
			root = "http://127.0.0.1:" + port + "/";
			http.Prefixes.Add(root);
			http.Start();
			// Serve runs on its own thread because GetContext blocks, and the finders called from
			// the test thread need requests answered while they wait.
			new Thread(Serve).Start();
			// Drops managers left by other tests before registering the ones these finders persist
			// through; InitializeAll comes last so it covers all of them.
			BasePersistenceManager.RemoveAllPersistenceManager();
			new URLChannelDescriptorPersistenceManager();
			new BasePersistenceManager(typeof(RSSChannelDescriptor)).AddWrapper(new RSSChannelDescriptorWrapper());
			ObjectIDManager.CreateObjectIDManager().AddType(typeof(RSSChannelDescriptorObjectID));
			BasePersistenceManager.InitializeAll();
		}

		public void Dispose()
		{
			http.Stop();
		}

		/// <summary>
		/// Answers one request at a time until the listener stops. The playlist lists File1 as
		/// root+s1 and File2 as root+s2, so a parsed playlist yields two entries in that order.
		/// </summary>
		void Serve()
		{
			while (http.IsListening)
			{
				HttpListenerContext c;
				// GetContext throws once Dispose stops the listener; returning here ends the
				// thread.
				try { c = http.GetContext(); } catch { return; }
				string path = c.Request.Url.AbsolutePath, body;
				// Only the suffix decides the body, so every run-prefixed path such as
				// root+run+/jazz.pls gets the same playlist.
				if (path.EndsWith(".pls"))
					body = "[playlist]\nNumberOfEntries=2\nFile1=" + root + "s1\nTitle1=One\nFile2=" + root + "s2\nTitle2=Two\n";
				else if (path.EndsWith(".rdf"))
					body = "<?xml version=\"1.0\"?><rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\" xmlns=\"http://purl.org/rss/1.0/\"><channel><title>Ticker</title><link>http://127.0.0.1/t</link><description>t</description></channel>"
						+ "<item><title>A</title><link>http://127.0.0.1/a</link></item><item><title>B</title><link>http://127.0.0.1/b</link></item></rdf:RDF>";
				else
				{
					c.Response.StatusCode = 404;
					c.Response.Close();
					continue;
				}
				byte[] b = Encoding.UTF8.GetBytes(body);
				c.Response.OutputStream.Write(b, 0, b.Length);
				c.Response.Close();
			}
		}

		/// <summary>
		/// Counts stored URLChannelDescriptor objects whose URL is exactly this string, which shows
		/// whether a channel was persisted once, or not at all.
		/// </summary>
		static int Stored(string url)
		{
			Query q = new Query(typeof(URLChannelDescriptor));
			q.And(new QueryExpressionEqual("URL", url));
			return q.Execute().Count;
		}

		[Fact]
		public void WinampBookmarksBecomeUrlChannelsOnce()
		{
			// The bookmark file alternates URL and title lines: a .pls stream, an mms stream and a
			// plain HTTP path. Two channels are expected, the second (the mms one) typed Video,
			// and the plain path is never stored.
			string dir = TestFiles.NewFolder();
			string jazz = root + run + "/jazz.pls", tv = "mms://127.0.0.1/" + run + "/tv", podcast = root + run + "/other";
			File.WriteAllText(Path.Combine(dir, "Winamp.bm"), jazz + "\r\nJazz FM\r\n" + tv + "\r\nSome TV\r\n" + podcast + "\r\nA podcast\r\n");
			// The finder takes the bookmark folder from this key's default value; the finally
			// block deletes the whole key tree so no other test sees it.
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\Winamp\Bookmark Manager"))
				k.SetValue(null, dir);
			try
			{
				WinAmpChannelFinder winamp = new WinAmpChannelFinder();
				ArrayList found = new ArrayList();
				winamp.ChannelFound += delegate(object s, ChannelFinderEventArgs e) { found.Add(e.ChannelDescriptor); };
				winamp.Start(ChannelFinderScanMode.Full);
				Assert.Equal(2, found.Count);
				Assert.Equal(MediaItemType.Video, ((URLChannelDescriptor)found[1]).MediaType);
				Assert.Equal(1, Stored(jazz));
				Assert.Equal(0, Stored(podcast));
				// A second full scan must raise no events and must not add a second row for an
				// already stored URL.
				found.Clear();
				winamp.Start(ChannelFinderScanMode.Full);
				Assert.Empty(found);
				Assert.Equal(1, Stored(jazz));
			}
			finally
			{
				Registry.LocalMachine.DeleteSubKeyTree(@"Software\Winamp");
			}
		}

		[Fact]
		public void FavouriteShortcutFoundAndItsPlaylistRead()
		{
			// Two Internet shortcuts: one points at a playlist this listener serves, the other at
			// a plain path. Only the first must become a channel, named after the shortcut file
			// without its extension.
			string favourites = TestFiles.NewFolder();
			string playlist = root + run + "/fav.pls";
			File.WriteAllText(Path.Combine(favourites, "Loop Radio.url"), "[InternetShortcut]\r\nURL=" + playlist + "\r\n");
			File.WriteAllText(Path.Combine(favourites, "Search.url"), "[InternetShortcut]\r\nURL=http://127.0.0.1/" + run + "/search\r\n");
			// Points the per-user Favorites shell folder value at the test folder, which is where
			// the finder looks for shortcuts.
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders"))
				k.SetValue("Favorites", favourites);
			FavouritesChannelFinder finder = new FavouritesChannelFinder();
			ArrayList found = new ArrayList();
			finder.ChannelFound += delegate(object s, ChannelFinderEventArgs e) { found.Add(e.ChannelDescriptor); };
			finder.Start(ChannelFinderScanMode.Full);
			URLChannelDescriptor radio = (URLChannelDescriptor)Assert.Single(found);
			Assert.Equal("Loop Radio", radio.Name);
			// Update fetches the playlist; because it lists root+s1 and then root+s2,
			// Connectors[1] holding root+s2 shows that both entries became connectors, in file
			// order.
			radio.Update();
			Assert.Equal(root + "s2", ((URLChannelDescriptor.Connector)radio.Connectors[1]).URL);
		}

		[Fact]
		public void FinderHostRunsTheOtherFindersInTurn()
		{
			string favourites = TestFiles.NewFolder();
			File.WriteAllText(Path.Combine(favourites, "Host Radio.url"), "[InternetShortcut]\r\nURL=" + root + run + "/host.pls\r\n");
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders"))
				k.SetValue("Favorites", favourites);
			string bookmarks = TestFiles.NewFolder();
			File.WriteAllText(Path.Combine(bookmarks, "Winamp.bm"), root + run + "/wa.pls\nWA Two\n");
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\Winamp\Bookmark Manager"))
				k.SetValue(null, bookmarks);
			try
			{
				// Every registered IChannelFinder is removed first, so the later Single assertion
				// proves that initializing the host leaves it as the only finder component, with
				// the two finders added here no longer listed.
				BraviVia.PMC.Base.PluginManager plugins = BraviVia.PMC.Base.PluginManager.Instance;
				foreach (object finder in plugins.FindComponents(typeof(IChannelFinder)))
					plugins.RemoveComponent(finder);
				plugins.AddComponent(new FavouritesChannelFinder());
				plugins.AddComponent(new WinAmpChannelFinder());
				URLChannelFinderHost host = new URLChannelFinderHost();
				plugins.AddComponent(host);
				host.InitializePMCComponent();
				Assert.Same(host, Assert.Single(plugins.FindComponents(typeof(IChannelFinder))));
				ArrayList names = new ArrayList();
				// Names arrive through the host's own ChannelFound, raised for channels found by
				// the finders it runs.
				host.ChannelFound += delegate(object s, ChannelFinderEventArgs e) { names.Add(((URLChannelDescriptor)e.ChannelDescriptor).Name); };
				host.Start(ChannelFinderScanMode.Full);
				Assert.Contains("Host Radio", names.ToArray());
				Assert.Contains("WA Two", names.ToArray());
				ArrayList listed = new ArrayList(); // the host lists what it forwarded
				foreach (URLChannelDescriptor d in host.ChannelDescriptors)
					listed.Add(d.Name);
				// ChannelDescriptors must hold the same names in the same order as the events
				// delivered them.
				Assert.Equal(names, listed);
				plugins.RemoveComponent(host);
			}
			finally
			{
				Registry.LocalMachine.DeleteSubKeyTree(@"Software\Winamp");
			}
		}

		[Fact]
		public void RssFeedsNamedInTheSettingsFoundAndStoredOnce()
		{
			// ChannelFinder reads the feed URLs from this per-user value; the finally block
			// deletes only this value and leaves the key.
			string feed = root + run + "/ticker.rdf";
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
				k.SetValue("ChannelFinder.Feeds", feed);
			try
			{
				ChannelFinder finder = new ChannelFinder();
				ArrayList found = new ArrayList();
				finder.ChannelFound += delegate(object s, ChannelFinderEventArgs e) { found.Add(e.ChannelDescriptor); };
				finder.Start(ChannelFinderScanMode.Full);
				RSSChannelDescriptor ticker = (RSSChannelDescriptor)Assert.Single(found);
				// The served feed has the title Ticker and two items, A and B.
				Assert.Equal("Ticker", ticker.Title);
				Assert.Equal(2, ticker.Items.Count);
				ticker.Update(); // the feed still lists the same two entries
				Assert.Equal(2, ticker.Items.Count);
				// A second full scan followed by a short wait: exactly one stored RSS descriptor
				// for the URL means the rescan added no duplicate, and DeleteAndCommit then
				// removes it from the store.
				finder.Start(ChannelFinderScanMode.Full);
				Thread.Sleep(500);
				Query q = new Query(typeof(RSSChannelDescriptor));
				q.And(new QueryExpressionEqual("URL", feed));
				Assert.Equal(1, q.Execute().Count);
				q.DeleteAndCommit();
			}
			finally
			{
				using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
					k.DeleteValue("ChannelFinder.Feeds", false);
			}
		}
	}
}
