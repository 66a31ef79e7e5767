/*
 * Fills a SettingsManager from either an XML configuration or a single plugin file, chosen by
 * extension. Each plugin file is scanned for ISettingsPlugin and concrete ISettings types, which
 * are instantiated and added to the manager. For XML, each Plugin entry's pages are first filtered
 * by an include or exclude list of page ids, and non-plugin entries are added directly.
 */
using System;
using System.Collections;
using BraviVia.PMC.Base;

namespace BraviVia.RALRONOR
{
	public class SettingsReader
	{
		public static void LoadFile(SettingsManager sm, string path)
		{
			// The extension is lowered first, so ".XML" and ".Psst" also take the XML path.
			string ext = System.IO.Path.GetExtension(path).ToLower();
			if (ext == ".psst" || ext == ".xml")
				LoadXml(sm, path);
			else
				LoadPlugin(sm, path);
		}


		static void LoadXml(SettingsManager sm, string path)
		{
			try {
			
				Config config = SpeziLoadConfig(path);
				foreach (object o in config.Plugins) {
					Plugin plugin = o as Plugin;
					if (plugin == null) {
						sm.Add(o);
						continue;
					}

					IList ls = new ArrayList();
					IList lp = new ArrayList();

					LoadPlugin(plugin.File, ls, lp);

					if (plugin.Mode == Plugin.ModeType.PositiveList)
						ls = IncludingList(ls, plugin.Pages);
					else
						ls = ExcludingList(ls, plugin.Pages);

					foreach (object lso in ls)
						sm.Add(lso);

					foreach (ISettingsPlugin p in lp)
						sm.AddPlugin(p);
				}
			}
			catch (Exception e) {
				// Entries added before the failure stay in the manager.
				System.Windows.Forms.MessageBox.Show(String.Format("Error in XML Resource File.\n{0}", e.Message), "Error");
			}
		}

		static void LoadPlugin(SettingsManager sm, string path)
		{
			ArrayList ls = new ArrayList();
			ArrayList lp = new ArrayList();

			LoadPlugin(path, ls, lp);

			foreach (ISettings i in ls)
				sm.Add(i);

			foreach (ISettingsPlugin p in lp)
				sm.AddPlugin(p);
		}

		static void LoadPlugin(string path, IList SettingsList, IList SettingsPluginList)
		{
			if (!Global.MakeAbsolutePath(ref path))
				return;

			try {
				// PluginManager is configured through static properties, so the directory and file
				// pattern must be set before the type scans below.
				PluginManager.FullTrustPath = System.IO.Path.GetDirectoryName(path);
				PluginManager.FilePattern = System.IO.Path.GetFileName(path);

				Type[] otSP = LoadPluginTypes(typeof(ISettingsPlugin));
				foreach (Type t in otSP)
					SettingsPluginList.Add(PluginManager.CreateInstance(t, null));

				Type[] ots = LoadPluginTypes(typeof(ISettings));
				foreach (Type t in ots) {
					// Abstract types and types without a base type are skipped, and a type whose
					// construction throws is left out without stopping the rest.
					if (t.BaseType != null && !t.IsAbstract) {
						try {
							SettingsList.Add(PluginManager.CreateInstance(t, null));
						}
						catch (Exception) {
						}
					}
				}
			}
			catch (Exception) {
			}
		}

		static Type[] LoadPluginTypes(Type type)
		{
			return PluginManager.LoadPluginTypes(PluginTrustLevel.Public, PluginCriteria.InterfaceOnly, type);
		}

		static Config SpeziLoadConfig(string path)
		{
			BraviVia.Spezi.XmlResource.XmlResourceManager xrm = new BraviVia.Spezi.XmlResource.XmlResourceManager();
			return (Config)xrm.CreateObject(path, null);
		}


		static IList IncludingList(IList objects, IList PageNames)
		{
			ArrayList result = new ArrayList();

			// The result follows the order of the page list: for loaded ids A, B, C and pages C, A
			// the result is C, A. Page ids with no match are dropped, and entries that are not
			// Page pass through.
			foreach (object o in PageNames) {
				Page page = o as Page;
				if (page != null) {
					ISettings s = FindSettingsById(objects, page.Id);
					if (s != null)
						result.Add(s);
				}
				else
					result.Add(o);
			}

			return result;
		}

		static ISettings FindSettingsById(IList objects, string id)
		{
			foreach (object o in objects) {
				ISettings s = o as ISettings;
				if (s != null && s.Id == id)
					return s;
			}
			return null;
		}

		static IList ExcludingList(IList objects, IList PageNames)
		{
			ArrayList result = new ArrayList();

			// Plugin order is kept and only matching ids are removed: ids A, B, C with page list B
			// give A, C.
			foreach (object o in objects) {
				ISettings s = o as ISettings;
				if (s == null || !ContainsPageId(PageNames, s.Id))
					result.Add(o);
			}

			return result;
		}

		static bool ContainsPageId(IList pages, string id)
		{
			foreach (object p in pages) {
				Page page = p as Page;
				// Entries that are not Page objects are compared directly with the id.
				if (page != null ? page.Id == id : Equals(p, id))
					return true;
			}
			return false;
		}
	}
}
