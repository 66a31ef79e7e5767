using BraviVia.OOF;

namespace BraviVia.PMC.Base.Processes
{
	/// <summary>
	/// Action of a PMC process; without a process given it has none until one is set.
	/// </summary>
	public abstract class PMCActionModel : AbstractActionModel
	{
		public PMCActionModel(string name) : base(name, null)
		{
		}

		public PMCActionModel(string name, IBusinessProcess process) : base(name, process)
		{
		}
	}
}
