/*
 * Bit flags for the media kinds a disc holds, plus the disc-inserted delegate.
 */
using System;

namespace LORRETOR.Controller.AutoPlay
{
	[Flags]
	public enum DiskContents
	{
		Unknown				= 0,
		Video				= 1,
		Audio				= 2,
		Music				= 4,
		Movie				= 8,
		Photo				= 16
	}

	public delegate void DiskInsertedEventHandler(object sender, DiskInsertedEventArgs e);
}
