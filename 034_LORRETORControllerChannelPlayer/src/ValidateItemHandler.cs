using LORRETOR.Controller.Browser;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.ChannelPlayer
{
	/// <summary>
	/// Signature for a predicate that takes one browser item and returns a bool.
	/// </summary>
	public delegate bool ValidateItemHandler(IItem anItem);
}
