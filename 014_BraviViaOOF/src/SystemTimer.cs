namespace BraviVia.OOF
{
	/// <summary>
	/// One shared one-second timer drives the polling watchers and the cached file wrappers. It
	/// is created and started on first use and ticks on pool threads, so ticks can overlap.
	/// </summary>
	public class SystemTimer : System.Timers.Timer
	{
		private SystemTimer() : base(1000)
		{
			Start();
		}

		private static SystemTimer _instance = null;

		public static SystemTimer Instance
		{
			get
			{
				if (null == _instance)
					_instance = new SystemTimer();

				return _instance;
			}
		}
	}
}
