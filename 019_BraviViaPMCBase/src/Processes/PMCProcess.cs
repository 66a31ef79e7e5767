using BraviVia.OOF;

namespace BraviVia.PMC.Base.Processes
{
	/// <summary>
	/// Business process of the PMC programs, named at construction.
	/// </summary>
	public abstract class PMCProcess : AbstractBusinessProcess
	{
		private static PMCApplication _application = null;

		public PMCProcess(string name) : base(name)
		{
		}

		/// <summary>
		/// The application the processes of this program run in; set by the application.
		/// </summary>
		public static PMCApplication Application
		{
			get { return _application; }
			set { _application = value; }
		}
	}
}
