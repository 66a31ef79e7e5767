/*
 * Starts the media center as a single instance. A named mutex is held for the whole run, and a
 * running process named PSST also counts as another instance; in either case a warning is shown
 * and Main returns. Otherwise Main reads the command-line flags, shows a splash form and runs
 * LoadComponents, which stops at the first step that returns false. InitComponents then builds
 * MainForm once channel initialization is done. Event receiving, an IPC listener and the power
 * settings are set up around Application.Run and torn down after it returns.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Elreno.Spezi.Controls.ToolTip;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.UI.Forms;
using LORRETOR.UI.FormSwitching;
using LORRETOR.UI.ImageCaching;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.Translation;

namespace LORRETOR.UI.Main {
	/// <summary>
	/// PMC3 main application startup class.
	/// </summary>
	public class MainApplication {
		/// <summary>
		/// Set only by ParseCommandLine, before MainForm.Initialize reads them to pick the first
		/// form and the window state.
		/// </summary>
		public static bool Start10ft = false;
		public static bool StartFullscreen = false;
		public static bool StartTV = false;

		[STAThread]
		public static void Main(string[] args) {
			bool createdNew;
			// With initiallyOwned true, createdNew comes back false when another process already
			// holds this name. The using block keeps the mutex alive until Main ends.
			using(new System.Threading.Mutex(true, "Elreno-PMC-Global", out createdNew)) {
				#region check for PSST
				try {
					Process[] sstProc = Process.GetProcessesByName("PSST");

					if(sstProc.Length > 0) {
						// A running PSST process is handled exactly like a second instance of this
						// application.
						createdNew = false;
					}
				} catch {
				}
				#endregion

				#region existing instance of PMC
				if( !createdNew ) {
					bool ok = false;

					// The language manager may fail to load here, since no other startup step has
					// run yet. Any exception leaves ok false, so the fixed English message below
					// is shown instead.
					try {
						ok = LoadLanguageManager();
					} catch {
					}

					if( ok ) {
						string msg = LanguageManager.GetInstance().GetString("WARN_MUTEX");
						string title = System.Windows.Forms.Application.ProductName;
						// When ProductName comes back as "Main", a fixed title is used in the
						// message box instead.
						if( title.Equals("Main") ) {
							title = "Elreno MediaCenter";
						}
						System.Windows.Forms.MessageBox.Show(msg, title);
					} else {
						System.Windows.Forms.MessageBox.Show("Another instance of MediaCenter or Settings tool is currently running.\nYou have to close the other application first", System.Windows.Forms.Application.ProductName);
					}
						
					System.Windows.Forms.Application.Exit();
					return;
				}
				#endregion

				// switch on flags from command line
				ParseCommandLine(args);
				
				// first of all set max time for tooltip visibility
				ToolTipManager.Instance.InitialDelay = 500;
				ToolTipManager.Instance.AutoPopDelay = 5000;
				ToolTipManager.Instance.InitialDelay = 100;

				SplashForm splash = new SplashForm();
				splash.Show();
				System.Threading.Thread.CurrentThread.Name = "MainThread";

				System.Windows.Forms.Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(OnUnhandledThreadException);

				Logging.Logger.GetLogger().Info("PMC application started: {0}.", DateTime.Now);

				ApplicationStartupController.StartApplication();

				// A false result means a step has already reported its own error, so Main just
				// returns. Leaving the using block then releases the mutex.
				if( !LoadComponents(splash) ) {
					return;
				}

				// Forbid "PleaseWait" from now. We are not allowed to display a dialog before MainForm is shown.
				FormSwitchingController.GetInstance().AllowPleaseWaitDlgDisplay = false;
				// Blocks until channel initialization reports done, so the splash stays on screen
				// while it waits.
				MainForm wnd = InitComponents(splash);
				splash.Hide();

				// Now allow "PleaseWait" display
				FormSwitchingController.GetInstance().AllowPleaseWaitDlgDisplay = true;
			
				// Event receiving and IPC registration start before Run and stop after it returns,
				// so they are live for the window's whole lifetime.
				EventManager.Instance.BeginReceive();
				IpcListener ipcListener = new IpcListener();
				ipcListener.Register();

				try {
					// In case there was no PMCPower setting, or the power daemon file did not exist, write
					//	something to the registry (use "OFF" event in case we are in PMCPower mode) 
					PowerManagementControl.GetInstance().Save();
					PowerManagementControl.GetInstance().ApplyPmcSettings();

					// Blocks until the main form closes. An exception escaping Run is logged, and
					// the finally still restores the power settings applied just above.
					System.Windows.Forms.Application.Run(wnd);

				} catch ( Exception ex ) {
					Logging.Logger.GetLogger().Error("Fatal error!", ex);
				} finally {
					PowerManagementControl.GetInstance().Restore();
				}
			
				ipcListener.Unregister();
				ipcListener.Dispose();

				EventManager.Instance.EndReceive();

				// Runs after Run returns, even if Run ended with a logged exception.
				UninitializeHardware();
			}
		}
		/// <summary>
		/// Settings must load before the language, and both before transitions, because
		/// LoadTransitions reads a setting and a localized error string.
		/// </summary>
		private static bool LoadComponents(SplashForm aSplash) {
			aSplash.SetText("Loading settings");
			if( !LoadSettingsManager() ) {
				return false;
			}

			aSplash.SetText("Loading language support");
			if( !LoadLanguageManager() ) {
				return false;
			}

			aSplash.SetString("SPLASH_LOAD_TRANSITIONS");
			if( !LoadTransitions() ) {
				return false;
			}

			aSplash.SetString("SPLASH_LOAD_SKINS");
			if( !LoadSkinner() ) {
				return false;
			}

			aSplash.SetString("SPLASH_LOAD_PLUGINS");
			if( !LoadPlugins() ) {
				return false;
			}

			// Installed only once every loader has succeeded. Its constructor performs the first
			// device check.
			System.Windows.Forms.Application.AddMessageFilter(new DeviceManagerMessageFilter());

			return true;
		}
		private static MainForm InitComponents(SplashForm aSplash) {
			aSplash.SetString("SPLASH_INIT_CHANNELS");

			ChannelPlayerController.StartChannelsInitialization();

			MainForm ret = new MainForm();

			aSplash.SetString("SPLASH_WAIT_CHANNELS");
			// wait until initialization of ChannelPlayerController is done
			while( !ChannelPlayerController.ChannelsInitializationDone() ) {
				System.Threading.Thread.Sleep(100);
			}
			aSplash.Dispose();

			// Shows the window and switches to the first form, which is why this must come after
			// the channels are ready.
			ret.Initialize();

			return ret;
		}
		private static bool LoadSettingsManager() {
			PmcSettingsManager settingsManager = PmcSettingsManager.GetInstance();

			// A null settings manager shows a fatal error and halts startup through the false
			// return.
			if( settingsManager == null ) {
				string msg = "Cannot locate settings!";
				LORRETOR.UI.Forms.FatalError.Display(msg, msg);
				return false;
			}
			
			return true;
		}
		private static bool LoadLanguageManager() {
			return LocalizationHelper.LoadCurrentLanguage();
		}
		private static bool LoadTransitions() {
			PmcSettingsManager man = PmcSettingsManager.GetInstance();
			string setting = man.GetProperty("General.TransitionMap");
			FormSwitchingController fsc = FormSwitchingController.GetInstance();

			// load transitions
			try {
				// Any exception while loading the map from the General.TransitionMap setting
				// becomes a localized fatal error showing the exception's message.
				fsc.LoadTransitions(setting);
			} catch ( Exception ex ) {
				string msg = LanguageManager.GetInstance().GetString("ERR_CANNOT_LOAD_TRANSITIONS");
				LORRETOR.UI.Forms.FatalError.Display(msg, ex.Message);
				return false;
			}

			return true;
		}
		private static bool LoadSkinner() {
			ImageCacheConfigurator.Configure();
			PaletteContainerManager.PreloadPlayerPaletteList();

			return true;
		}
		/// <summary>
		/// The registry root is switched only around one read and then set back. If the read
		/// throws, the catch sets it back.
		/// </summary>
		private static bool LoadPlugins() {
			// Temporarily set the registry root key to "Software/Elreno Systems" and read
			// TVCountry the manual way. 

			string oldKeyName = RegistryAccess.PcleRootKeyName;
			try {
				RegistryAccess.PcleRootKeyName = "Software\\Elreno Systems";

				string tvCountry = RegistryAccess.GetLocalMachineKey("TVCountry");

				RegistryAccess.PcleRootKeyName = oldKeyName;
				// A value that does not parse as a 32-bit integer throws, and the catch then sets
				// the root key back.
				System.Convert.ToInt32(tvCountry);
			} catch {
				RegistryAccess.PcleRootKeyName = oldKeyName;
			}

			// initialize settings manager
			PmcSettingsManager.GetInstance();
			// These patterns are added before the folder scan on the next lines so that the scan
			// sees them.
			PluginManager.Instance.IgnorePatterns.Add("PMC.Settings.");
			PluginManager.Instance.IgnorePatterns.Add("PMC.Controller.");
			PluginManager.Instance.IgnorePatterns.Add("PMC.DSPC.");
			PluginManager.Instance.IgnorePatterns.Add("PMC.PVR.");
			PluginManager.Instance.IgnorePatterns.Add("PMC.UI.");
			PluginManager.Instance.IgnorePatterns.Add("PMC.Taskbar.");
			PluginManager.Instance.IgnorePatterns.Add("PMC.Interprocess.");
			PluginManager.Instance.IgnorePatterns.Add("PMC.Tools.SamplePlayer.");

			PluginManager.Instance.LoadPlugins(System.Windows.Forms.Application.StartupPath);

			// OOF		
			PluginManager.Instance.LoadPlugin(System.Windows.Forms.Application.StartupPath + "\\OOF.dll");
			// Runs only after every plugin is loaded. InitializePersistenceLayer depends on the
			// components it sets up.
			PluginManager.Instance.InitializeComponents();

			InitializePersistenceLayer();

			return true;
		}
		private static void InitializePersistenceLayer() {

			// add types from object id manager        
			System.Collections.ArrayList idComponents = PluginManager.Instance.FindComponents(typeof(IObjectID));

			foreach( IObjectID component in idComponents ) {
				// The runtime type of each IObjectID component is registered, not the interface.
				ObjectIDManager.Instance.AddType(component.GetType());
			}

			// add wrappers from the plugins
			ArrayList wrappers = PluginManager.Instance.FindComponents(typeof(IWrapper));
			if( wrappers != null && wrappers.Count > 0 ) {
				BasePersistenceManager.AddWrappers( wrappers );
			}

			IPersistenceManager man = BasePersistenceManager.GetPersistenceManagerForObject(typeof(Channel));
			if( man != null ) {
				// The managers for Channel, ChannelReference, ChannelAlias and ChannelList are
				// each made read-only when they exist. This happens before InitializeAll runs
				// below.
				man.ReadOnly = true;
			}

			man = BasePersistenceManager.GetPersistenceManagerForObject(typeof(ChannelReference));
			if( man != null ) {
				man.ReadOnly = true;
			}

			man = BasePersistenceManager.GetPersistenceManagerForObject(typeof(ChannelAlias));
			if( man != null ) {
				man.ReadOnly = true;
			}

			man = BasePersistenceManager.GetPersistenceManagerForObject(typeof(ChannelList));
			if( man != null ) {
				man.ReadOnly = true;
			}

			BasePersistenceManager.InitializeAll();
		}
		private static void UninitializeHardware() {
			// Each release has its own try, so a failure releasing the TV still lets the DVD be
			// disposed.
			try {
				TvPlayerUI.ReleaseTv();
			} catch (Exception exp) {
				Logging.Logger.GetLogger().Error("Failed to uninitialize tv player: {0}", exp.Message);
				// A new StackTrace captures the current call stack inside this method, not the
				// stack of the caught exception.
				StackTrace st = new StackTrace();
				Logging.Logger.GetLogger().Info( st.ToString() );
			}

			try {
				BraviVia.PMC.Base.DVD.Instance.Dispose();
			} catch (Exception exp) {
				Logging.Logger.GetLogger().Error("Failed to uninitialize DVD instance: " + exp.Message);
			}
		}
		/// <summary>
		/// Registered as Application.ThreadException. It logs the exception, shows its full text
		/// and exits the application.
		/// </summary>
		private static void OnUnhandledThreadException(object sender, System.Threading.ThreadExceptionEventArgs e) {
			Logging.Logger.GetLogger().Error("Unhandled exception on main thread!", e.Exception);
			System.Windows.Forms.MessageBox.Show( e.Exception.ToString(), "PMC3: Unhandled exception!!!" );
			System.Windows.Forms.Application.Exit();
		}

		//parsing
		private static void ParseCommandLine(string[] args) {
			if (args.Length == 0) {
				return;
			}

			// Each flag is set to the license result, not simply to true. Without the ten-foot
			// license, -10ft and -full leave both flags false, and any other argument is ignored.
			bool haveFull = BraviVia.PMC.Licensing.License.GetLicense().IsTenFtAvailable();

			foreach (string arg in args) {
				switch (arg) {
					case "-10ft":
						Start10ft = haveFull;
						break;
					case "-full":
						StartFullscreen = haveFull;
						break;
				}
			}
		}
	}

	/// <summary>
	/// Installed as an application-wide message filter.
	/// </summary>
	public class DeviceManagerMessageFilter : System.Windows.Forms.IMessageFilter {
		private const Int32 WM_DEVICECHANGE = 0x0219; // 537
		public DeviceManagerMessageFilter() {
			BraviVia.Misc.IO.DeviceManager.Instance.CheckDeviceChanges();
		}
		public bool PreFilterMessage(ref System.Windows.Forms.Message m) {
			if (m.Msg == WM_DEVICECHANGE) {
				BraviVia.Misc.IO.DeviceManager.Instance.CheckDeviceChanges();
			}

			// Returning false lets every message, including device changes, continue to normal
			// dispatch.
			return false;
		}
	}
}
