/*
 * Holds the list number and object number that place an item in a PVR channel manager list; from
 * outside, both can only be read.
 */
namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// PvrChannelManagerListItemObjectID is a base class for for PvrChannelManagerListItemObjectIDs
	/// </summary>
	public class PvrChannelManagerListItemObjectID
	{
		#region data members

		/// <summary>
		/// Protected so that subclasses can set them after construction, as IDFromString does; the
		/// default constructor leaves both at 0.
		/// </summary>
		protected int _listId = 0;
		protected int _objectId = 0;

		#endregion data members

		#region Construction, destruction

		public PvrChannelManagerListItemObjectID()
		{
		}
		
		public PvrChannelManagerListItemObjectID(int listId, int objectId)
		{
			_listId = listId;
			_objectId = objectId;
		}

		#endregion Construction, destruction

		#region Properties

		public int ListId
		{
			get { return _listId; }
		}

		public int ObjectId
		{
			get { return _objectId; }
		}

		#endregion Properties

	}
}
