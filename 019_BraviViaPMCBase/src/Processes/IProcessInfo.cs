/*
 * Gives a process a read-only title and description.
 */
namespace BraviVia.PMC.Base.Processes
{
	public interface IProcessInfo
	{
        string Title{get; }
		string Description{get; }
	}
}
