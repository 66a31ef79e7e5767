/*
 * Gives the name of one audio input on a COM object as a read-only BSTR. IAudioInputs' indexer
 * returns this type, and IAudioSource.SetInput takes it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.TaldeVel
{
    [Guid("4B10C8FB-9B10-47C0-B232-9AD94B42338E")]
    [TypeLibType(4288)]
    [ComImport]
    public interface IAudioInput
    {
        [DispId(600)]
        string Name
        {
            [DispId(600)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
