/*
 * Takes snapshots of the device instance IDs present on the machine through SetupAPI and compares
 * each new one with the last. It raises DeviceConnected when an ID appears and DeviceDisconnected
 * when one disappears. A single shared instance holds the previous snapshot between calls.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;

namespace BraviVia.Misc.IO
{
    /// <summary>
    /// Keeps the list of the devices present on the machine and tells when one came or went.
    /// The callers ask CheckDeviceChanges at start and on every WM_DEVICECHANGE.
    /// </summary>
    public class DeviceManager
    {
        /// <summary>
        /// DIGCF_ALLCLASSES makes SetupDiGetClassDevs ignore the class GUID argument, which is why
        /// IntPtr.Zero is passed. DIGCF_PRESENT limits the list to devices attached now.
        /// </summary>
        const int DIGCF_PRESENT = 0x2;
        const int DIGCF_ALLCLASSES = 0x4;

        /// <summary>
        /// Must match the SetupAPI SP_DEVINFO_DATA layout. Reserved is pointer-sized, so the size
        /// differs between 32- and 64-bit processes, and cbSize is therefore taken from
        /// Marshal.SizeOf.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct SP_DEVINFO_DATA
        {
            public int cbSize;
            public Guid ClassGuid;
            public int DevInst;
            public IntPtr Reserved;
        }

        [DllImport("setupapi.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SetupDiGetClassDevs(IntPtr classGuid, IntPtr enumerator, IntPtr hwndParent, int flags);
        [DllImport("setupapi.dll")]
        static extern bool SetupDiEnumDeviceInfo(IntPtr deviceInfoSet, int memberIndex, ref SP_DEVINFO_DATA deviceInfoData);
        [DllImport("setupapi.dll", CharSet = CharSet.Auto)]
        static extern bool SetupDiGetDeviceInstanceId(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, StringBuilder id, int size, out int requiredSize);
        [DllImport("setupapi.dll")]
        static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);

        /// <summary>
        /// Created when the class initializes. devices stays null until the first
        /// CheckDeviceChanges call.
        /// </summary>
        static DeviceManager instance = new DeviceManager();
        Hashtable devices;

        public static DeviceManager Instance
        {
            get { return instance; }
        }

        public event EventHandler DeviceConnected;
        public event EventHandler DeviceDisconnected;

        /// <summary>
        /// Compares the devices present now with those seen last time; the first call only takes the list.
        /// </summary>
        public void CheckDeviceChanges()
        {
            Hashtable present = GetPresentDevices();
            Hashtable last = devices;
            devices = present;
            if (last == null)
                return;

            // Only whether any ID came or went is recorded. Several devices changing at once raise
            // each event at most once, with EventArgs.Empty and no device ID.
            bool connected = false, disconnected = false;
            foreach (string id in present.Keys)
                if (!last.ContainsKey(id)) connected = true;
            foreach (string id in last.Keys)
                if (!present.ContainsKey(id)) disconnected = true;

            if (connected && DeviceConnected != null)
                DeviceConnected(this, EventArgs.Empty);
            if (disconnected && DeviceDisconnected != null)
                DeviceDisconnected(this, EventArgs.Empty);
        }

        static Hashtable GetPresentDevices()
        {
            // A Hashtable with null values used as a set of instance ID strings.
            Hashtable ids = new Hashtable();
            IntPtr set = SetupDiGetClassDevs(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, DIGCF_PRESENT | DIGCF_ALLCLASSES);
            try
            {
                SP_DEVINFO_DATA data = new SP_DEVINFO_DATA();
                data.cbSize = Marshal.SizeOf(typeof(SP_DEVINFO_DATA));
                StringBuilder id = new StringBuilder(1024);
                int size;
                // SetupDiEnumDeviceInfo returns false past the last index, which ends the loop.
                // The same struct and buffer are reused for every device.
                for (int i = 0; SetupDiEnumDeviceInfo(set, i, ref data); i++)
                {
                    // A device whose ID fails to fit or cannot be read is left out of the
                    // snapshot, and so may show up as disconnected.
                    if (SetupDiGetDeviceInstanceId(set, ref data, id, id.Capacity, out size))
                        ids[id.ToString()] = null;
                }
            }
            finally
            {
                // The device info list is freed even if enumeration throws.
                SetupDiDestroyDeviceInfoList(set);
            }
            return ids;
        }
    }
}
