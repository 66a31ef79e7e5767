using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	/// <summary>
	/// Summary description for ChannelAliasObjectID.
	/// </summary>
	public class ChannelAliasObjectID : GuidObjectID
	{
		private static bool _registered = false;

		/// <summary>
		/// Constructor.
		/// </summary>
		public ChannelAliasObjectID() : base()
		{
			// Registers the id type with ObjectIDManager once, on the first construction.
			if(!_registered)
			{
				_registered = true;

				ObjectIDManager.Instance.AddType(this.GetType());
			}
		}
	}
}
