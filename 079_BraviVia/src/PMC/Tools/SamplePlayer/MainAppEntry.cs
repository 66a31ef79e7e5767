using System;
using System.Collections;
using System.Windows.Forms;

using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Tools.SamplePlayer;
using BraviVia.PMC.Tools.SamplePlayer.EPGBrowser;
using BraviVia.PMC.Tools.SamplePlayer.Recording;

namespace BraviVia.PMC.Tools.SamplePlayer
{
	/// <summary>
	/// Start of the sample player: loads the PMC plug-ins from the program's folder, opens the
	/// persistence layer, then makes the tool's windows around the player window and runs until the
	/// player window closes. The windows reach each other through these fields.
	/// </summary>
	public class MainAppEntry
	{
		public static PlayerWindow PlayerWindow;
		public static PlayerMain PlayerControlWindow;
		public static MainMenuWindow MainMenuWindow;
		public static BrowserWindow BrowserWindow;
		public static EPGBrowserWindow EPGBrowserWindow;
		public static ScheduledRecordingsWindow ScheduledRecordingsWindow;
		public static PlayerInfoWindow PlayerInfoWindow;

		[STAThread]
		static void Main()
		{
			SplashForm.ShowInstance();
			PluginManager.Instance.LocatePlugins(Application.StartupPath);
			PluginManager.Instance.InitializeComponents();
			// The player plug-ins are window controls, of which the plug-in manager makes no components.
			foreach (Type t in PluginManager.LoadPluginTypes(PluginTrustLevel.Public, PluginCriteria.InterfaceOnly, typeof(IPlayer)))
				if (typeof(Control).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
					PluginManager.Instance.AddComponent(PluginManager.CreateInstance(t, null));
			foreach (IObjectID id in PluginManager.Instance.FindComponents(typeof(IObjectID)))
				ObjectIDManager.Instance.AddType(id.GetType());
			ArrayList wrappers = PluginManager.Instance.FindComponents(typeof(IWrapper));
			if (wrappers.Count > 0)
				BasePersistenceManager.AddWrappers(wrappers);
			BasePersistenceManager.InitializeAll();
			// the stored channels get their tuners' descriptors, as in the other programs' starts
			ChannelFinderProcess.InitializeChannels();

			Start();
			SplashForm.HideInstance();
			Application.Run(PlayerWindow);
		}

		/// <summary>
		/// Makes the windows and shows the player window, the main menu above it and the windows
		/// the startup settings ask for.
		/// </summary>
		public static void Start()
		{
			Settings settings = Settings.Instance;

			PlayerWindow = new PlayerWindow();
			PlayerWindow.TopMost = settings.PlayerTopMost;
			MainMenuWindow = new MainMenuWindow();
			PlayerControlWindow = new PlayerMain();
			BrowserWindow = new BrowserWindow();
			EPGBrowserWindow = new EPGBrowserWindow();
			ScheduledRecordingsWindow = new ScheduledRecordingsWindow();
			PlayerInfoWindow = new PlayerInfoWindow();
			// the info window's now/next come with the live-stream EPG process's EPGEntryAvailable
			BraviVia.PMC.Base.EPG.LiveStreamEPGDecoderProcess.Instance.Start();

			PlayerWindow.Show();
			if (settings.AlignMainMenuToTopOfScreen)
				MainMenuWindow.AlignToDesktop(DockPosition.Top);
			else
				MainMenuWindow.AttachToWindow(PlayerWindow, DockPosition.Top, DockFlags.LinkedVisibilty);
			MainMenuWindow.Show();
			PlayerControlWindow.AttachToWindow(PlayerWindow, DockPosition.Bottom);

			if (settings.ShowPlayerControlsOnStartup)
				PlayerControlWindow.Show();
			if (settings.ShowBrowserOnStartup)
				BrowserWindow.Show();
			if (settings.ShowEPGBrowserOnStartup)
				EPGBrowserWindow.Show();
			if (settings.ShowScheduledRecordingsOnStartup)
				ScheduledRecordingsWindow.Show();
		}
	}
}
