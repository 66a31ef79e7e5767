/*
 * Exposes only a name for one record task information item.
 */
namespace BraviVia.PMC.Base.Schedule
{
	public interface ISchedulerRecordTaskInformation
	{
		string Name { get; }
    }
}
