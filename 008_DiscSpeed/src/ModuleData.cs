using System.Runtime.InteropServices;


// The module's globals and the two native structs its kernel32 calls name (both passed as null).
internal partial class Module
{
	/// <summary>Set while a test file is open for measuring; DeInit clears it.</summary>
	public static int measuring;
	/// <summary>Handle DeInit waits for and closes; no worker thread is started here, so it stays null.</summary>
	public static unsafe void* workerHandle;
	/// <summary>The test file name as ANSI text, allocated by Init and freed by DeInit.</summary>
	public static unsafe sbyte* allocatedFileName;
	/// <summary>The test file name handed to CreateFileA and DeleteFileA.</summary>
	public static unsafe sbyte* testFileName;
	/// <summary>Bytes written and read by one measurement.</summary>
	public static uint testSize;
}

[StructLayout(LayoutKind.Sequential)]
public struct _OVERLAPPED
{
	public System.UIntPtr Internal;
	public System.UIntPtr InternalHigh;
	public uint Offset;
	public uint OffsetHigh;
	public System.IntPtr hEvent;
}

[StructLayout(LayoutKind.Sequential)]
public struct _SECURITY_ATTRIBUTES
{
	public uint nLength;
	public System.IntPtr lpSecurityDescriptor;
	public int bInheritHandle;
}
