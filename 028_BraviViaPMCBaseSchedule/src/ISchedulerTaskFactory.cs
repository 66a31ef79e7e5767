/*
 * Creates scheduler tasks, either a default one or one of a caller-supplied Type.
 */
using System;

namespace BraviVia.PMC.Base.Schedule
{
	public interface ISchedulerTaskFactory
	{
		AbstractSchedulerTask CreateTask();
		AbstractSchedulerTask CreateTask(Type taskType);
    }
}
