using System.Windows.Forms;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.UI;

namespace BraviVia.PMC.Settings.Channel.Editor
{
	/// <summary>
	/// Asks the IUIComponentFactory components the plug-ins bring (channel descriptor views and
	/// editor dialogs) for a control showing the given object: the first one that makes one wins.
	/// </summary>
	public class UIComponentFactory
	{
		public static Control CreateControl(object obj)
		{
			foreach (IUIComponentFactory factory in PluginManager.Instance.FindComponents(typeof(IUIComponentFactory)))
			{
				Control control = factory.CreateControl(obj);
				if (control != null)
					return control;
			}
			return null;
		}
	}
}
