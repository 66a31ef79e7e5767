/*
 * Lists sources, creates and releases a capturer per source, and registers or unregisters a client
 * by an int Pid.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("3E299120-C780-4D5F-95A2-5077440995E8"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IPvrDeviceEnumerator
    {
        [DispId(1)]
        ISources Sources { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(2)]
        void CreateCapturer([In, MarshalAs(UnmanagedType.Interface)] ISource pSource, [MarshalAs(UnmanagedType.Interface)] out ICapturer3 ppCapturer);
        /// <summary>
        /// Release is keyed by the ISource, not by the ICapturer3 that CreateCapturer returned. The
        /// caller must therefore keep the source it passed in order to make this call.
        /// </summary>
        [DispId(3)]
        void ReleaseCapturer([In, MarshalAs(UnmanagedType.Interface)] ISource pSource);
        [DispId(4)]
        void RegisterClient([In] int Pid);
        [DispId(5)]
        void UnregisterClient();
    }
}
