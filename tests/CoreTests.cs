/*
 * Covers the plug-in manager, settings descriptors and remote-control key mapping of the core
 * library. SampleComponent sits in this test assembly, so loading the assembly as a plug-in lets
 * the shared PluginManager find and initialize it. VolumeProvider is added as a component and
 * registers an integer setting when the settings manager initializes. The remote test sends key
 * messages through IRCManager's message filter and collects the commands it raises.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Remote;
using BraviVia.PMC.Base.Settings;
using Xunit;

namespace MediaCenter.Tests
{
	public interface ISampleService { }

	/// <summary>A plug-in component that the plug-in manager finds in this test assembly.</summary>
	public class SampleComponent : Component, ISampleService
	{
		/// <summary>
		/// Counts InitializePMCComponent calls; the plug-in manager is a shared instance, so the
		/// test checks only for at least one call.
		/// </summary>
		public int Initialized;

		public void InitializePMCComponent()
		{
			Initialized++;
		}
	}

	public class CoreTests
	{
		class VolumeProvider : Component, ISettingsProvider
		{
			public void InitializeSettings(BraviVia.PMC.Base.Settings.SettingsManager manager)
			{
				// Registers Tests.Audio.Volume with a default of 50, the value the test expects
				// after Reset.
				manager.AddSettings(SettingsDescriptor.CreateIntSettings("Tests.Audio.Volume", 50, 0, 100));
			}
		}

		[Fact]
		public void PluginComponentFoundByTypeAndByClassName()
		{
			PluginManager pm = PluginManager.Instance;
			pm.LoadPlugin(typeof(SampleComponent).Assembly.Location);
			pm.InitializeComponents();
			ArrayList found = pm.FindComponents(typeof(ISampleService));
			Assert.Single(found);
			SampleComponent component = (SampleComponent)found[0];
			Assert.True(component.Initialized > 0);
			Assert.Same(component, pm.FindComponents(typeof(SampleComponent).FullName)[0]);
			Assert.Empty(pm.FindComponents(typeof(IDisposable).FullName));
		}

		[Fact]
		public void SettingsValueHasItsDefaultChangesAndTellsOfTheChange()
		{
			PluginManager.Instance.LoadPlugin(typeof(SettingsDescriptor).Assembly.Location);
			PluginManager.Instance.AddComponent(new VolumeProvider());
			PluginManager.Instance.InitializeComponents();
			BraviVia.PMC.Base.Settings.SettingsManager.Instance.Initialize();
			SettingsDescriptor volume = (SettingsDescriptor)BraviVia.PMC.Base.Settings.SettingsManager.Instance.Get("Tests.Audio.Volume");
			// Reset returns the value to its default, so a value left by another test doesn't
			// affect the check.
			volume.Reset();
			Assert.Equal(50, volume.Value);

			ArrayList changes = new ArrayList();
			volume.PropertyChange += delegate(object sender, BraviVia.OOF.PropertyChangeEventArgs e) { changes.Add(e.PropertyName); };
			volume.Value = 70;
			// Setting the same value a second time raises no further change, so exactly one change
			// is recorded.
			volume.Value = 70;
			Assert.Equal(70, volume.Value);
			Assert.Single(changes);
		}

		[Fact]
		public void RemoteKeyPressBecomesItsCommand()
		{
			IRCManager manager = IRCManager.Instance;
			ArrayList commands = new ArrayList();
			IRCEventHandler handler = delegate(object sender, IRCEventArgs args) { commands.Add(args.Message); };
			manager.IRCKeyPressed += handler;
			try
			{
				// V alone maps to no command and isn't consumed; after Control and Shift presses,
				// V becomes the Record command and is consumed.
				Assert.False(Press(Keys.V));
				Press(Keys.ControlKey);
				Press(Keys.ShiftKey);
				Assert.True(Press(Keys.V));
			}
			finally
			{
				manager.IRCKeyPressed -= handler;
			}
			Assert.Equal(new object[] { IRCMessage.Record }, commands.ToArray());
		}

		static bool Press(Keys key)
		{
			// Builds a window message with a null handle and the key code as wParam and passes it
			// to the filter; true means the manager consumed it.
			Message m = Message.Create(IntPtr.Zero, 0x100, (IntPtr)key, IntPtr.Zero);
			return IRCManager.Instance.PreFilterMessage(ref m);
		}
	}
}
