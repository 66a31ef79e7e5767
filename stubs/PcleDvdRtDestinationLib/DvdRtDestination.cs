// Stands in for the COM type library of the direct-to-DVD recording destination
// (Interop.PcleDvdRtDestinationLib). Only its types are here: the destination object itself,
// "DvdRtDestination", is part of the tuner engine stand-in (stubs/TaldeVel, Destinations.cs).
using System;

namespace Interop.PcleDvdRtDestinationLib
{
	/// <summary>
	/// Recording modes of the DVD recorder: picture size and video bit rate (kbit/s).
	/// </summary>
	public enum tagDvdRtMode
	{
		DvdRtMode_720x576_8820 = 1,
		DvdRtMode_720x480_7990 = 3,
		DvdRtMode_720x576_3350 = 4,
		DvdRtMode_720x480_3015 = 5,
	}

	public interface IDvdRtDestination
	{
		void SetMode(int mode);
		void CreateHook(ref object filterGraph, ref object hook, ref object sourceDownstream);
		void CreateDiscBurner(ref object discBurner);
		void CreateDiscMaker(ref object discMaker);
	}
}
