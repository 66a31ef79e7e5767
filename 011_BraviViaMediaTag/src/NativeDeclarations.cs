// The native half of this mixed-mode module is not in this build: the structures below are the
// id3lib, libexif/JPEG-data, Windows Media Format, ATL and CRT types that Module.cs passes by
// pointer (declared by name only, as Module never looks inside them), and the part of Module
// that the decompiled file lacks. Tags are read by MediaTagID3/WMA/EXIF through TagLibSharp and
// MetadataExtractor instead of through these native calls.
using System.Runtime.CompilerServices;

internal struct _s__ThrowInfo { }
internal struct _OSVERSIONINFOA { }
internal struct _ExifContent { }
internal struct _ExifEntry { }
internal struct _ExifData { }
internal struct _JPEGData { }
internal struct ExifRational { }
internal struct ExifSRational { }
internal struct ID3_Tag { }
internal struct ID3_Frame { }
internal struct ID3_Field { }
internal struct _iobuf { }
internal struct IWMMetadataEditor { }
internal struct IWMHeaderInfo3 { }
internal struct _RTL_CRITICAL_SECTION { }
internal struct tagVARIANT { }
internal struct HINSTANCE__ { }
internal struct HKEY__ { }

namespace ATL {
	internal struct CAtlBaseModule { }
	internal struct CAtlException { }
	internal struct CComBSTR { }
	internal struct CComCriticalSection { }
	internal struct CComVariant { }
	internal struct CHandle { }
	internal struct CRegKey { }
	internal struct CStringData { }
	internal struct _ATL_WIN_MODULE70 { }
	internal struct _ATL_SAFE_ALLOCA_IMPL { internal struct br { internal struct CAtlSafeAllocBufferNode { } } }
	internal struct bk { }
	internal struct bl { }
	internal struct bm { }
	internal struct bn { }
	internal struct bo { }
	internal struct bv { }
	internal struct c { }
	internal struct cj { }
	internal struct cn { }
	internal struct m { }
}

internal partial class Module {
	// ATL's string fork, reallocation and assignment and its throw of an HRESULT: native code like
	// the other extern methods of Module.cs.
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public static extern unsafe void Fork(ATL.m* p0, int p1);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public static extern unsafe void Reallocate(ATL.m* p0, int p1);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public static extern unsafe void SetStringOfLength(ATL.m* p0, sbyte* p1, int p2);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public static extern void AtlThrow(int p0);

	// SelectThunk's cache: bit 0 of thunkInitFlags tells that isWin9x has been read.
	public static int thunkInitFlags;
	public static bool isWin9x;

	/// <summary>
	/// Starts the module as the CRT start-up does for a DLL: with no native CRT here, only DllMain
	/// runs, for DLL_PROCESS_ATTACH (1); __crt_dll_terminate runs it for DLL_PROCESS_DETACH (0).
	/// </summary>
	public static unsafe int __crt_dll_initialize() {
		return DllMain(null, 1, null);
	}
	public static unsafe int __crt_dll_terminate() {
		return DllMain(null, 0, null);
	}

	/// <summary>
	/// One box for the trace: its four-character type, offset and size, e.g. "moov @0 (1024)".
	/// </summary>
	public static string Atom2String(BraviVia.MediaTag.AtomBase pAtom) {
		string type = ByteArrayToString(Int32ToByteArray((int)pAtom.Type, null, 0));
		return type + " @" + pAtom.Offset + " (" + pAtom.Size + ")";
	}
}
