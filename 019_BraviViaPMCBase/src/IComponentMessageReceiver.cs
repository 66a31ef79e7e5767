/*
 * Contract for components that take IComponentMessage instances through Receive.
 */
namespace BraviVia.PMC.Base
{
	public interface IComponentMessageReceiver
	{
		void Receive(IComponentMessage message);
	}
}
