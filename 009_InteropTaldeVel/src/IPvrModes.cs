/*
 * COM collection of IPvrMode objects that C# can walk with foreach, index by a VARIANT key, or
 * count.
 */
namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("C33C1DCB-EF36-40B3-9453-F846606422DB"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IPvrModes : System.Collections.IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard enumerator slot, and the custom marshaler wraps the COM
        /// enumerator as an IEnumerator. The new modifier hides IEnumerable.GetEnumerator so that
        /// foreach binds to this method.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new System.Collections.IEnumerator GetEnumerator();

        [DispId(0)]
        IPvrMode this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}
