/*
 * Drives the Settings program's PMC pages inside the test process, each test in its own domain.
 * Tests write tuner files under TALDEVEL_DATA and registry values, open the window with
 * SettingsWindow, choose a page with Select and press its buttons through Click. Buttons that open
 * modal dialogs block inside Click, so a Windows Forms timer started beforehand ticks in the
 * dialog's loop to fill the dialog in or close it. The timer is stopped once Click returns.
 * Results are read back from the channel store, the settings manager or the labels' text.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Plugins.PVR;
using BraviVia.PMC.Settings;
using BraviVia.PMC.Settings.Controls;
using BraviVia.RALRONOR;
using BraviVia.Translation;
using Microsoft.Win32;
using Xunit;

namespace MediaCenter.Tests
{
	public class SettingsFilesTests
	{
		/// <summary>
		/// The programs' folder: four levels up from the domain's base directory, then bin.
		/// </summary>
		static string Bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../bin"));

		/// <summary>The tuner stand-in with an analog tuner and a station, and the Settings program's window with the PMC pages.</summary>
		static SettingsForm TunerAndSettingsWindow(string tag)
		{
			string data = TestFiles.NewFolder();
			// The AnalogTV card appears as the component "Files Card <tag>:AnalogTV", which the
			// import/export page lists.
			File.WriteAllText(Path.Combine(data, "devices.txt"), "Files Card " + tag + ";AnalogTV\n");
			File.WriteAllText(Path.Combine(data, "frequencies.txt"), "analog;175250;Drei " + tag + "\n");
			File.WriteAllText(Path.Combine(data, "channellists.xml"), "<channellists><list><p id=\"4097\" t=\"i\">2</p><p id=\"4096\" t=\"i\">" + new Random().Next(100, 1000000) + "</p></list></channellists>");
			System.Environment.SetEnvironmentVariable("TALDEVEL_DATA", data);
			PluginManager.Instance.LoadPlugin(typeof(TestAnalog).Assembly.Location); // the tuner's configuration
			PluginManager.Instance.LoadPlugin(Path.Combine(Bin, "PMC.Plugins.PVR.SettingsUI.dll")); // the channel editor dialogs, in the program's folder
			// The window is opened before the scan, so the scan's channels reach its stores.
			SettingsForm form = SettingsWindow();
			ChannelFinderProcess.Instance.ScanMode = ChannelFinderScanMode.Full; // the tuner's channels, as a scan finds them
			// The full scan is polled every 50 ms until it stops running, with no time limit.
			ChannelFinderProcess.Instance.Start();
			while (ChannelFinderProcess.Instance.IsRunning())
				System.Threading.Thread.Sleep(50);
			return form;
		}

		/// <summary>The Settings program's window with the PMC pages, in English.</summary>
		static SettingsForm SettingsWindow()
		{
			// English texts from the Language folder under Bin, so the label formats checked below
			// hold.
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
			{
				k.SetValue("General.Language", "en");
				k.SetValue("General.LanguagePath", Path.Combine(Bin, "Language"));
			}
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\Elreno Systems"))
				k.SetValue("SharedPath", Bin); // the tuning tables shipped beside the programs, as the README's setup points at them
			Translator.LM = null;
			System.Environment.CurrentDirectory = Path.GetDirectoryName(typeof(DataServiceSetupImpl).Assembly.Location); // the Settings program looks for its plug-ins from its folder
			SettingsForm form = SettingsForm.CreateInstance("Settings");
			// Only the file name is passed; it is found through the current directory set just
			// above.
			form.SettingsControl.LoadFile(Path.GetFileName(typeof(DataServiceSetupImpl).Assembly.Location));
			form.Show();
			return form;
		}

		static ISettings Select(SettingsForm form, string id)
		{
			// Selects the page whose Id matches and lets DoEvents build it. Throws
			// ArgumentException carrying the id when no page matches.
			ISettingsManager sm = form.SettingsControl.SettingsManager;
			for (int i = 0; i < sm.Count; i++)
				if (((ISettings)sm[i]).Id == id)
				{
					sm.SelectedIndex = i;
					Application.DoEvents();
					return (ISettings)sm[i];
				}
			throw new ArgumentException(id);
		}

		/// <summary>
		/// Reads a private instance field by name. It throws if the field is absent.
		/// </summary>
		static object Field(Type t, object o, string n) { return t.GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

		static void Click(Control c)
		{
			// Calls the protected OnClick directly, so the click handler runs just as a user's
			// click would. A modal dialog it opens blocks inside Invoke until something closes it.
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
			Application.DoEvents();
		}

		/// <summary>Answers each file dialog the page opens with that file, typed in and confirmed as the user would; closes any other box (an error).</summary>
		static Timer AnswerFiles(string file)
		{
			// Every 100 ms it walks a copy of OpenForms, since closing or opening forms changes
			// the live collection.
			Timer t = new Timer();
			t.Interval = 100;
			t.Tick += delegate
			{
				foreach (Form f in new ArrayList(Application.OpenForms))
				{
					// A form whose private field owner holds a FileDialog is taken as that
					// dialog's window. The file name is typed into its combo box and its open/save
					// button is pressed.
					FieldInfo owner = f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance);
					FileDialog dialog = owner == null ? null : owner.GetValue(f) as FileDialog;
					if (dialog != null && f.Modal)
					{
						((Control)Field(typeof(FileDialog), dialog, "fileNameComboBox")).Text = file;
						((Button)Field(typeof(FileDialog), dialog, "openSaveButton")).PerformClick();
					}
					else if (f.Modal)
						f.Close();
				}
			};
			t.Start();
			// Returned so the caller can stop it after the clicks.
			return t;
		}

		static System.Collections.Generic.List<string> ChannelNames()
		{
			System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
			foreach (Channel c in new Query(typeof(Channel)).Execute())
				names.Add(c.Name);
			return names;
		}

		[Fact]
		public void ImportExportPageExportsAChannelListAndImportsItBack()
		{
			TestFiles.InOwnDomain(ImportExportPageExportsAChannelListAndImportsItBackInItsDomain);
		}

		static void ImportExportPageExportsAChannelListAndImportsItBackInItsDomain()
		{
			string tag = Guid.NewGuid().ToString("N").Substring(0, 8), file = Path.Combine(TestFiles.NewFolder(), "channels.xml");
			SettingsForm form = TunerAndSettingsWindow(tag);
			ISettings page = Select(form, "ImportExport");
			TreeView components = (TreeView)page.Page.Controls.Find("treeViewIOComponents", true)[0];
			foreach (TreeNode n in components.Nodes)
				foreach (TreeNode c in n.Nodes)
					if (c.Text == "Files Card " + tag + ":AnalogTV")
						components.SelectedNode = c;
			Timer t = AnswerFiles(file);
			Click(page.Page.Controls.Find("pcleButtonExport", true)[0]);
			Assert.Contains("Drei " + tag, File.ReadAllText(file));
			Assert.Contains("175250", File.ReadAllText(file));
			// The station is renamed in the exported file from "Drei <tag>" to "Vier <tag>" before
			// importing, so a new name proves the import happened.
			File.WriteAllText(file, File.ReadAllText(file).Replace("Drei " + tag, "Vier " + tag)); // the list, renamed elsewhere, imported again
			Click(page.Page.Controls.Find("pcleButtonImport", true)[0]);
			t.Stop();
			Assert.Contains("Vier " + tag, ChannelNames());
			form.Dispose();
		}

		/// <summary>
		/// Depth-first search. Returns the first ChannelTreeNode whose channel has the name,
		/// searching a node's children only when the node itself does not match. Returns null if
		/// nothing matches.
		/// </summary>
		static ChannelTreeView.ChannelTreeNode NodeOf(TreeNodeCollection nodes, string name)
		{
			foreach (TreeNode n in nodes)
			{
				ChannelTreeView.ChannelTreeNode c = n as ChannelTreeView.ChannelTreeNode;
				if (c == null || c.Channel == null || c.Channel.Name != name)
					c = NodeOf(n.Nodes, name);
				if (c != null)
					return c;
			}
			return null;
		}

		[Fact]
		public void ChannelEditorDialogChangesTheFrequency()
		{
			TestFiles.InOwnDomain(ChannelEditorDialogChangesTheFrequencyInItsDomain);
		}

		static void ChannelEditorDialogChangesTheFrequencyInItsDomain()
		{
			string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
			SettingsForm form = TunerAndSettingsWindow(tag);
			ISettings editor = Select(form, "Channels.Editor");
			ChannelTreeView channels = (ChannelTreeView)Field(editor.Page.GetType(), editor.Page, "listView20051");
			channels.SelectedItem = NodeOf(channels.Nodes, "Drei " + tag);
			Timer t = new Timer(); // the editor dialog of 060 (plug-in PMC.Plugins.PVR.SettingsUI), as the user changes the frequency and confirms
			t.Interval = 100;
			t.Tick += delegate
			{
				foreach (Form f in new ArrayList(Application.OpenForms))
					if (f.Modal && f.GetType().Name == "PvrChannelDescriptorEditorDialog")
					{
						((NumericUpDown)Field(f.GetType(), f, "numericUpDownFrequency")).Value = 183250;
						ComboBox country = (ComboBox)Field(f.GetType(), f, "comboBoxCountryCode");
						country.SelectedIndex = country.SelectedIndex == 0 ? 1 : 0; // the other country keeps the frequency
						Click((Control)Field(f.GetType(), f, "pcleButtonOK"));
					}
					else if (f.Modal)
						f.Close(); // an error box
			};
			t.Start();
			// The edit button opens the dialog modally, and the timer confirms it.
			Click((Control)Field(editor.Page.GetType(), editor.Page, "pcleButtonEditChannel"));
			t.Stop();
			Query q = new Query(typeof(Channel));
			q.And(new QueryExpressionEqual("Name", "Drei " + tag));
			// Exactly one channel keeps the name, and its first descriptor must now carry 183250.
			Assert.Equal(183250, ((IPvrChannelDescriptor)((Channel)Assert.Single(q.Execute())).ChannelDescriptors[0]).Frequency);
			URLChannelDescriptorEditor url = new URLChannelDescriptorEditor(); // an internet video channel's dialog, confirmed unchanged
			url.ChannelDescriptor = new URLChannelDescriptor("V", "V", "mms://v", MediaItemType.Video);
			Form dialog = new BraviVia.PMC.Settings.Channel.Editor.URLChannelDescriptorEditorDialog(url);
			dialog.Show();
			// Confirmed without changes, the dialog must keep the descriptor's media type, Video.
			Click((Control)Field(dialog.GetType(), dialog, "pcleButtonOk"));
			Assert.Equal(MediaItemType.Video, url.MediaType);
			form.Dispose();
		}

		[Fact]
		public void SystemInfoPageShowsTheDiskSpeedMeasured()
		{
			TestFiles.InOwnDomain(SystemInfoPageShowsTheDiskSpeedMeasuredInItsDomain);
		}

		static void SystemInfoPageShowsTheDiskSpeedMeasuredInItsDomain()
		{
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
			{
				// The capture path ends in a slash.
				k.SetValue("Capture.Path", TestFiles.NewFolder() + "/"); // the disk test writes its file in the root of this drive
				// A write speed of zero means none has been measured, so the page measures one
				// when asked.
				k.SetValue("System.HDD.WriteSpeed", "0"); // none measured yet
			}
			string data = TestFiles.NewFolder();
			// An empty device list means no tuners are loaded.
			File.WriteAllText(Path.Combine(data, "devices.txt"), ""); // no tuners
			System.Environment.SetEnvironmentVariable("TALDEVEL_DATA", data);
			int boxes = 0;
			// Counts and closes every modal box. The test requires the count to stay 0.
			Timer t = new Timer(); // a WMI query that fails shows its error in a box
			t.Interval = 50;
			t.Tick += delegate
			{
				foreach (Form f in new ArrayList(Application.OpenForms))
					if (f.Modal)
					{
						boxes++;
						f.Close();
					}
			};
			t.Start();
			SettingsForm form = SettingsWindow();
			Control page = Select(form, "SysInfo").Page;
			Click(page.Controls.Find("buttonTestHDD", true)[0]);
			t.Stop();
			Assert.Equal(0, boxes);
			// The part before the first comma must not be empty.
			Assert.NotEqual("", page.Controls.Find("labelCPU1", true)[0].Text.Split(',')[0]); // this machine's processor
			// For example "3.9 GB installed, " or "512 MB installed, ".
			Assert.Matches(@"^\d+(\.\d+)? [GM]B installed, ", page.Controls.Find("labelMem", true)[0].Text);
			PmcSettingsManager settings = PmcSettingsManager.GetInstance();
			// The speeds are stored in bytes per second and shown in MB/s: 52428800 / 1024 / 1024
			// = 50.0.
			double write = settings.GetPropertyAsDouble("System.HDD.WriteSpeed", 0), read = settings.GetPropertyAsDouble("System.HDD.ReadSpeed", 0);
			Assert.True(write > 0);
			string disk = page.Controls.Find("labelHDDInfo", true)[0].Text;
			// The label starts with "Drive / ", 8 characters, and the drive name runs from there
			// to the first colon. Example: "Drive / sda1: write 50.0 MB/s, read 80.0 MB/s" gives
			// "sda1".
			Assert.Equal(string.Format("Drive / {0}: write {1:0.0} MB/s, read {2:0.0} MB/s", disk.Substring(8, disk.IndexOf(':') - 8), write / 1024 / 1024, read / 1024 / 1024), disk);
			form.Dispose();
		}

		[Fact]
		public void SystemInfoPageShowsTheDiskOfAnEmptyCapturePath()
		{
			TestFiles.InOwnDomain(SystemInfoPageShowsTheDiskOfAnEmptyCapturePathInItsDomain);
		}

		static void SystemInfoPageShowsTheDiskOfAnEmptyCapturePathInItsDomain()
		{
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter"))
				k.SetValue("Capture.Path", ""); // no capture folder chosen
			SettingsForm form = SettingsWindow();
			Control page = Select(form, "SysInfo").Page;
			// Even with an empty capture path the disk label must start with "Drive ".
			Assert.StartsWith("Drive ", page.Controls.Find("labelHDDInfo", true)[0].Text);
			form.Dispose();
		}

		[Fact]
		public void SystemInfoPageShowsAGraphicsMemoryOfTwoGigabytes()
		{
			TestFiles.InOwnDomain(SystemInfoPageShowsAGraphicsMemoryOfTwoGigabytesInItsDomain);
		}

		static void SystemInfoPageShowsAGraphicsMemoryOfTwoGigabytesInItsDomain()
		{
			SettingsForm form = SettingsWindow();
			Control page = Select(form, "SysInfo").Page;
			// The page keeps its queried values in a private static Hashtable, which is patched
			// here before the section is redrawn.
			Hashtable values = (Hashtable)page.GetType().GetField("propValues", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			values["AdapterRAM"] = "2147483648"; // as WMI gives a 2 GB card's memory, an unsigned 32-bit value
			page.GetType().GetMethod("DisplayVideoSection", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, null);
			// The expected 2.048 equals 2147483648 / 1024 / 1024 / 1000.
			Assert.StartsWith(string.Format("Graphics memory: {0} GB", 2.048), page.Controls.Find("labelGraphicMem", true)[0].Text);
			form.Dispose();
		}

		[Fact]
		public void ChannelScannedBeforeOpensInTheEditorDialogAfterARestart()
		{
			TestFiles.InOwnDomain(ChannelScannedInItsDomain);
			// The second domain runs after the first in the same process and reuses its data
			// folder and stores.
			TestFiles.InOwnDomain(ChannelOpensAfterARestartInItsDomain); // the program started again on the same tuner and stores
		}

		static void ChannelScannedInItsDomain()
		{
			// The scan stores the station, and the window is closed at once.
			TunerAndSettingsWindow(Guid.NewGuid().ToString("N").Substring(0, 8)).Dispose();
		}

		static void ChannelOpensAfterARestartInItsDomain()
		{
			// TALDEVEL_DATA, set in the first domain, belongs to the whole process, so this finds
			// that folder. "analog;175250;Drei <tag>\n" split on ';' gives "Drei <tag>" after
			// Trim.
			string name = File.ReadAllText(Path.Combine(System.Environment.GetEnvironmentVariable("TALDEVEL_DATA"), "frequencies.txt")).Split(';')[2].Trim();
			PluginManager.Instance.LoadPlugin(typeof(TestAnalog).Assembly.Location);
			PluginManager.Instance.LoadPlugin(Path.Combine(Bin, "PMC.Plugins.PVR.SettingsUI.dll"));
			SettingsForm form = SettingsWindow();
			ISettings editor = Select(form, "Channels.Editor");
			string opened = null;
			// Records the type name of whichever modal form opens, then closes it.
			Timer t = new Timer(); // the window that opens: 060's dialog, or an error box of a channel that can't be played
			t.Interval = 100;
			t.Tick += delegate
			{
				foreach (Form f in new ArrayList(Application.OpenForms))
					if (f.Modal)
					{
						opened = f.GetType().Name;
						f.Close();
					}
			};
			t.Start();
			ChannelTreeView channels = (ChannelTreeView)Field(editor.Page.GetType(), editor.Page, "listView20051");
			channels.SelectedItem = NodeOf(channels.Nodes, name);
			Click((Control)Field(editor.Page.GetType(), editor.Page, "pcleButtonEditChannel"));
			t.Stop();
			// Only the PVR descriptor dialog counts; an error box's type name fails the test.
			Assert.Equal("PvrChannelDescriptorEditorDialog", opened);
			form.Dispose();
		}
	}
}
