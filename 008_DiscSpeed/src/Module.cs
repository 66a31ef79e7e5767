/*
 * Declares native kernel32 and msvcrt functions as static externs, which HDSpeed calls to allocate
 * buffers, create, write, flush, read and delete the test file, time the runs and wait for a
 * worker handle.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;


// Global methods are not currently supported in C#, so 'Module' works as
// an analogue.
internal partial class Module
{
	/// <summary>
	/// HDSpeed passes 0x3000 (MEM_COMMIT with MEM_RESERVE) and 4 (PAGE_READWRITE), getting
	/// page-aligned memory as FILE_FLAG_NO_BUFFERING requires.
	/// </summary>
	[DllImport("kernel32.dll"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* VirtualAlloc(void* p0, uint p1, uint p2, uint p3);
	[DllImport("msvcrt.dll"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* @new(uint p0);
	/// <summary>
	/// With size 0 and 0x8000 (MEM_RELEASE), the whole region from VirtualAlloc is released.
	/// </summary>
	[DllImport("kernel32.dll"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int VirtualFree(void* p0, uint p1, uint p2);
	[DllImport("msvcrt.dll"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void delete(void* p0);
	/// <summary>
	/// Takes an ANSI path, which is why Init builds the name with StringToHGlobalAnsi.
	/// </summary>
	[DllImport("kernel32.dll"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int DeleteFileA(sbyte* p0);
	[DllImport("kernel32.dll"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int CloseHandle(void* p0);
	[DllImport("kernel32.dll"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint WaitForSingleObject(void* p0, uint p1);
	[DllImport("kernel32.dll"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int FlushFileBuffers(void* p0);
	[DllImport("kernel32.dll"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int WriteFile(void* p0, void* p1, uint p2, uint* p3, _OVERLAPPED* p4);
	/// <summary>
	/// The count wraps after about 49.7 days; HDSpeed's unsigned subtraction still gives the right
	/// elapsed milliseconds across one wrap.
	/// </summary>
	[DllImport("kernel32.dll"), SuppressUnmanagedCodeSecurity]
	public static extern uint GetTickCount();
	[DllImport("msvcrt.dll"), SuppressUnmanagedCodeSecurity]
	public static extern int rand();
	[DllImport("kernel32.dll"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* CreateFileA(sbyte* p0, uint p1, uint p2, _SECURITY_ATTRIBUTES* p3, uint p4, uint p5, void* p6);
	/// <summary>
	/// A null overlapped pointer makes the read synchronous.
	/// </summary>
	[DllImport("kernel32.dll"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int ReadFile(void* p0, void* p1, uint p2, uint* p3, _OVERLAPPED* p4);
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint m(void* p0);
	[DllImport("kernel32.dll"), SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint p0);
}
