/*
 * Dual COM interface to read the current Pvr and the Pvrs collection, activate or deactivate a
 * window, and assign a Pvr with an int Pid.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("2D14B959-5FE6-404A-B202-D3247AAEFC45")]
    public interface IPvrControl
    {
        [DispId(0x44c)]
        Pvr Pvr { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(0x44d)]
        IPvrs Pvrs { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// Both window calls return a bool outcome. The DispIds run from 0x44c (1100) through 1104
        /// in declaration order.
        /// </summary>
        [DispId(1102)]
        bool ActivateWindow([In] bool Exclusive);
        [DispId(1103)]
        bool DeactivateWindow();
        [DispId(1104)]
        void SetPvr([In, MarshalAs(UnmanagedType.Interface)] Pvr pPvr, [In] int Pid);
    }
}
