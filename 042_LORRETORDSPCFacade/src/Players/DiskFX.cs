namespace LORRETOR.DSPC.Facade.Players
{
	/// <summary>
	/// Remembers the disc last played in this session, so a disc played again without having
	/// been changed resumes from its bookmark without asking.
	/// </summary>
	internal class DiskFX
	{
		private static DiskFX instance = new DiskFX();
		private string lastDiscToken;

		public static DiskFX GetInstance()
		{
			return instance;
		}

		/// <summary>
		/// True when the token is the one of the disc asked about last; the token is kept for the
		/// next call.
		/// </summary>
		public bool IsTheSameDisk(string discToken)
		{
			bool same = (discToken == lastDiscToken);
			lastDiscToken = discToken;
			return same;
		}
	}
}
