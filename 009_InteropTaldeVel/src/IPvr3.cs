/*
 * Hands out a device enumerator and a mode collection through out parameters and offers Run, Pause
 * and Stop. Unlike IPvr, these return nothing, so a failure can only arrive as an exception.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("27D00040-FCC7-49B2-AF94-6643BD8B1AE7")]
    public interface IPvr3
    {
        [DispId(0x5dc)]
        void GetDeviceEnumerator([MarshalAs(UnmanagedType.Interface)] out IPvrDeviceEnumerator ppDevEnum);
        [DispId(0x5df)]
        void GetModeEnumerator([MarshalAs(UnmanagedType.Interface)] out IPvrModes ppPvrModes);
        [DispId(0x5e0)]
        void Run();
        [DispId(0x5e1)]
        void Pause();
        [DispId(0x5e2)]
        void Stop();
    }
}
