/*
 * Reference to a teletext page and subpage, with subpage count and equality test.
 */
namespace LORRETOR.Typedefs
{
	public interface ITeletextLink
	{
		bool IsEqual(ITeletextLink aTextLink);
		int Page { get; }
		int SubPage { get; }
		int SubPageCount { get; }
	}
}
