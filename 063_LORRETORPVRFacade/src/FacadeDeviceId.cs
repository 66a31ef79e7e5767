/*
 * Pairs an object identifier with a device name, both set at construction and read-only from
 * outside, though subclasses can still change the protected fields.
 */
using BraviVia.OOF;
using BraviVia.PMC.Base.Player;

namespace LORRETOR.PVR.Facade
{
	public class FacadeDeviceId
	{
		protected IObjectID	objectId;
		protected string	deviceName;

		public FacadeDeviceId( IObjectID anObjectId, string aDeviceName )
		{
			objectId = anObjectId;
			deviceName = aDeviceName;
		}

		public IObjectID ObjectId
		{
			get{ return objectId; }
		}

		public string DeviceName
		{
			get{ return deviceName; }
		}
	}
}
