/*
 * Queries and drives antennas on a COM device by integer index: how many there are, whether each
 * can be powered, power state, and which antenna is current. Every method returns void and
 * delivers results through out ints. Success is marked only by the absence of an exception from a
 * failing HRESULT.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.TaldeVel
{
    [Guid("F2E41A0F-0A5A-46B9-8434-4656C6A2F3CB")]
    [TypeLibType(4288)]
    [ComImport]
    public interface IAntennaConfig3
    {
        [DispId(260)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetAntennaCount(out int pcount);

        /// <summary>
        /// The antenna argument selects an antenna. Capability, power and status are exchanged as
        /// ints, not bools.
        /// </summary>
        [DispId(261)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void HasAntennaPower([In] int antenna, out int pAntenna);

        [DispId(262)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SetAntennaPower([In] int antenna, [In] int power);

        [DispId(263)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void IsAntennaPowered([In] int antenna, out int pStatus);

        [DispId(264)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetCurrentAntenna(out int pAntenna);

        /// <summary>
        /// The selection takes effect on the COM side, and GetCurrentAntenna reads it back.
        /// </summary>
        [DispId(265)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SetCurrentAntenna([In] int antenna);
    }
}
