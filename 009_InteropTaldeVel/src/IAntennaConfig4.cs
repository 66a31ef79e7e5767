/*
 * Chooses an antenna connector by name on a COM device. AntennaConnectors returns an IStrObjMap,
 * DefaultConnector and CurrentConnector are read-only strings, and SetCurrentConnector changes the
 * selection. The interface declares no base interface, so its members are reached only by casting
 * to this type.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.TaldeVel
{
    [Guid("EB9A69DA-A738-48C0-A7E0-FEDEF087D37C")]
    [TypeLibType(4288)]
    [ComImport]
    public interface IAntennaConfig4
    {
        [DispId(270)]
        IStrObjMap AntennaConnectors
        {
            [DispId(270)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(271)]
        string DefaultConnector
        {
            [DispId(271)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(272)]
        string CurrentConnector
        {
            [DispId(272)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// The connector name is passed as a BSTR. The method returns nothing, so read
        /// CurrentConnector to see the selection.
        /// </summary>
        [DispId(273)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SetCurrentConnector([In] [MarshalAs(UnmanagedType.BStr)] string connector);
    }
}
