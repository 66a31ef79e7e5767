/*
 * Contract for components that can be switched on and off through Activate and Deactivate.
 */
namespace BraviVia.PMC.Base
{
	public interface IComponentControl
	{
		void Activate();
		void Deactivate();
	}
}
