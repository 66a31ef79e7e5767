/*
 * List of ComponentTestResult items that can report the most severe outcome among them.
 */
namespace BraviVia.PMC.Base
{
	using System.Collections;

	public class ComponentTestResultCollection : ArrayList, IComponentTestResultCollection
	{
		#region IComponentTestResultCollection Members

		public ComponentTestResultType ResultLevel
		{
			get
			{
				// Severity runs ok < unknown < warning < error, and an empty list yields ok.
				// Example: unknown then warning gives warning; an error returns at once.
				ComponentTestResultType level = ComponentTestResultType.ok;
				foreach(ComponentTestResult item in this)
				{
					switch (item.Type)
					{
						case ComponentTestResultType.unknown :
							if (level == ComponentTestResultType.ok) level = item.Type;
							break;
						case ComponentTestResultType.warning :
							if (item.Type != ComponentTestResultType.error) level = item.Type;
							break;
						case ComponentTestResultType.error :
							return item.Type;
					}
				}
				return level;
			}
		}
		#endregion
	}
}
