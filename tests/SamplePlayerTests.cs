using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Tools.PMCSIcon;
using BraviVia.PMC.Tools.SamplePlayer;
using BraviVia.PMC.WMCEConnector;
using BraviVia.PMC.WMCEConnector.MCEScriptingObjects;
using BraviVia.LORRETOR.Tools.SamplePlayer;
using BraviVia.LORRETOR.Tools.SamplePlayer.Channels;
using Xunit;

namespace MediaCenter.Tests
{
	public class SamplePlayerTests
	{
		static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

		[Fact]
		public void MainMenuOpensTheWindowsAndTheBrowserListsChannelLists()
		{
			TestFiles.InOwnDomain(MainMenuOpensTheWindowsAndTheBrowserListsChannelListsInItsDomain);
		}

		static void MainMenuOpensTheWindowsAndTheBrowserListsChannelListsInItsDomain()
		{
			BasePersistenceManager.RemoveAllPersistenceManager();
			new ChannelPersistenceManager();
			new ChannelListPersistenceManager();
			new BaseMediaItemPersistenceManager();
			new BraviVia.PMC.Base.EPG.EPGEntryPersistenceManager();
			new SchedulerTaskPersistenceManager();
			ObjectIDManager.Instance.AddType(typeof(SchedulerRecordTaskObjectID));
			BasePersistenceManager.InitializeAll();
			PluginManager pm = PluginManager.Instance;
			pm.LoadPlugin(typeof(BraviVia.LORRETOR.Service.Plugin.SamplePlayer.EPGBrowserPlugin).Assembly.Location);
			string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
			Channel channel = new Channel();
			channel.Name = "Chan " + tag;
			channel.MediaType = MediaItemType.Video;
			channel.Create();
			channel.Commit();
			ChannelList list = new ChannelList();
			list.Name = "List " + tag;
			list.Add(channel);
			list.Create();
			list.Commit();

			MainAppEntry.Start();
			Application.DoEvents();
			MainMenuWindow menu = MainAppEntry.MainMenuWindow;
			((Button)Field(menu, "buttonPlayerControls")).PerformClick();
			((Button)Field(menu, "buttonEPG")).PerformClick();
			((Button)Field(menu, "buttonScheduledRecordings")).PerformClick();
			Application.DoEvents();
			Assert.True(MainAppEntry.PlayerControlWindow.Visible);
			Assert.True(MainAppEntry.EPGBrowserWindow.Visible);
			Assert.True(MainAppEntry.ScheduledRecordingsWindow.Visible);

			MainAppEntry.BrowserWindow.UpdateTreeView();
			TreeNode mine = null;
			foreach (TreeNode n in ((TreeView)Field(MainAppEntry.BrowserWindow, "treeView1")).Nodes)
				if (n.Text == "Channel lists")
					foreach (TreeNode l in n.Nodes)
						if (l.Text == list.Name)
							mine = l;
			Assert.Equal(channel.Name, ((ChannelTreeNode)Assert.Single(mine.Nodes)).Channel.Name);

			// the tray menu's sample-player entries, found as the tray UI finds its plug-ins
			Assert.NotEmpty(pm.FindComponents(typeof(IPMCSIconPlugin)));
		}

		[Fact]
		public void WmcePluginsAreReadAndAPageGetsItsScriptingObjects()
		{
			TestFiles.InOwnDomain(WmcePluginsAreReadAndAPageGetsItsScriptingObjectsInItsDomain);
		}

		static void WmcePluginsAreReadAndAPageGetsItsScriptingObjectsInItsDomain()
		{
			string dir = TestFiles.NewFolder();
			File.WriteAllText(Path.Combine(dir, "demo.mcl"), "<application Name=\"Demo\" URL=\"page.htm\" BGColor=\"navy\"/>");
			File.WriteAllText(Path.Combine(dir, "page.htm"), "<html><body>Demo</body></html>");
			File.WriteAllText(Path.Combine(dir, "broken.mcl"), "<application URL=\"x.htm\"");
			Plugin plugin = (Plugin)Assert.Single(PluginLoader.LoadPluginInformation(dir));
			Assert.Equal("Demo", plugin.Name);
			Assert.Equal(Path.Combine(dir, "page.htm"), plugin.URL);

			using (Form form = new Form())
			{
				Browser browser = new Browser();
				browser.Dock = DockStyle.Fill;
				form.Controls.Add(browser);
				form.Show();
				browser.ActivatePluginHost();
				browser.Plugin = plugin;
				Assert.Equal(plugin.URL, browser.LocationURL);
				object external;
				((mshtml.HTMLDocumentClass)browser.Document).UIHandler.GetExternal(out external); // the page's window.external
				IPluginHost host = (IPluginHost)external;
				host.DataManager.SetValue("WMCE.Test", "42");
				Assert.Equal("42", host.SettingsManager.GetValue("WMCE.Test"));
				IMediaCenter center = host.MediaCenter;
				Assert.True(center.PlayMedia(1, "tv://ard"));
				Assert.Equal(3, center.Experience.PlayState);
				center.Experience.PlayRate = 1;
				Assert.Equal(2, center.Experience.PlayState);
				browser.Plugin = null;
				Assert.Equal("about:blank", browser.LocationURL);
			}
		}
	}
}
