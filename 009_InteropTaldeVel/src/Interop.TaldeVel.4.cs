/*
 * Declares the creatable COM class for the PVR control, whose members forward through the runtime
 * to the native object by dispatch ID. get_Pvr and SetPvr read and assign the Pvr, get_Pvrs
 * returns the IPvrs collection, and ActivateWindow and DeactivateWindow toggle its window.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("C326EBF7-8288-495E-9E5F-488E33284A60"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class PvrControlClass : IPvrControl, PvrControl
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x44c), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        public virtual extern Pvr get_Pvr();
        [DispId(0x44e), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool ActivateWindow([In] bool Exclusive);
        [DispId(0x44f), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool DeactivateWindow();
        [DispId(0x450), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetPvr([MarshalAs(UnmanagedType.Interface), In] Pvr pPvr, [In] int Pid);
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x44d), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        public virtual extern IPvrs get_Pvrs();
    }
}
