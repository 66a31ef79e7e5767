using BraviVia.OOF;

namespace BraviVia.PMC.Base
{
	/// <summary>
	/// Application of the PMC programs: OOF's business application, whose processes are PMC
	/// processes (see Processes.PMCProcess.Application).
	/// </summary>
	public abstract class PMCApplication : AbstractBusinessApplication
	{
	}
}
