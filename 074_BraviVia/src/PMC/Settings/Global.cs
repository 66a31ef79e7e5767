using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Licensing;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.RALRONOR;

namespace BraviVia.PMC.Settings
{
	/// <summary>
	/// What the settings pages share: the translation of Translator, the settings store, the
	/// PSST window the pages are shown in, the PMC plug-ins and the licence.
	/// </summary>
	public class Global : Translator
	{
		public static readonly string TVC4 = Pixie.ProductIDs.TVCenter4.ToString();

		static bool _initialized = false;

		public static PmcSettingsManager SM
		{
			get { return PmcSettingsManager.GetInstance(); }
		}

		/// <summary>
		/// The window of the page activated last (set by SettingsPanel.OnActivated).
		/// </summary>
		public static Control TopLevelControl
		{
			get { return SettingsPanel.GlobalTopLevelControl; }
			set { SettingsPanel.GlobalTopLevelControl = value; }
		}

		/// <summary>
		/// Loads the program's plug-ins from the main path, opens the persistence layer and
		/// initializes the stored channels, once.
		/// </summary>
		public static void Initialize()
		{
			if (_initialized)
				return;
			_initialized = true;
			PluginManager pm = PluginManager.Instance;
			// every assembly of the main path, as the other programs load theirs (the pages' loader
			// leaves its own file pattern here)
			PluginManager.FilePattern = "*.dll";
			pm.LocatePlugins(GetMainPathKey());
			pm.InitializeComponents();
			new ChannelPersistenceManager(); // the channels and lists the scan, editor and favourites pages store
			new ChannelListPersistenceManager();
			ObjectIDManager.CreateObjectIDManager().AddType(typeof(ChannelObjectID));
			ObjectIDManager.CreateObjectIDManager().AddType(typeof(ChannelListObjectID));
			BasePersistenceManager.InitializeAll();
			// the stored channels get their tuners' descriptors, as in the other programs' starts
			ChannelFinderProcess.InitializeChannels();
		}

		public static string GetMainPathKey()
		{
			return Path.GetDirectoryName(typeof(PmcSettingsManager).Assembly.Location);
		}

		/// <summary>
		/// The settings manager of the PSST window the pages are shown in.
		/// </summary>
		public static ISettingsManager PSST
		{
			get
			{
				SettingsForm form = TopLevelControl as SettingsForm;
				if (form == null || form.SettingsControl == null)
					return null;
				return form.SettingsControl.SettingsManager;
			}
		}

		static int IndexOfPage(string id)
		{
			ISettingsManager sm = PSST;
			for (int i = 0; i < sm.Count; i++)
			{
				ISettings settings = sm[i] as ISettings;
				if (settings != null && settings.Id == id)
					return i;
			}
			return -1;
		}

		public static void ShowPage(string id)
		{
			int index = IndexOfPage(id);
			if (index >= 0)
				PSST.SelectedIndex = index;
		}

		/// <summary>
		/// Ids of the pages one level below the page id.
		/// </summary>
		public static string[] GetSubpages(string id)
		{
			ArrayList ids = new ArrayList();
			foreach (object o in PSST)
			{
				ISettings settings = o as ISettings;
				if (settings == null || settings.Id == null || !settings.Id.StartsWith(id + "."))
					continue;
				if (settings.Id.IndexOf('.', id.Length + 1) < 0)
					ids.Add(settings.Id);
			}
			return (string[])ids.ToArray(typeof(string));
		}

		/// <summary>
		/// Opens the page's node in the page tree.
		/// </summary>
		public static void Expand(string id)
		{
			SettingsForm form = TopLevelControl as SettingsForm;
			int index = IndexOfPage(id);
			if (form == null || index < 0)
				return;
			TreeNode node = FindNode(form.SettingsControl.TreeView.Nodes, index);
			if (node != null)
				node.Expand();
		}

		static TreeNode FindNode(TreeNodeCollection nodes, int index)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Tag is int && (int)node.Tag == index)
					return node;
				TreeNode found = FindNode(node.Nodes, index);
				if (found != null)
					return found;
			}
			return null;
		}

		public static Control FindControl(Control parent, string name)
		{
			Control[] found = parent.Controls.Find(name, true);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// The wizard's window has a "Next" button, the settings window none.
		/// </summary>
		public static bool IsWizardMode()
		{
			return TopLevelControl != null && FindControl(TopLevelControl, "Next") != null;
		}

		public static void SetWindowCaption(Control control)
		{
			Form form = control.TopLevelControl as Form;
			if (form != null)
				form.Text = Translated(SettingsForm.CaptionId);
		}

		/// <summary>
		/// Country code 1 (machine setting TVCountry) is the US.
		/// </summary>
		public static bool IsUSCountry
		{
			get
			{
				string oldKey = RegistryAccess.PcleRootKeyName;
				RegistryAccess.PcleRootKeyName = @"Software\Elreno Systems";
				string country;
				try
				{
					country = RegistryAccess.GetLocalMachineKey("TVCountry");
				}
				finally
				{
					RegistryAccess.PcleRootKeyName = oldKey;
				}
				try
				{
					return Convert.ToInt32(country) == 1;
				}
				catch
				{
				}
				return false;
			}
		}

		public static string GetProductName()
		{
			return License.GetLicense().ProductName;
		}

		/// <summary>
		/// The licence's activation state of a feature alias (2: register, 3: buy); 0 when it
		/// cannot be read.
		/// </summary>
		public static int GetActivationType(string feature)
		{
			try
			{
				return Int32.Parse(License.GetLicense().GetValue(feature));
			}
			catch
			{
			}
			return 0;
		}

		/// <summary>
		/// Asks the licence for the Dolby 2 decoder with its unlock dialog.
		/// </summary>
		public static void ActivateDolby2()
		{
			Pixie.ProductIDs product = (Pixie.ProductIDs)Enum.Parse(typeof(Pixie.ProductIDs), GetProductName());
			new Pixie().CheckFeature((int)product, (int)Pixie.FeatureIDs.Dolby2Decoder, true);
		}

		public static bool CheckDXVA()
		{
			return SM.GetProperty("DXVA") == "1";
		}

		/// <summary>
		/// A DVB-T or DVB-S tuner among the channel finders.
		/// </summary>
		public static bool HasDigitalPlayer()
		{
			ArrayList list = PluginManager.Instance.FindComponents(typeof(IChannelFinder));
			foreach (IChannelFinder finder in list)
			{
				string name = finder.Name.ToLower();
				if (name.IndexOf("dvbttuner") >= 0 || name.IndexOf("dvbstuner") >= 0)
					return true;
			}
			return false;
		}

		public static IQueryResult GetChannelLists()
		{
			return new Query(typeof(ChannelList)).Execute();
		}

		/// <summary>
		/// With hardwareOnly the input after the colon is left out, so all inputs of one card give
		/// the same name; a name that can't be translated gives "", which the callers skip.
		/// </summary>
		public static string TranslateDeviceName(string name, bool hardwareOnly)
		{
			int colon = name.IndexOf(":");
			if (hardwareOnly && colon > 0)
				name = name.Substring(0, colon);
			return TranslateDeviceName(name) ?? "";
		}

		/// <summary>
		/// The device model: the name up to the card separator ('.' or, without one, '_').
		/// </summary>
		public static string GetDeviceNameIndependent(string name)
		{
			int dot = name.IndexOf(".");
			if (dot < 0)
				dot = name.IndexOf("_");
			return dot < 0 ? name : name.Substring(0, dot);
		}

		public static int GetPSSTMemory()
		{
			return (int)Process.GetCurrentProcess().WorkingSet64;
		}

		/// <summary>
		/// Ends the remote-control helper so that it rereads its profile when started again.
		/// </summary>
		public static void KillRunningRemoterm()
		{
			foreach (Process p in Process.GetProcessesByName("remoterm"))
				p.Kill();
		}
	}
}
