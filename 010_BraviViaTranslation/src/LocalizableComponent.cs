/*
 * Empty component whose only job is to attach LocalizableDesigner to a form at design time.
 */
using System.ComponentModel;
using System.ComponentModel.Design;

namespace BraviVia.Translation
{
	/// <summary>
	/// Summary description for LocalizableComponent.
	/// </summary>
	[Designer(typeof(LocalizableDesigner), typeof(IDesigner))]
	public class LocalizableComponent : Component
	{
		public LocalizableComponent()
		{
		}
	}
}
