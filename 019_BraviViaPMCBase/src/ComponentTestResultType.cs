/*
 * Component test outcomes, numbered 0 to 3 from unknown through ok and warning to error.
 */
namespace BraviVia.PMC.Base
{
	public enum ComponentTestResultType
	{
		unknown = 0,
		ok = 1,
		warning = 2,
		error = 3
	}
}
