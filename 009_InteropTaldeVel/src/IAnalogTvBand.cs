/*
 * Exposes an analog TV band held by a COM object as read-only properties: a name, a numeric id,
 * lower, middle and upper frequencies, and a video standard. Each getter has no C# body. The
 * runtime turns each read into a call on the COM object, and turns a failing HRESULT into an
 * exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.TaldeVel
{
    /// <summary>
    /// The Guid is the interface id the runtime requests when a COM object is cast to this type, so
    /// changing it makes such casts fail.
    /// </summary>
    [Guid("55C93D5D-ECC3-4030-8B83-399E5465B7C0")]
    [TypeLibType(4288)]
    [ComImport]
    public interface IAnalogTvBand : IBand
    {
        [DispId(100)]
        string Name
        {
            // A property and its getter share one DispId, so late-bound IDispatch callers and
            // early-bound calls reach the same member.
            [DispId(100)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(101)]
        int Id
        {
            [DispId(101)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(110)]
        int MidFrequency
        {
            [DispId(110)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// The frequencies are plain ints, and nothing here states their unit.
        /// </summary>
        [DispId(111)]
        int LowerFrequency
        {
            [DispId(111)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(112)]
        int UpperFrequency
        {
            [DispId(112)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(113)]
        tagAnalogVideoStandard VideoStandard
        {
            [DispId(113)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }
}
