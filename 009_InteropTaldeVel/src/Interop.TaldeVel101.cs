/*
 * Declares two creatable COM classes for tuner connections that share the ITunerConnection members
 * and differ in the event interface each one sources. Connect hands the native object an IDispatch
 * event source and returns a bool result, and Disconnect is its counterpart. Events surface to
 * .NET through the _Event interfaces named in ComSourceInterfaces.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The doubled null at the end of the ComSourceInterfaces string terminates the list of source
    /// interface names.
    /// </summary>
    [ComSourceInterfaces("Interop.TaldeVel._ITunerConnectionEvents3\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("5BDD2186-A4F3-4EE4-A92D-322D17E666DD"), ClassInterface(ClassInterfaceType.None), ComImport]
    public class TunerConnection3Class : ITunerConnection, TunerConnection3, _ITunerConnectionEvents3_Event
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Connect([MarshalAs(UnmanagedType.IDispatch), In] object pEventSource);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Disconnect();
    }

    [ComSourceInterfaces("Interop.TaldeVel._ITunerConnectionEvents\0\0"), Guid("056C3F4A-232C-4504-B3A7-2D2BC66F2137"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComImport]
    public class TunerConnectionClass : ITunerConnection, TunerConnection, _ITunerConnectionEvents_Event
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Connect([MarshalAs(UnmanagedType.IDispatch), In] object pEventSource);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Disconnect();
    }
}
