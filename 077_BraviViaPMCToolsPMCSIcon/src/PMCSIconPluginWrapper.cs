/*
 * Adapts plugin-manager menu items to IPMCSIconPlugin. GetPlugins wraps each IUIComponent found
 * that is a MenuItem and accepts the "PMCSIcon" context, and CreateMenu returns that same item
 * every time.
 */
using System.Collections;
using System.Windows.Forms;

using BraviVia.PMC.Base;
using BraviVia.PMC.Base.UI;

namespace BraviVia.PMC.Tools.PMCSIcon
{
	/// <summary>
	/// Summary description for PMCSIconPluginWrapper.
	/// </summary>
	public class PMCSIconPluginWrapper : IPMCSIconPlugin
	{
		MenuItem _menuItem;

		public static ICollection GetPlugins()
		{
			ArrayList plugins = new ArrayList();

			ArrayList items = PluginManager.Instance.FindComponents(typeof(IUIComponent));
			// When nothing is found, an empty list comes back rather than null.
			if (items != null && items.Count > 0)
				foreach(IUIComponent uiComponent in items)
					if (uiComponent is MenuItem && uiComponent.AcceptContext("PMCSIcon"))
						plugins.Add(new PMCSIconPluginWrapper(uiComponent as MenuItem));

			return plugins;
		}

		public PMCSIconPluginWrapper(MenuItem menuItem)
		{
			_menuItem = menuItem;
		}

		public MenuItem CreateMenu()
		{
			return _menuItem;
		}
	}
}
