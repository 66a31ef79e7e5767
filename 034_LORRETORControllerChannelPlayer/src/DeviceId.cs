/*
 * Wraps a facade device identifier so controller code can read its name and pass it back to the
 * facade.
 */
using LORRETOR.PVR.Facade;


namespace LORRETOR.Controller.ChannelPlayer
{
	public class DeviceId
	{
		public string DeviceName
		{
			get { return this.facadeDeviceId.DeviceName; }
		}
		
		public void SetFacadeDeviceID(FacadeDeviceId id)
		{
			this.facadeDeviceId = id;
		}
		
		public FacadeDeviceId GetFacadeDeviceId()
		{
			return this.facadeDeviceId;
		}
		
		private FacadeDeviceId facadeDeviceId;
	}
}
