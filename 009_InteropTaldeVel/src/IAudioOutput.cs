/*
 * Gives the name of one audio output on a COM object as a read-only BSTR. IAudioOutputs' indexer
 * returns this type, and IAudioDestination.SetOutput takes it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.TaldeVel
{
    [Guid("80E6BEBA-4ECA-4817-8466-3F881E7C0946")]
    [TypeLibType(4288)]
    [ComImport]
    public interface IAudioOutput
    {
        [DispId(800)]
        string Name
        {
            [DispId(800)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
