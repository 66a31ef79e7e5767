using System;
using System.Runtime.InteropServices;


namespace DiscSpeed;


/// <summary>
/// Holds no instance data; the type only groups the static buffer and shutdown routines.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1, Pack = 8)]
public struct HDSpeed
{
	private static unsafe sbyte* GetBuffer(uint size, int bPageAligned)
	{
		if (bPageAligned == 0)
		{
			return (sbyte*)Module.@new(size + 8);
		}
		else
		{
			// Page-aligned buffers come from VirtualAlloc and must be released only through
			// FreeBuffer with the same flag.
			return (sbyte*)Module.VirtualAlloc(null, size, 0x3000, 4);
		}
	}

	private static unsafe void FreeBuffer(void* buf, int bPageAligned)
	{
		if (bPageAligned == 0)
		{
			Module.delete(buf);
		}
		else
		{
			Module.VirtualFree(buf, 0, 0xC000);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool DeInit()
	{
		Module.h = 0;
		// Waits at most one second for the worker before its handle is closed.
		Module.WaitForSingleObject(Module.e, 1000);
		Module.CloseHandle(Module.e);
		Module.DeleteFileA(Module.k);
		IntPtr h = new((void*)Module.j);
		Marshal.FreeHGlobal(h);
		return false;
	}
}
