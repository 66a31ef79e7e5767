// Stands in for the COM type library of the video renderer control (CODEC.PVRBox.VMRControl)
// that the TaldeVel renderers expose. Only its interface is here: the renderers of the tuner
// engine stand-in (stubs/TaldeVel, Destinations.cs) implement it.
using System;

namespace CODEC.PVRBox.VMRControl
{
	public interface IVMRControlMain
	{
		/// <summary>
		/// Id of the renderer's on-screen-display manager, the id the OSD and snapshot clients
		/// (CODEC.VRBox) attach to.
		/// </summary>
		int ManagerID { get; }
		int DeinterlacingMode { get; set; }
	}
}
