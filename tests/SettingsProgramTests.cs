/*
 * Exercises the Settings program and its helper libraries: command-line parsing with response
 * files, the Settings window loading a plug-in's pages, Windows Forms objects and theme colours
 * built from XML, window bounds kept in a file, and docking a window against a target form.
 * SamplePage exists so the plug-in load finds a page in this assembly. The window test runs in its
 * own application domain because it changes the current directory.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using BraviVia.Misc.Util;
using BraviVia.RALRONOR;
using BraviVia.Spezi.XmlResource;
using LORRETOR.UI.FX;
using Xunit;

namespace MediaCenter.Tests
{
	/// <summary>A settings page that the Settings window finds in this test assembly.</summary>
	public class SamplePage : SettingsBase
	{
		/// <summary>
		/// The window test expects this page as a node "Tuner" under a group node "Samples".
		/// </summary>
		public SamplePage()
		{
			Id = "Samples.Tuner";
			Text = "Tuner";
		}

		protected override Control CreatePage()
		{
			return new Label();
		}
	}

	public class SettingsProgramTests
	{
		[Fact]
		public void CommandLineOptionsParametersAndResponseFiles()
		{
			string rsp = Path.Combine(TestFiles.NewFolder(), "r.rsp");
			File.WriteAllLines(rsp, new[] { "-title:From File", "b.psst" });
			CommandLineParser cmd = new CommandLineParser(new[] { "-language:de", "-SplashImage", "a.dll", "@" + rsp });
			// Replaces "@" plus a path with that file's lines, so its option and parameter join
			// those given directly, after a.dll.
			cmd.ExpandResponseFiles();
			// Option names match regardless of case; an option given with no value yields an empty
			// string, an absent one null.
			Assert.Equal("de", cmd.GetOptionValue("LANGUAGE"));
			Assert.Equal("", cmd.GetOptionValue("splashimage"));
			Assert.Equal("From File", cmd.GetOptionValue("title"));
			Assert.Null(cmd.GetOptionValue("resource"));
			Assert.Equal(new[] { "a.dll", "b.psst" }, cmd.GetParameters());
		}

		[Fact]
		public void SettingsWindowListsThePagesOfAPlugin()
		{
			TestFiles.InOwnDomain(SettingsWindowListsThePagesOfAPluginInItsDomain);
		}

		static void SettingsWindowListsThePagesOfAPluginInItsDomain()
		{
			System.Environment.CurrentDirectory = Path.GetDirectoryName(typeof(SamplePage).Assembly.Location); // the Settings program looks for its plug-ins from its folder
			SettingsForm form = SettingsForm.CreateInstance("Settings");
			SettingsControl control = form.SettingsControl;
			string psst = Path.Combine(TestFiles.NewFolder(), "x.psst");
			File.WriteAllText(psst, "<?xml version=\"1.0\"?><?mapping namespace=\"BraviVia.RALRONOR\"?><PSSTConfig><Config><Plugins><Plugin File=\"" +
				Path.GetFileName(typeof(SamplePage).Assembly.Location) + "\"><Pages><Page Id=\"Samples.Tuner\"/></Pages></Plugin></Plugins></Config></PSSTConfig>");
			// The configuration file alone adds no node. The pages appear only once the plug-in
			// assembly is loaded by its bare file name, which is why the current directory is set
			// above.
			control.LoadFile(psst);
			Assert.Equal(0, control.TreeView.Nodes.Count);
			control.LoadFile(Path.GetFileName(typeof(SamplePage).Assembly.Location));
			TreeNode group = control.TreeView.Nodes[0];
			Assert.Equal("Samples", group.Text);
			Assert.Equal("Tuner", group.Nodes[0].Text);
			form.Dispose();
		}

		[Fact]
		public void ObjectsAndThemeColoursBuiltFromXml()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<?xml version='1.0'?><?mapping namespace=\"System.Windows.Forms\"?><Root>" +
				"<Tables><Table type=\"Color\"><Entry id=\"Panel\" value=\"Navy\"/></Table></Tables>" +
				"<Form Name=\"F\" Text=\"Hi\" ClientSize=\"300, 200\"><Controls>" +
				"<Button Name=\"B\" Text=\"Press\" Location=\"10, 20\" Anchor=\"Top, Right\"/></Controls></Form></Root>");
			// The mapping instruction lets element names such as Form and Button resolve to that
			// namespace's types. Attribute strings are converted, so "300, 200" becomes a Size and
			// "Top, Right" combined AnchorStyles flags. The Tables section fills the global theme
			// as a side effect.
			Form form = (Form)new XmlResourceManager().CreateObject(doc, "F");
			Assert.Equal(new Size(300, 200), form.ClientSize);
			Assert.Equal(new Point(10, 20), form.Controls[0].Location);
			Assert.Equal(AnchorStyles.Top | AnchorStyles.Right, form.Controls[0].Anchor);
			Assert.Equal(Color.Navy, BraviVia.Spezi.Themes.Theme.GlobalInstance.GetColor("Panel"));
		}

		[Fact]
		public void WindowBoundsSavedAndRestored()
		{
			string file = "PlayerWindow.bounds";
			// The file name is relative; a missing file yields Rectangle.Empty rather than an
			// exception.
			BoundsFX.SaveWindowBounds(new Rectangle(30, 40, 320, 240), file);
			Form form = new Form();
			BoundsFX.SetWindowBounds(form, file, false);
			Assert.Equal(new Rectangle(30, 40, 320, 240), form.Bounds);
			Assert.Equal(Rectangle.Empty, BoundsFX.GetStoredWindowBounds(file + ".missing"));
		}

		[Fact]
		public void WindowDocksUnderItsTargetAndSnapsOnItsTopEdge()
		{
			Form target = new Form();
			target.StartPosition = FormStartPosition.Manual;
			target.Bounds = new Rectangle(100, 100, 400, 300);
			WindowStateFX.GetInstance().Initialize(target);
			Form window = new Form();
			window.StartPosition = FormStartPosition.Manual;
			window.FormBorderStyle = FormBorderStyle.None;
			window.Bounds = new Rectangle(600, 500, 200, 80);
			DockingFX fx = new DockingFX(window);
			fx.DockingTarget = target;
			fx.SupportedStyle = DockingStyle.Top;
			// Docked under the target: the left edge and width come from the target (100, 400),
			// the top is the target's bottom, 100 + 300 = 400, and the window keeps its own height
			// of 80.
			fx.Run();
			Assert.True(fx.IsDocked);
			Assert.Equal(new Rectangle(100, 400, 400, 80), window.Bounds);

			Form above = new Form();
			above.StartPosition = FormStartPosition.Manual;
			above.FormBorderStyle = FormBorderStyle.None;
			above.Bounds = new Rectangle(120, 30, 200, 60);
			DockingFX snap = new DockingFX(above);
			snap.DockingTarget = target;
			snap.SupportedStyle = DockingStyle.Bottom;
			// With the Bottom style the window's bottom meets the target's top, so y = 100 - 60 =
			// 40; it again takes the target's left of 100 and width of 400.
			snap.PerformEffect(false);
			Assert.Equal(new Rectangle(100, 40, 400, 60), above.Bounds);
		}
	}
}
