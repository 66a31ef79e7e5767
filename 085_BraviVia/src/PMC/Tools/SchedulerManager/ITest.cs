/*
 * Pairs a display name with an action that runs when Execute is called.
 */
namespace BraviVia.PMC.Tools.SchedulerManager
{
	public interface ITest
	{
		string Name{ get; }
		void Execute();
	}
}
