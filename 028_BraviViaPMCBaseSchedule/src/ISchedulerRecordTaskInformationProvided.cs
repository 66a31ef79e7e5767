/*
 * Returns an array of record task information items from the implementer.
 */
namespace BraviVia.PMC.Base.Schedule
{
	public interface ISchedulerRecordTaskInformationProvided
	{
		ISchedulerRecordTaskInformation[] GetRecordTaskInformation();
    }
}
