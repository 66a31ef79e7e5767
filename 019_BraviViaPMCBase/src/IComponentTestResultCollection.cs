/*
 * Non-generic collection of test results that also reports one overall ComponentTestResultType
 * level.
 */
namespace BraviVia.PMC.Base
{
    using System.Collections;

	public interface IComponentTestResultCollection : ICollection
	{
		ComponentTestResultType ResultLevel{get;}
	}
}
