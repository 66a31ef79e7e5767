namespace BraviVia.OOF
{
	/// <summary>
	/// application interface of the framework
	/// </summary>
	///<remark>
	///	every application implements this interface in a specific way;
	///	e.g. windows forms / character based or web based ....
	///</remark>
	public interface IBusinessApplication
	{
		/// <summary>
		/// Process changes are reported through ProcessStackChanged, with a Started or Stopped
		/// reason.
		/// </summary>
		void Run();
		event ApplicationProcessStackChangedEventHandler ProcessStackChanged;

		// current application process
		IBusinessProcess CurrentProcess { get; }
		/// <summary>
		/// The started process becomes CurrentProcess.
		/// </summary>
		void StartProcess(IBusinessProcess process);
		void StopCurrentProcess();

	}
}
