/*
 * Exposes a component's ComponentPriority, ranked from Fallback (0) to Highest (4).
 */
namespace BraviVia.PMC.Base
{
	public interface IComponentInfo
	{
		ComponentPriority Priority{get;}
	}
}
