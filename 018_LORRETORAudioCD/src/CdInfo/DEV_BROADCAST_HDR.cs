/*
 * Declares the header that Windows device-change broadcast messages begin with, laid out
 * sequentially with 4-byte packing.
 */
using System.Runtime.InteropServices;

namespace LORRETOR.AudioCD.CdInfo
{
    #region Windows structs
    [StructLayout(LayoutKind.Sequential, Pack=4) ]
      internal struct DEV_BROADCAST_HDR
    {
      public uint dbch_size;
      public DeviceType dbch_devicetype;
      uint dbch_reserved;
    }
    #endregion
}
