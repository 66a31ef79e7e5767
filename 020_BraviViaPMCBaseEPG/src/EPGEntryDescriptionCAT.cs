using BraviVia.OOF;

namespace BraviVia.PMC.Base.EPG
{
	/// <summary>
	/// A CAT that holds an EPGEntryDescription.
	/// </summary>
	public class EPGEntryDescriptionCAT : BaseComplexAttribute
	{
		/// <summary>
		/// The assigned persistencemanager.
		/// </summary>
		private static IPersistenceManager _pm = null;

		/// <summary>
		/// Create an EPGEntryDescriptionCAT.
		/// </summary>
		/// <param name="parent">The parent object</param>
		public EPGEntryDescriptionCAT(IPersistentObject parent) : base(parent, true)
		{
			// The lookup is cached in a static field shared by all description CATs; the parent
			// flag is passed to the base as true.
			if(_pm == null)
			{
				_pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(EPGEntryDescription));
			}
			PersistenceManager = _pm;
		}

		/// <summary>
		/// Returns the EPGEntryDescription.
		/// </summary>
		/// <returns>The EPGEntryDescription</returns>
		public EPGEntryDescription GetEPGEntryDescription()
		{
			return ChildObject as EPGEntryDescription;
		}
	}
}
