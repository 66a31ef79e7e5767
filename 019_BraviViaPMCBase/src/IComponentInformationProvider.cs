/*
 * Exposes information about a component as an untyped Hashtable of keys and values.
 */
namespace BraviVia.PMC.Base
{
    using System.Collections;

	public interface IComponentInformationProvider
	{
		Hashtable ComponentInformation{get;}
	}
}
