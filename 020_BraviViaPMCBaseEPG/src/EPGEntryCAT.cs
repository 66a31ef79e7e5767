using BraviVia.OOF;

namespace BraviVia.PMC.Base.EPG
{
	/// <summary>
	/// A CAT that holds an EPGEntry.
	/// </summary>
	public class EPGEntryCAT : BaseComplexAttribute
	{
		/// <summary>
		/// The assigned persistence manager.
		/// </summary>
		private static IPersistenceManager _pm = null;

		/// <summary>
		/// Create an EPGEntryCAT.
		/// </summary>
		public EPGEntryCAT()
		{
			// The manager is looked up once and shared by every instance in the process.
			if(_pm == null)
			{
				_pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(EPGEntry));
			}
			PersistenceManager = _pm;
		}

		/// <summary>
		/// Returns the EPGEntry.
		/// </summary>
		/// <returns>The EPGEntry.</returns>
		public EPGEntry GetEPGEntry()
		{
			// Null when the child is not an EPGEntry.
			return ChildObject as EPGEntry;
		}
	}
}
