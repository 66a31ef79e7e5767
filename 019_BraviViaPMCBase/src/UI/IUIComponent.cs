/*
 * A UI part tied to a framework that reports which contexts and processes it accepts and can run
 * with a process.
 */
using BraviVia.PMC.Base.Processes;

namespace BraviVia.PMC.Base.UI
{
	public interface IUIComponent
	{
		IUIFramework Framework{get; set;}
		bool AcceptContext(string contextName);
		bool AcceptProcess(PMCProcess process);
		void RunWithProcess(PMCProcess process);
	}
}
