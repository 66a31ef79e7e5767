/*
 * Declares five parameterless control operations: start, stop, pause, resume and suspend.
 */
namespace BraviVia.PMC.Base.Schedule
{
	public interface ITaskController
	{
		void Start();
		void Stop();
		void Pause();
		void Resume();
		void Suspend();
    }
}
