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
			Module.VirtualFree(buf, 0, 0x8000);
		}
	}

	/// <summary>
	/// Names the test file and the number of bytes each measurement writes and reads.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool Init(string file, int size)
	{
		Module.allocatedFileName = (sbyte*)Marshal.StringToHGlobalAnsi(file).ToPointer();
		Module.testFileName = Module.allocatedFileName;
		Module.testSize = (uint)size;
		Module.measuring = 1;
		Module.workerHandle = null;
		return true;
	}

	/// <summary>
	/// Writes the test file once (through to the disk) and gives the bytes per second and the
	/// share of one CPU, in percent, the process used meanwhile.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool MeasureWrite(bool bPageAligned, ref double speed, ref double cpuLoad)
	{
		int aligned = bPageAligned ? 1 : 0;
		sbyte* buf = GetBuffer(Module.testSize, aligned);
		for (uint i = 0; i < Module.testSize; i++)
			buf[i] = (sbyte)Module.rand();
		// CREATE_ALWAYS; page-aligned buffers allow FILE_FLAG_NO_BUFFERING, the others go through
		// the cache and FILE_FLAG_WRITE_THROUGH.
		void* file = Module.CreateFileA(Module.testFileName, 0x40000000, 0, null, 2, bPageAligned ? 0xA0000000 : 0x80000080, null);
		if (file == (void*)(-1))
		{
			FreeBuffer(buf, aligned);
			return false;
		}
		uint done = 0;
		TimeSpan cpu = System.Diagnostics.Process.GetCurrentProcess().TotalProcessorTime;
		uint start = Module.GetTickCount();
		int ok = Module.WriteFile(file, buf, Module.testSize, &done, null);
		Module.FlushFileBuffers(file);
		uint ms = Module.GetTickCount() - start;
		Measured(ms, done, cpu, ref speed, ref cpuLoad);
		Module.CloseHandle(file);
		FreeBuffer(buf, aligned);
		return ok != 0 && done == Module.testSize;
	}

	/// <summary>
	/// Reads the test file written by MeasureWrite once and gives the bytes per second and the
	/// process's CPU share in percent.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool MeasureRead(bool bPageAligned, ref double speed, ref double cpuLoad)
	{
		int aligned = bPageAligned ? 1 : 0;
		sbyte* buf = GetBuffer(Module.testSize, aligned);
		// GENERIC_READ, FILE_SHARE_READ, OPEN_EXISTING
		void* file = Module.CreateFileA(Module.testFileName, 0x80000000, 1, null, 3, bPageAligned ? 0x20000000u : 0x80u, null);
		if (file == (void*)(-1))
		{
			FreeBuffer(buf, aligned);
			return false;
		}
		uint done = 0;
		TimeSpan cpu = System.Diagnostics.Process.GetCurrentProcess().TotalProcessorTime;
		uint start = Module.GetTickCount();
		int ok = Module.ReadFile(file, buf, Module.testSize, &done, null);
		uint ms = Module.GetTickCount() - start;
		Measured(ms, done, cpu, ref speed, ref cpuLoad);
		Module.CloseHandle(file);
		FreeBuffer(buf, aligned);
		return ok != 0 && done == Module.testSize;
	}

	/// <summary>
	/// A run shorter than the tick resolution counts as one millisecond.
	/// </summary>
	private static void Measured(uint ms, uint bytes, TimeSpan cpuBefore, ref double speed, ref double cpuLoad)
	{
		if (ms == 0)
			ms = 1;
		speed = bytes * 1000.0 / ms;
		TimeSpan cpu = System.Diagnostics.Process.GetCurrentProcess().TotalProcessorTime - cpuBefore;
		cpuLoad = cpu.TotalMilliseconds * 100.0 / ms;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool DeInit()
	{
		Module.measuring = 0;
		// Waits at most one second for the worker before its handle is closed.
		Module.WaitForSingleObject(Module.workerHandle, 1000);
		Module.CloseHandle(Module.workerHandle);
		Module.DeleteFileA(Module.testFileName);
		IntPtr h = new(Module.allocatedFileName);
		Marshal.FreeHGlobal(h);
		return false;
	}
}
