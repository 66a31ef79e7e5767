/*
 * Entry point of the wizard, which runs its steps in a fixed order. Main first sets the UI culture
 * and loads the string table, and stops quietly if that fails; the error has already been shown in
 * a message box. It then prepares the plugin and persistence layer, and only then creates the
 * controller and calls Initialize before Run. InitializePersistenceLayer registers ignore patterns
 * before it scans the startup directory. It then loads OOF.dll explicitly, registers every
 * IObjectID component type, initializes the persistence managers and loads the channel collection.
 */
namespace LORRETOR.Dordalin.Wizard
{
    using System;
    using System.IO;
    using System.Collections;
    using System.Threading;
    using System.Windows.Forms;

    using BraviVia.OOF;
    using BraviVia.PMC.Base;
    using BraviVia.PMC.Base.MediaItems;
    using BraviVia.PMC.PMCSettingsManager;
    using BraviVia.Translation;
    using BraviVia.PMC.Base.Player;
    using System.Globalization;

	public class dordalinWizardMain
	{
		private const String STRING_TABLE = "DORDALINStringTable";
		
		public dordalinWizardMain()
		{
		}

        public static void Main()
        {
            // A false result means a message box has already been shown, so Main simply exits.
            if (InitializeLanguageManager() == false)
                return;

            InitializePersistenceLayer();
            dordalinController controller = new dordalinController();
            controller.Initialize();
            controller.Run();
        }

		/// <summary>
		/// Returns false when the language setting cannot be turned into a culture, or when the
		/// string table for that culture fails to load.
		/// </summary>
		private static bool InitializeLanguageManager()
		{
			CultureInfo culture = null;
			String languageCode = null;

			PmcSettingsManager pmcSettingsManager = PmcSettingsManager.GetInstance();

			// The language code is taken from the settings.
			try
			{
				languageCode = pmcSettingsManager.GetProperty("General.Language");
				// CultureInfo throws for an unknown name and for a null name; both cases land in
				// the catch below.
				culture = new CultureInfo(languageCode);
				// Only the current thread's UI culture is changed.
				Thread.CurrentThread.CurrentUICulture = culture;
			}
			catch (Exception)
			{
				string error = "The language code is invalid!";
				// For a setting of "xx" this gives "The language code is invalid! :
				// General.Language=xx"; a null code leaves the part after "=" empty.
				string message = string.Format("{0} : {1}={2}", error, "General.Language", languageCode);
				MessageBox.Show(message);
				return false;
			}
			LanguageManager lm = LanguageManager.GetInstance();
			lm.ForceEmptyString = true;
			lm.BasePath = pmcSettingsManager.GetProperty("General.LanguagePath");
			// BasePath must be set before this call, because LoadResource reads the table for the
			// chosen culture from that path.
			if (lm.LoadResource(STRING_TABLE, culture) == false)
			{
                MessageBox.Show(lm.GetLastError().Message);
				return false;
			}

			return true;
		}

		private static void InitializePersistenceLayer()
		{
			// This will create the instance!
			PluginManager pluginManager = PluginManager.Instance;

			// Use this to specify particular plugins to ignore.
			PluginManager.Instance.IgnorePatterns.Add("PMC.Controller.");
			// All of these patterns are added before LocatePlugins runs, so they are in place for
			// the directory scan.
			PluginManager.Instance.IgnorePatterns.Add("PMC.DSPC.");
			PluginManager.Instance.IgnorePatterns.Add("PMC.PVR.");
			PluginManager.Instance.IgnorePatterns.Add("PMC.UI.");
			PluginManager.Instance.IgnorePatterns.Add("PMC.Taskbar.");
			PluginManager.Instance.IgnorePatterns.Add("PMC.Interprocess.");
			PluginManager.Instance.IgnorePatterns.Add("PMC.Settings.");
			
			// Exclude all the non-PMC assemblies that everyone uses.
			PluginManager.Instance.IgnorePatterns.Add("ATL");
			PluginManager.Instance.IgnorePatterns.Add("Ax");
			PluginManager.Instance.IgnorePatterns.Add("CodecClasses.Interop.dll");
			PluginManager.Instance.IgnorePatterns.Add("Fx3D");
			PluginManager.Instance.IgnorePatterns.Add("GenuineChannels.dll");
			PluginManager.Instance.IgnorePatterns.Add("I3DDeviceD.dll");
			PluginManager.Instance.IgnorePatterns.Add("ICSharpCode.SharpZipLib.dll");
			PluginManager.Instance.IgnorePatterns.Add("Interop.");
			PluginManager.Instance.IgnorePatterns.Add("LanguageManager.dll");
			PluginManager.Instance.IgnorePatterns.Add("libmmd.dll");
			PluginManager.Instance.IgnorePatterns.Add("Microsoft.mshtml.dll");
			PluginManager.Instance.IgnorePatterns.Add("MiroDbg.dll");
			PluginManager.Instance.IgnorePatterns.Add("Misc.");
			PluginManager.Instance.IgnorePatterns.Add("MsHtmHstInterop.dll");
			PluginManager.Instance.IgnorePatterns.Add("GalrozaControls.dll");
			PluginManager.Instance.IgnorePatterns.Add("PCLEDSPC.dll");
			PluginManager.Instance.IgnorePatterns.Add("GalrozaPvrControl.dll");
			PluginManager.Instance.IgnorePatterns.Add("galrozaUtil.dll");
			
			// Actively load any PMC assemblies that we can find in our directory.
			PluginManager.Instance.LocatePlugins(Application.StartupPath);
			
			// Ensure that the OOF assembly gets loaded.
			PluginManager.Instance.LoadPlugin(Path.Combine(Application.StartupPath, "OOF.dll"));
			// This runs after OOF.dll has been loaded explicitly, so that assembly is included
			// when components are initialized.
			PluginManager.Instance.InitializeComponents();
			
			// Query  the plugin manager to get all the classes in the OOF assembly that implement IObjectID.
			ArrayList pluginList = PluginManager.Instance.FindComponents(typeof(IObjectID));
			
			// The foreach casts each ArrayList element to IObjectID, and the runtime type of each
			// one is registered with ObjectIDManager.
			foreach (IObjectID item in pluginList)
			{
				ObjectIDManager.Instance.AddType(item.GetType());
			}
			
			// Initialize the default persistence managers that come with OOF.
			try
			{
				// A failure here is only written to the console, and startup continues with the
				// channel setup.
				BasePersistenceManager.InitializeAll();
			}
			catch (Exception e)
			{
				Console.WriteLine("Could not initialize persistence manager: " + e.Message);
			}
			
			ChannelPersistenceManager channelInit = new ChannelPersistenceManager();
			
			// This loads the collection of channels.
			ChannelFinderProcess.InitializeChannels();
		}
	}
}
