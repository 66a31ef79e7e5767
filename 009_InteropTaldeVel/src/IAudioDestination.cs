/*
 * Represents an audio destination in a COM object. It has a name, an IAudioOutputs collection, the
 * selected output, and read-write mute, volume and pan. Output selection follows a set-then-read
 * pattern: SetOutput chooses an IAudioOutput and CurrentOutput reports the active one. Every
 * accessor is a runtime-supplied COM call.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.TaldeVel
{
    [Guid("49B275F7-740D-4535-A09D-68E495707723")]
    [TypeLibType(4288)]
    [ComImport]
    public interface IAudioDestination
    {
        [DispId(900)]
        string Name
        {
            [DispId(900)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(901)]
        IAudioOutputs Outputs
        {
            [DispId(901)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// The bool is the server's retval. A failing HRESULT is thrown as an exception instead of
        /// coming back as false.
        /// </summary>
        [DispId(902)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool SetOutput([In] [MarshalAs(UnmanagedType.Interface)] IAudioOutput pOutput);

        [DispId(903)]
        IAudioOutput CurrentOutput
        {
            [DispId(903)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// In COM interop, bool is marshaled as VARIANT_BOOL by default. The getter and setter
        /// share DispId 904.
        /// </summary>
        [DispId(904)]
        bool Mute
        {
            [DispId(904)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(904)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        /// <summary>
        /// Volume is a plain int, and no range is stated here. Whatever values the device accepts
        /// are decided by the server.
        /// </summary>
        [DispId(905)]
        int Volume
        {
            [DispId(905)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(905)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        /// <summary>
        /// Pan is another int with no range stated here; its getter and setter share DispId 906.
        /// </summary>
        [DispId(906)]
        int Pan
        {
            [DispId(906)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(906)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }
    }
}
