/*
 * Declares managed views of COM interfaces from a type library, so .NET code can call
 * decompressors, destinations, descriptors, extensions and FM radio bands and channels through
 * runtime COM interop. None of the members has a body: each call goes to the COM object through
 * its vtable slot or dispatch ID. The collection interfaces expose item lookup, a count and a
 * DISPID -4 enumerator, which the custom marshaler turns into an IEnumerator so that foreach
 * works. Calls are made on objects that the COM server returns, such as the Outputs of a device
 * destination, or a collection's items fetched by index.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections;
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using stdole;
namespace Interop.TaldeVel
{
    /// <summary>
    /// Vtable slots follow the order in which the members are declared, so reordering or inserting
    /// members makes calls land on the wrong native method, even when the DispIds stay the same.
    /// </summary>
    [ComImport, Guid("62109C7A-FAD1-4CD2-A71D-994BB0A6EAC9"), TypeLibType(((short)4288))]
    public interface IDecompressor : IController
    {
        /// <summary>
        /// Each of the five read-only properties is fetched from the COM object on every access; no
        /// value is cached on the managed side.
        /// </summary>
        [DispId(100)]
        Interop.TaldeVel.IParameters Parameters { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(100)] get; }
        [DispId(101)]
        bool IsAvailable { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(101)] get; }
        [DispId(102)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(102)] get; }
        [DispId(103)]
        Interop.TaldeVel.IExtensions Extensions { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(103)] get; }
        [DispId(104)]
        Interop.TaldeVel.IPropertyPages PropertyPages { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(104)] get; }
    }
    /// <summary>
    /// Item, Count and the enumerator all read the same server-side collection, so Count bounds the
    /// values that are valid to pass to the indexer.
    /// </summary>
    [ComImport, Guid("C8920CDA-E82B-4B83-9A4D-E391D693E9A8"), TypeLibType(((short)4288))]
    public interface IDecompressors : IEnumerable
    {
        /// <summary>
        /// The CustomMarshaler wraps the IEnumVARIANT that the server returns for DISPID_NEWENUM,
        /// so foreach over this collection yields each item as an object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        /// <summary>
        /// The index is marshaled as a VARIANT (UnmanagedType.Struct), so any value that converts
        /// to a VARIANT can be passed; which keys are accepted, and what happens when one is out of
        /// range, is decided by the COM object.
        /// </summary>
        [DispId(0)]
        Interop.TaldeVel.IDecompressor this[[MarshalAs(UnmanagedType.Struct), In] object Index] { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0)] get; }
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] get; }
    }
    [ComImport, Guid("5143549A-2FC0-4606-B706-CF6326F44318"), TypeLibType(((short)4288))]
    public interface IDescriptor
    {
        [DispId(100)]
        Interop.TaldeVel.tagDescriptorTag Tag { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(100)] get; }
    }
    /// <summary>
    /// Unlike the other collections here, items are looked up only by an int index, with no VARIANT
    /// key.
    /// </summary>
    [ComImport, Guid("1A318F0C-333C-4D08-BD0B-098C4B6C3365"), TypeLibType(((short)4288))]
    public interface IDescriptors : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        /// <summary>
        /// The int is passed to the server as it is; no range check against Count is done on the
        /// managed side.
        /// </summary>
        [DispId(0)]
        Interop.TaldeVel.IDescriptor this[[In] int Index] { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0)] get; }
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] get; }
    }
    /// <summary>
    /// It has the same member layout and DispIds (100 to 104) as IDecompressor, so code that reads
    /// these five properties works the same way on both.
    /// </summary>
    [ComImport, Guid("19DE9990-58B2-400F-A521-B4320EEA46B8"), TypeLibType(((short)4288))]
    public interface IDestination : IController
    {
        [DispId(100)]
        Interop.TaldeVel.IParameters Parameters { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(100)] get; }
        [DispId(101)]
        bool IsAvailable { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(101)] get; }
        [DispId(102)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(102)] get; }
        [DispId(103)]
        Interop.TaldeVel.IExtensions Extensions { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(103)] get; }
        [DispId(104)]
        Interop.TaldeVel.IPropertyPages PropertyPages { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(104)] get; }
    }
    /// <summary>
    /// This is the only collection here that can be changed, through Add and Remove, so Count and
    /// the enumerator reflect whatever the server holds after those calls.
    /// </summary>
    [ComImport, Guid("94C1EF26-BFD1-4E3F-940F-5E519CB65CED"), TypeLibType(((short)4288))]
    public interface IDestinations : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        [DispId(0)]
        Interop.TaldeVel.IDestination this[[MarshalAs(UnmanagedType.Struct), In] object Index] { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0)] get; }
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] get; }
        /// <summary>
        /// The server's bool return reports whether the add succeeded, so callers should check it
        /// rather than assume that Count grew.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        bool Add([MarshalAs(UnmanagedType.Interface), In] Interop.TaldeVel.IDestination pDest);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        bool Remove([MarshalAs(UnmanagedType.Interface), In] Interop.TaldeVel.IDestination pDest);
    }
    /// <summary>
    /// The inherited members are redeclared with new and the same DispIds, so the vtable lists them
    /// first and the members specific to device destinations follow in the declared order.
    /// </summary>
    [ComImport, Guid("9641C1BD-D02A-454C-8E00-1D35A1ACB23F"), TypeLibType(((short)4288))]
    public interface IDeviceDestination : IDestination
    {
        [DispId(100)]
        new Interop.TaldeVel.IParameters Parameters { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(100)] get; }
        [DispId(101)]
        new bool IsAvailable { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(101)] get; }
        [DispId(102)]
        new string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(102)] get; }
        [DispId(103)]
        new Interop.TaldeVel.IExtensions Extensions { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(103)] get; }
        [DispId(104)]
        new Interop.TaldeVel.IPropertyPages PropertyPages { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(104)] get; }
        /// <summary>
        /// Outputs lists the candidates for SetOutput, and CurrentOutput reads back whichever
        /// output the server now holds.
        /// </summary>
        [DispId(8)]
        Interop.TaldeVel.IOutputs Outputs { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(8)] get; }
        /// <summary>
        /// A false return means the server did not switch outputs, and CurrentOutput may still
        /// return the previous one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        bool SetOutput([MarshalAs(UnmanagedType.Interface), In] Interop.TaldeVel.IOutput pOutput);
        [DispId(10)]
        Interop.TaldeVel.IOutput CurrentOutput { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(10)] get; }
    }
    /// <summary>
    /// InterfaceType(1) marks an IUnknown-based interface, so calls go straight through the vtable
    /// with no IDispatch and no DispIds.
    /// </summary>
    [ComImport, Guid("B196B285-BAB4-101A-B69C-00AA00341D07"), InterfaceType(((short)1))]
    public interface IEnumConnectionPoints
    {
        /// <summary>
        /// The fetched pointer comes back through ppCP, and pcFetched says how many elements the
        /// server actually returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoteNext([In] uint cConnections, [MarshalAs(UnmanagedType.Interface)] out IConnectionPoint ppCP, out uint pcFetched);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Skip([In] uint cConnections);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Reset();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clone([MarshalAs(UnmanagedType.Interface)] out IEnumConnectionPoints ppEnum);
    }
    /// <summary>
    /// It has the same layout as IEnumConnectionPoints, except that each element is a
    /// tagCONNECTDATA struct instead of an interface pointer.
    /// </summary>
    [ComImport, Guid("B196B287-BAB4-101A-B69C-00AA00341D07"), InterfaceType(((short)1))]
    public interface IEnumConnections
    {
        /// <summary>
        /// The struct comes back by value through rgcd, and pcFetched gives the real count, which
        /// is lower when the sequence ends.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoteNext([In] uint cConnections, out tagCONNECTDATA rgcd, out uint pcFetched);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Skip([In] uint cConnections);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Reset();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clone([MarshalAs(UnmanagedType.Interface)] out IEnumConnections ppEnum);
    }
    [ComImport, Guid("88A3A8B8-8BD6-454C-AA9A-9F8BB93CD33A"), TypeLibType(((short)4288))]
    public interface IExtension
    {
        [DispId(1)]
        string Id { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] get; }
        /// <summary>
        /// The value is marshaled as IDispatch and returned as object, so callers reach its members
        /// late-bound or by casting to a COM interface they know it supports.
        /// </summary>
        [DispId(2)]
        object Value { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.InternalCall), DispId(2), TypeLibFunc(((short)36))] get; }
    }
    [ComImport, Guid("24621489-BEA1-4336-924B-3E93AA3AB342"), TypeLibType(((short)4288))]
    public interface IExtensions : IEnumerable
    {
        [DispId(0)]
        Interop.TaldeVel.IExtension this[[MarshalAs(UnmanagedType.Struct), In] object Index] { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0)] get; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] get; }
    }
    /// <summary>
    /// Name and Id reuse DispIds 100 and 101 from the base interface, and the frequency properties
    /// start at 400.
    /// </summary>
    [ComImport, Guid("6D88979E-FF2B-42F8-A0CA-47A51D156691"), TypeLibType(((short)4288))]
    public interface IFMRadioBand : IBand
    {
        [DispId(100)]
        new string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(100)] get; }
        [DispId(101)]
        new int Id { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(101)] get; }
        /// <summary>
        /// DispId 402 is declared before 401 on purpose: the vtable follows declaration order, not
        /// DispId order, so these members must not be sorted by ID.
        /// </summary>
        [DispId(400)]
        int MidFrequency { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(400)] get; }
        [DispId(402)]
        int UpperFrequency { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(402)] get; }
        [DispId(401)]
        int LowerFrequency { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(401)] get; }
    }
    /// <summary>
    /// Name can be both read and written here, and a write passes the string to the server as a
    /// BSTR.
    /// </summary>
    [ComImport, Guid("EB75F7CE-0679-48EF-A2C7-00932A072936"), TypeLibType(((short)4288))]
    public interface IFMRadioChannel : IChannel
    {
        [DispId(100)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(100)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(100)] set; }
        [DispId(101)]
        new int Id { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(101)] get; }
        /// <summary>
        /// Frequency can be read and written, and the int goes to the server as it is, with no
        /// range check against a band on the managed side.
        /// </summary>
        [DispId(500)]
        int Frequency { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(500)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In] [DispId(500)] set; }
    }
}
