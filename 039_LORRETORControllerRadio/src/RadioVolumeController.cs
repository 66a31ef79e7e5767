/*
 * Adapts the generic player volume handling to radio playback by passing volume values to and from
 * the device unchanged.
 */
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.PVR.Facade;

namespace LORRETOR.Controller.Radio
{
	/// <summary>
	/// Volume controller for radio playback.
	/// </summary>
	public class RadioVolumeController : PlayerVolumeController
	{
		#region CONSTRUCTORS
		
		/// <summary>
		/// constructor
		/// </summary>
		internal RadioVolumeController(ChannelPlayerFacade aFacade) : base(aFacade) { }

		#endregion
	
		#region IMPLEMENTATION OF PlayerVolumeController

		/// <summary>
		/// Identity mapping: a device level of 40 is reported as volume 40.
		/// </summary>
		protected override int Device2Volume(int value) 
		{
			return value;
		}
		
		protected override int Volume2Device(int volume)
		{
			return volume;
		}
	
		#endregion
	}
}
