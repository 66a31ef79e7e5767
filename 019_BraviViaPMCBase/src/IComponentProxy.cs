/*
 * Stands in for another System.ComponentModel component, which it exposes through
 * ProxiedComponent.
 */
namespace BraviVia.PMC.Base
{
    using System.ComponentModel;

	public interface IComponentProxy
	{
		IComponent ProxiedComponent{get;}
	}
}
