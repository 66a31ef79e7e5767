/*
 * Exposes one PVR object as a dual COM interface: managed code can build and tear down its graph,
 * run, pause or stop it, and read or replace each processing stage. Each stage pairs a settable
 * current value with a read-only collection of candidates. The control methods return a bool
 * outcome, and a failing call still surfaces as an exception.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("D7E3347B-F933-4F94-976E-B015B08AAD9C")]
    public interface IPvr
    {
        /// <summary>
        /// Vtable calls follow declaration order and late-bound calls follow DispId. Here the
        /// methods come first yet carry 11 to 17, so neither the order nor the numbers may be
        /// changed alone.
        /// </summary>
        [DispId(11)]
        bool Run();
        [DispId(12)]
        bool Stop();
        [DispId(13)]
        bool Pause();
        [DispId(14)]
        bool LockState();
        [DispId(15)]
        bool UnlockState();
        [DispId(0x10)]
        bool Construct();
        [DispId(0x11)]
        bool Destroy();
        // The graph of a PVR: its source, compressor, buffer, decompressor and destinations, each
        // chosen from the matching Available collection between LockState and UnlockState.
        [DispId(1)]
        ISource Source { [return: MarshalAs(UnmanagedType.Interface)] get; [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(2)]
        ISources AvailableSources { [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(3)]
        ICompressor Compressor { [return: MarshalAs(UnmanagedType.Interface)] get; [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(4)]
        ICompressors AvailableCompressors { [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(5)]
        IBuffer Buffer { [return: MarshalAs(UnmanagedType.Interface)] get; [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(6)]
        IBuffers AvailableBuffers { [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(7)]
        IDecompressor Decompressor { [return: MarshalAs(UnmanagedType.Interface)] get; [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(8)]
        IDecompressors AvailableDecompressors { [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Destinations has no setter, unlike the four single-stage properties, and it uses the
        /// same IDestinations type as its Available counterpart.
        /// </summary>
        [DispId(9)]
        IDestinations Destinations { [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(10)]
        IDestinations AvailableDestinations { [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(18)]
        tagPvrState State { get; }
    }
}
