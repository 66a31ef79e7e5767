using BraviVia.OOF;

namespace BraviVia.PMC.Base.EPG
{
	/// <summary>
	/// ObjectID for EPGEntries
	/// </summary>
	public class EPGEntryObjectID : GuidObjectID
	{
		private static bool _registered = false;

		/// <summary>
		/// Create an EPGEntryObjectID. Uses GuidObjectID as base class.
		/// </summary>
		public EPGEntryObjectID() : base()
		{
			// The type is registered with the ID manager on the first construction only. The flag
			// is not synchronised.
			if(_registered == false)
			{
				_registered = true;
				ObjectIDManager.Instance.AddType(base.GetType());
			}
		}
	}
}
