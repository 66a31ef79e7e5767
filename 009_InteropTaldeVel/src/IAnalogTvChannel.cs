/*
 * Describes an analog TV channel held by a COM object. It has a read-only id and read-write name,
 * frequency, video standard, country code and a combined country-and-network id. Every accessor is
 * a runtime-supplied call into the COM object, so reading or writing a property crosses into
 * native code. A failing HRESULT surfaces as an exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.TaldeVel
{
    [Guid("9411A509-1F12-48DD-A105-4F71AC6764E9")]
    [TypeLibType(4288)]
    [ComImport]
    public interface IAnalogTvChannel : IChannel
    {
        [DispId(100)]
        string Name
        {
            [DispId(100)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            // The setter reuses DispId 100 from the getter; IDispatch callers tell them apart by
            // the invoke kind (property get or put). The value travels as a BSTR.
            [DispId(100)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Unlike the other properties here, Id has no setter, so managed code can only read a
        /// channel's id.
        /// </summary>
        [DispId(101)]
        int Id
        {
            [DispId(101)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Declaration order fixes each accessor's vtable slot. Inserting or reordering members
        /// shifts those slots and breaks early-bound calls, even though the DispIds stay the same.
        /// </summary>
        [DispId(401)]
        int Frequency
        {
            [DispId(401)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(401)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        [DispId(402)]
        tagAnalogVideoStandard VideoStandard
        {
            [DispId(402)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(402)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        [DispId(403)]
        int CountryCode
        {
            [DispId(403)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(403)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        /// <summary>
        /// CountryAndNetworkId is its own int property with DispId 404, separate from CountryCode
        /// at 403.
        /// </summary>
        [DispId(404)]
        int CountryAndNetworkId
        {
            [DispId(404)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(404)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }
    }
}
