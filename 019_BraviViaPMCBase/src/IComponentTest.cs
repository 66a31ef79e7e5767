/*
 * Lets a component check itself, returning a ComponentTestResult from VerifyComponent.
 */
namespace BraviVia.PMC.Base
{
	public interface IComponentTest
	{
		ComponentTestResult VerifyComponent();
	}
}
