/*
 * Lets a component report whether it can accept a given object.
 */
namespace BraviVia.PMC.Base
{
	public interface IObjectConsumer
	{
		bool CanAccept(object obj);
	}
}
