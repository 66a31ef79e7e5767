internal partial class Module {
    /// <summary>
    /// Every extern below is bound to a native function outside this class. PreserveSig hands back
    /// the raw native return value, so HRESULTs and error codes arrive as plain integers that
    /// callers must test. SuppressUnmanagedCodeSecurity drops the per-call security stack walk.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int _vscprintf(sbyte* p0, sbyte* p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int vsprintf(sbyte* p0, sbyte* p1, sbyte* p2);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int InterlockedDecrement(int* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int _DllMainCRTStartup(void* p0, uint p1, void* p2);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern void Sleep(uint p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int InterlockedExchange(int* p0, int p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern uint GetCurrentThreadId();
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern uint GetACP();
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int GetLocaleInfoA(uint p0, uint p1, sbyte* p2, int p3);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern uint GetThreadLocale();
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int GetVersionExA(_OSVERSIONINFOA* p0);
    /// <summary>
    /// WideCharToMultiByte returns the number of bytes it wrote, or 0 on failure.
    /// ConvertToMultiByte below relies on that 0 to raise the thread's last Win32 error.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int WideCharToMultiByte(uint p0, uint p1, ushort* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int _access(sbyte* p0, int p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe _ExifEntry* exif_content_get_entry(_ExifContent* p0, int p1);
    /// <summary>
    /// The libexif accessors read and write a raw byte pointer in the byte order given by their int
    /// argument. A caller working on an entry's data takes that order from exif_data_get_byte_order
    /// for the same data.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe ExifSRational exif_get_srational(byte* p0, int p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe ExifRational exif_get_rational(byte* p0, int p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int exif_get_slong(byte* p0, int p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint exif_get_long(byte* p0, int p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe ushort exif_get_short(byte* p0, int p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe sbyte* exif_entry_get_value(_ExifEntry* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int exif_data_get_byte_order(_ExifData* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void exif_set_srational(byte* p0, int p1, ExifSRational p2);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void exif_set_rational(byte* p0, int p1, ExifRational p2);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void exif_set_slong(byte* p0, int p1, int p2);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void exif_set_long(byte* p0, int p1, uint p2);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void exif_set_short(byte* p0, int p1, ushort p2);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void* malloc(uint p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void free(void* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void exif_entry_initialize(_ExifEntry* p0, int p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void exif_content_add_entry(_ExifContent* p0, _ExifEntry* p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe _ExifEntry* exif_entry_new();
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void exif_data_free(_ExifData* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe _ExifData* exif_data_new_from_file(sbyte* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void jpeg_data_free(_JPEGData* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void exif_data_unref(_ExifData* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void jpeg_data_save_file(_JPEGData* p0, sbyte* p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void jpeg_data_set_exif_data(_JPEGData* p0, _ExifData* p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe _ExifData* exif_data_new();
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe _ExifData* jpeg_data_get_exif_data(_JPEGData* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe _JPEGData* jpeg_data_new_from_file(sbyte* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int _mbsicmp(byte* p0, byte* p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint strlen(sbyte* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void* memmove(void* p0, void* p1, uint p2);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void xs(ID3_Tag* p0, ID3_Frame* p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe ID3_Field* xt(ID3_Frame* p0, int p1);
    /// <summary>
    /// The native return value is one byte, so it is marshaled as U1 and not as a four-byte Win32
    /// BOOL.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool xu(ID3_Frame* p0, int p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void xv(ID3_Frame* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe ID3_Frame* xw(ID3_Tag* p0, int p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe ID3_Frame* xx(ID3_Frame* p0, int p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void xy(ID3_Tag* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void xz(ID3_Tag* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe ushort ya(ID3_Tag* p0, ushort p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint yb(ID3_Tag* p0, sbyte* p1, ushort p2);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Runtime.CompilerServices.SpecialName()]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe ID3_Tag* yc(ID3_Tag* p0, sbyte* p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int fclose(_iobuf* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint fread(void* p0, uint p1, uint p2, _iobuf* p3);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe _iobuf* fopen(sbyte* p0, sbyte* p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int lstrlenW(ushort* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void* yd(uint p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, ushort* p4, int p5);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint wcslen(ushort* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int lstrlenA(sbyte* p0);
    /// <summary>
    /// WMCreateEditor returns an HRESULT and writes the new editor through its pointer-to-pointer
    /// argument. GetEditorAddress below yields a slot of exactly that type.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int WMCreateEditor(IWMMetadataEditor** p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern int _resetstkoflw();
    /// <summary>
    /// RaiseException raises a structured exception with the given code and flags. GetArrayElement
    /// and RaiseStructuredException call it with an argument count of 0 and a null argument array.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void RaiseException(uint p0, uint p1, uint p2, uint* p3);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern uint GetLastError();
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void InitializeCriticalSection(_RTL_CRITICAL_SECTION* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);
    /// <summary>
    /// SysStringByteLen gives a BSTR's length in bytes, not characters. CopyBstr and CopyBstrValue
    /// pass it to SysAllocStringByteLen to duplicate the exact byte count.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint SysStringByteLen(ushort* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe ushort* SysAllocStringByteLen(sbyte* p0, uint p1);
    /// <summary>
    /// VariantCopy clears the destination before copying, so the destination must already hold a
    /// valid variant type. CopyVariant zeroes that type first for this reason.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern uint GetVersion();
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int lstrcmpiA(sbyte* p0, sbyte* p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe ushort* wcscpy(ushort* p0, ushort* p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe sbyte* CharLowerA(sbyte* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe sbyte* CharUpperA(sbyte* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int UnregisterClassA(sbyte* p0, HINSTANCE__* p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int CompareStringA(uint p0, uint p1, sbyte* p2, int p3, sbyte* p4, int p5);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint GetEnvironmentVariableA(sbyte* p0, sbyte* p1, uint p2);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int GetStringTypeExA(uint p0, uint p1, sbyte* p2, int p3, ushort* p4);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern void ye();
    /// <summary>
    /// Counts the bytes whose value is 192 or more. For {0x41, 0xC4, 0xFF} the result is 2, and an
    /// empty array gives 0 because the loop never runs. StringToByteArray uses the same 192
    /// threshold to size its output.
    /// </summary>
    public static int CountUmlauts(byte[] buffer) {
      int i = 0;
      int n = buffer.Length;
      int j = 0;
      i = 0;
      if (i < n) {
        do {
          if (buffer[i] >= 192) {
            j = j + 1;
          }
          i = i + 1;
        } while (i < n);
      }
      return j;
    }
    /// <summary>
    /// Reads two bytes as a big-endian unsigned value, with the byte at offset as the high byte.
    /// For {0x12, 0x34} at offset 0 the result is 0x12 * 256 + 0x34 = 4660. The result is always in
    /// 0..65535, and offset + 1 must lie inside the array.
    /// </summary>
    public static int ByteArrayToInt16(byte[] buffer, int offset) {
      return buffer[(offset + 1)] + (buffer[offset] * 256);
    }
    /// <summary>
    /// Reads four bytes big-endian in 32-bit arithmetic, so {0x00, 0x00, 0x01, 0x02} gives 258.
    /// When the first byte is 128 or more, the product passes int range and wraps in the default
    /// unchecked context. The result is then negative, with the same bits a signed 32-bit read
    /// gives.
    /// </summary>
    public static int ByteArrayToInt32(byte[] buffer, int offset) {
      return ((((buffer[(offset + 1)] + (buffer[offset] * 256)) * 256) + buffer[(offset + 2)]) * 256) + buffer[(offset + 3)];
    }
    /// <summary>
    /// Uses the same big-endian layout over eight bytes, with each step in long arithmetic through
    /// the 256L constants. A first byte of 128 or more gives a negative long.
    /// </summary>
    public static long ByteArrayToInt64(byte[] buffer, int offset) {
      return (((((((buffer[(offset + 1)] + (buffer[offset] * 256L)) * 256L + buffer[(offset + 2)]) * 256L + buffer[(offset + 3)]) * 256L + buffer[(offset + 4)]) * 256L + buffer[(offset + 5)]) * 256L + buffer[(offset + 6)]) * 256L) + buffer[(offset + 7)];
    }
    /// <summary>
    /// Writes the low 16 bits of val big-endian at offset and returns the array it wrote to. With a
    /// null buffer a fresh 2-byte array is used, so offset must then be 0. Higher bits of val are
    /// dropped: 0x12345 writes {0x23, 0x45}.
    /// </summary>
    public static byte[] Int16ToByteArray(int val, byte[] buffer, int offset) {
      if (buffer == null) {
        byte[] newBuffer = new byte[2];
        newBuffer.Initialize();
        buffer = newBuffer;
      }
      buffer[(offset + 1)] = (byte)val;
      buffer[offset] = (byte)(val >> 8);
      return buffer;
    }
    /// <summary>
    /// Big-endian write of all four bytes, the inverse of ByteArrayToInt32. A null buffer is
    /// replaced by a new 4-byte array, so offset must then be 0. For val = 258 the bytes are {0, 0,
    /// 1, 2}, and -1 gives {255, 255, 255, 255}.
    /// </summary>
    public static byte[] Int32ToByteArray(int val, byte[] buffer, int offset) {
      if (buffer == null) {
        byte[] newBuffer = new byte[4];
        newBuffer.Initialize();
        buffer = newBuffer;
      }
      buffer[(offset + 3)] = (byte)val;
      buffer[(offset + 2)] = (byte)(val >> 8);
      buffer[(offset + 1)] = (byte)(val >> 16);
      buffer[offset] = (byte)((val >> 24) & 255);
      return buffer;
    }
    /// <summary>
    /// Big-endian write of eight bytes, the inverse of ByteArrayToInt64. A null buffer becomes a
    /// new 8-byte array, so offset must then be 0.
    /// </summary>
    public static byte[] Int64ToByteArray(long val, byte[] buffer, int offset) {
      if (buffer == null) {
        byte[] newBuffer = new byte[8];
        newBuffer.Initialize();
        buffer = newBuffer;
      }
      buffer[(offset + 7)] = (byte)val;
      buffer[(offset + 6)] = (byte)(val >> 8);
      buffer[(offset + 5)] = (byte)(val >> 16);
      buffer[(offset + 4)] = (byte)(val >> 24);
      buffer[(offset + 3)] = (byte)(val >> 32);
      buffer[(offset + 2)] = (byte)(val >> 40);
      buffer[(offset + 1)] = (byte)(val >> 48);
      // Shifting as ulong makes the top-byte shift logical. The byte cast keeps the low 8 bits
      // either way, so -1 still yields 0xFF here.
      buffer[offset] = (byte)((ulong)val >> 56);
      return buffer;
    }
    /// <summary>
    /// Builds a string by taking each byte as a char code. A byte of 195 is instead merged with the
    /// byte after it into one char whose code is that byte plus 64. A first pass counts the 195
    /// bytes so the char array is exactly n - k long. Example: {0x41, 0xC3, 0xA4} gives k = 1 and
    /// an array of 2, holding 'A' then char 0xA4 + 64 = 0xE4.
    /// </summary>
    public static string ByteArrayToString(byte[] buffer) {
      int i = 0;
      int n = buffer.Length;
      int j = 0;
      int k = 0;
      j = 0;
      if (j < n) {
        do {
          if (buffer[j] == 195) {
            k = k + 1;
          }
          j = j + 1;
        } while (j < n);
      }
      char[] ca = new char[n - k];
      ca.Initialize();
      int l = 0;
      i = 0;
      if (i < n) {
        do {
          byte val = buffer[i];
          ca[l] = (char)val;
          // A 195 byte consumes the next byte as well, so i advances by two while l advances by
          // one. A 195 in the last position makes buffer[i] read past the end, which throws
          // IndexOutOfRangeException.
          if (val == 195) {
            i = i + 1;
            ca[l] = (char)(buffer[i] + 64);
          }
          i = i + 1;
          l = l + 1;
        } while (i < n);
      }
      return new string(ca);
    }
    /// <summary>
    /// Reverses ByteArrayToString for chars whose low byte is 192 or more. Each such char becomes
    /// the pair 195 and (low byte + 192) mod 256, which equals the low byte minus 64; any other
    /// char becomes its low byte alone. The first pass counts these chars so the result is exactly
    /// n + k bytes. Example: "Aä" has 'ä' = 228, so k = 1 and the 3 bytes are 0x41, 195, then (228
    /// + 192) mod 256 = 164.
    /// </summary>
    public static byte[] StringToByteArray(string str) {
      int i = 0;
      byte[] result;
      int n = str.Length;
      byte val;
      int j = 0;
      int k = 0;
      j = 0;
      if (j < n) {
        do {
          // Only the low 8 bits of each char are tested and written, so chars above 255 are
          // handled by their low byte. For example, char 0x0141 is treated as 0x41.
          if (((byte)(str[j])) >= 192) {
            k = k + 1;
          }
          j = j + 1;
        } while (j < n);
      }
      result = new byte[k + n];
      result.Initialize();
      i = 0;
      j = 0;
      if (j < n) {
        do {
          val = (byte)(str[j]);
          result[i] = val;
          if (val >= 192) {
            result[i] = 195;
            i = i + 1;
            result[i] = (byte)(val + 192);
          }
          j = j + 1;
          i = i + 1;
        } while (j < n);
      }
      return result;
    }
    /// <summary>
    /// An ATL.m value begins with its character pointer, so reading the first pointer-sized field
    /// yields the text. ToStringPointer reads the same field.
    /// </summary>
    public static unsafe sbyte* GetString(ATL.m* h) {
      return *(sbyte**)h;
    }
    /// <summary>
    /// Uses the same test as PrepareWrite. The buffer goes through PrepareWrite2 when its allocated
    /// length at header offset 8 is below nMinBufferLength, or its count at offset 12 is above 1.
    /// The pointer is read again afterward because that call may move the text.
    /// </summary>
    public static unsafe sbyte* GetBuffer(ATL.m* h, int nMinBufferLength) {
      ATL.CStringData* pData = GetData(h);
      if ((*(int*)((byte*)pData + 8) < nMinBufferLength) || (*(int*)((byte*)pData + 12) > 1))
      {
        PrepareWrite2(h, nMinBufferLength);
      }
      return *(sbyte**)h;
    }
    /// <summary>
    /// The character data starts 16 bytes after the header, so storing pData + 16 ties h to that
    /// header. GetData undoes exactly this offset.
    /// </summary>
    public static unsafe void Attach(ATL.m* h, ATL.CStringData* pData) {
      *(sbyte**)h = (sbyte*)((byte*)pData + 16);
    }
    /// <summary>
    /// Steps back 16 bytes from the character pointer to reach the header. The header offsets read
    /// in this class are 4 for the data length, 8 for the allocated length and 12 for the count.
    /// That count means shared above 1 and locked below 0.
    /// </summary>
    public static unsafe ATL.CStringData* GetData(ATL.m* h) {
      return (ATL.CStringData*)(*(byte**)h - 16);
    }
    /// <summary>
    /// _vscprintf returns the formatted length without the terminator, so a target buffer for
    /// Format needs this count plus one.
    /// </summary>
    public static unsafe int GetFormattedLength(sbyte* pszFormat, sbyte* args) {
      return _vscprintf(pszFormat, args);
    }
    /// <summary>
    /// vsprintf writes with no size limit of its own. pszBuffer must therefore hold at least
    /// GetFormattedLength plus one bytes for the same format and args.
    /// </summary>
    public static unsafe int Format(sbyte* pszBuffer, sbyte* pszFormat, sbyte* args) {
      return vsprintf(pszBuffer, pszFormat, args);
    }
    /// <summary>
    /// Makes the buffer private and large enough for nLength characters before a write. When it
    /// already is both, the current pointer is returned with no allocation.
    /// </summary>
    public static unsafe sbyte* PrepareWrite(ATL.m* h, int nLength) {
      ATL.CStringData* pData = GetData(h);
      if ((*(int*)((byte*)pData + 8) < nLength) || (*(int*)((byte*)pData + 12) > 1))
      {
        PrepareWrite2(h, nLength);
      }
      return *(sbyte**)h;
    }
    /// <summary>
    /// The request is raised to the current length so existing characters are never cut off. A
    /// shared buffer goes through Fork; a private buffer that is too small grows through Reallocate.
    /// </summary>
    public static unsafe void PrepareWrite2(ATL.m* h, int nLength) {
      ATL.CStringData* pData = GetData(h);
      int nLengthAlloc;
      int nDataLength;
      int nLengthRequest;
      nLengthRequest = nLength;
      nDataLength = *(int*)((byte*)pData + 4);
      // The request never drops below the current data length. For example, a call with nLength 0
      // on a 50-character string still asks for 50.
      if (nDataLength > nLengthRequest)
      {
        nLengthRequest = nDataLength;
      }
      // A shared buffer goes to Fork with the raised request whatever its capacity. Writing in
      // place would change the text seen by every other holder of that header.
      if (*(int*)((byte*)pData + 12) > 1)
      {
        Fork(h, nLengthRequest);
      } else {
        nLengthAlloc = *(int*)((byte*)pData + 8);
        if (nLengthAlloc < nLengthRequest)
        {
          int nNewLengthAlloc;
          nNewLengthAlloc = nLengthAlloc;
          // Growth doubles the allocation up to 1024 and adds 1024 beyond that. Alloc 100 with
          // request 150 becomes 200, and alloc 2000 with request 2100 becomes 3024. Alloc 100 with
          // request 500 jumps straight to 500 through the check below.
          if (nNewLengthAlloc > 1024) {
            nNewLengthAlloc = nNewLengthAlloc + 1024;
          } else {
            nNewLengthAlloc = nNewLengthAlloc * 2;
          }
          if (nNewLengthAlloc < nLengthRequest) {
            nNewLengthAlloc = nLengthRequest;
          }
          Reallocate(h, nNewLengthAlloc);
        }
      }
    }
    /// <summary>
    /// Passes E_OUTOFMEMORY to AtlThrow. The same code is used by every allocation failure below.
    /// </summary>
    public static void ThrowOutOfMemory() {
      AtlThrow(-2147024882);
    }
    /// <summary>
    /// True when the count at header offset 12 is above 1. This is the same condition that sends
    /// PrepareWrite2 to Fork instead of Reallocate.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool IsShared(ATL.CStringData* h) {
      return *(int*)((byte*)h + 12) > 1;
    }
    /// <summary>
    /// Returns the address just past the 16-byte header, where Attach points the string.
    /// </summary>
    public static unsafe void* GetStringData(ATL.CStringData* h) {
      return (byte*)h + 16;
    }
    /// <summary>
    /// Stores hr as the first int of the exception object and returns the same pointer, so it works
    /// as an in-place constructor.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    public static unsafe ATL.CAtlException* ConstructException(ATL.CAtlException* h, int hr) {
      *(int*)h = hr;
      return h;
    }
    /// <summary>
    /// Returns 1, success, for every reason code. None of the three arguments is read.
    /// </summary>
    public static unsafe int DllMain(HINSTANCE__* hModule, uint dwReason, void* lpvReserved) {
      return 1;
    }
    /// <summary>
    /// Rounds x to the nearest multiple of y by adding half of y before the truncating division. x
    /// = 7, y = 4 gives (2 + 7) / 4 * 4 = 8; x = 5, y = 4 gives 4; the tie x = 6, y = 4 rounds up
    /// to 8. A y of 0 returns x unchanged and so never divides by zero.
    /// </summary>
    public static int RoundToMultiple(int x, int y) {
      return (y == 0)? x : (((y / 2) + x) / y) * y;
    }
    public static uint GetDefaultValue() {
      return 3;
    }
    /// <summary>
    /// The pointer travels through a 32-bit int, so the exchange is atomic and exact only where
    /// pointers are 4 bytes. The previous pointer is returned.
    /// </summary>
    public static unsafe void* InterlockedExchangePointer(void** pp, void* pNew) {
      return (void*)InterlockedExchange((int*)pp, (int)pNew);
    }
    /// <summary>
    /// A negative count at header offset 12 marks the buffer locked. IsShared tests the same field
    /// for values above 1, so a locked buffer is never reported as shared.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool IsLocked(ATL.CStringData* h) {
      return *(int*)((byte*)h + 12) < 0;
    }
    /// <summary>
    /// Walks the first five pointer slots of pData in order and skips null ones. It returns the
    /// first entry for tag that any slot holds, or null when none does. An entry present in several
    /// slots is always found in the lowest one.
    /// </summary>
    public static unsafe _ExifEntry* FindExifEntry(_ExifData* pData, int tag) {
      _ExifContent* exifDir;
      int i = 0;
      do {
        exifDir = ((_ExifContent**)pData)[i];
        if (exifDir != null) {
          _ExifEntry* val = exif_content_get_entry(exifDir, tag);
          if (val != null) {
            return val;
          }
        }
        i = i + 1;
      } while (i < 5);
      return null;
    }
    /// <summary>
    /// Builds a byte string from 16-bit units by keeping each unit's high byte, so units 0x4100,
    /// 0x4200, 0 give "AB" and a terminator. Copying stops at a zero unit or at 205, 52480 or
    /// 52685, and the terminator is always written. lpa therefore needs one byte per copied unit
    /// plus one, since only those stop values bound the loop. Returns lpa.
    /// </summary>
    public static unsafe sbyte* BEW2LEAHelper(sbyte* lpa, ushort* lpw, int nChars, uint acp) {
      sbyte* lpaOut = lpa;
      ushort* lpwIn = lpw;
      ushort ch = *(lpwIn);
      while ((ch != 0) && (ch != 205) && (ch != 52480) && (ch != 52685)) {
        *(lpaOut) = (sbyte)(ch >> 8);
        lpaOut = lpaOut + 1;
        lpwIn = lpwIn + 1;
        ch = *(lpwIn);
      }
      *(lpaOut) = 0;
      return lpa;
    }
    /// <summary>
    /// A null pszSrc is passed on with length 0, so strlen is never called on null. Returns h so
    /// assignments can be chained.
    /// </summary>
    public static unsafe ATL.c* AssignString(ATL.c* h, sbyte* pszSrc) {
      int nSrcLen;
      if (pszSrc == null)
      {
        nSrcLen = 0;
      } else {
        nSrcLen = (int)strlen(pszSrc);
      }
      SetStringOfLength((ATL.m*)h, pszSrc, nSrcLen);
      return h;
    }
    /// <summary>
    /// Compares h's text with psz case-insensitively through _mbsicmp, which treats multibyte
    /// characters of the current code page as units. A negative result means h's text sorts first,
    /// and 0 means equal ignoring case.
    /// </summary>
    public static unsafe int CompareNoCase(ATL.c* h, sbyte* psz) {
      return _mbsicmp(*(byte**)h, (byte*)psz);
    }
    /// <summary>
    /// Takes the same steps as AssignString, on an ATL.m handle.
    /// </summary>
    public static unsafe ATL.m* AssignSimpleString(ATL.m* h, sbyte* pszSrc) {
      int nSrcLen;
      if (pszSrc == null)
      {
        nSrcLen = 0;
      } else {
        nSrcLen = (int)strlen(pszSrc);
      }
      SetStringOfLength(h, pszSrc, nSrcLen);
      return h;
    }
    public static unsafe sbyte* ToStringPointer(ATL.m* h) {
      return *(sbyte**)h;
    }
    /// <summary>
    /// Applies the same comparison as CompareNoCase to two plain pointers.
    /// </summary>
    public static unsafe int CompareStringNoCase(sbyte* pszA, sbyte* pszB) {
      return _mbsicmp((byte*)pszA, (byte*)pszB);
    }
    /// <summary>
    /// Takes the same null-to-zero-length step as AssignString but returns nothing.
    /// </summary>
    public static unsafe void SetString(ATL.m* h, sbyte* pszSrc) {
      int nSrcLen;
      if (pszSrc == null)
      {
        nSrcLen = 0;
      } else {
        nSrcLen = (int)strlen(pszSrc);
      }
      SetStringOfLength(h, pszSrc, nSrcLen);
    }
    /// <summary>
    /// Null counts as 0, the same rule the assignment methods apply before SetStringOfLength.
    /// </summary>
    public static unsafe int SafeStringLength(sbyte* psz) {
      if (psz == null)
      {
        return 0;
      }
      return (int)strlen(psz);
    }
    /// <summary>
    /// memmove copies correctly even when source and destination overlap. nChars counts one-byte
    /// chars, so it is also the byte count. It must not be negative, because the uint cast turns a
    /// negative count into a huge size.
    /// </summary>
    public static unsafe void CopyCharsOverlapped(sbyte* pchDest, sbyte* pchSrc, int nChars) {
      memmove(pchDest, pchSrc, (uint)(nChars));
    }
    /// <summary>
    /// Each InitializeComPtr overload nulls the wrapper's single pointer field. The matching null
    /// tests, such as IsEditorNull or IsHeaderInfoNull, then report empty until a pointer is
    /// stored.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    public static unsafe ATL.bl* InitializeComPtr(ATL.bl* h) {
      *(void**)h = null;
      return h;
    }
    /// <summary>
    /// Returns the wrapper's own address typed as the slot it contains. This fits out-parameters
    /// such as WMCreateEditor's IWMMetadataEditor**, which write straight into the wrapper.
    /// </summary>
    public static unsafe IWMMetadataEditor** GetEditorAddress(ATL.bm* h) {
      return (IWMMetadataEditor**)h;
    }
    /// <summary>
    /// Only reads the stored pointer; no reference count is changed here.
    /// </summary>
    public static unsafe ATL.bo* GetEditorWithoutAddRef(ATL.bm* h) {
      return *(ATL.bo**)h;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool IsEditorNull(ATL.bm* h) {
      return *(void**)h == null;
    }
    [System.Runtime.CompilerServices.SpecialName()]
    public static unsafe ATL.bk* InitializeComPtr(ATL.bk* h) {
      *(void**)h = null;
      return h;
    }
    /// <summary>
    /// Reads the header-info pointer the same way, without any reference count change.
    /// </summary>
    public static unsafe IWMHeaderInfo3* GetHeaderInfo(ATL.bn* h) {
      return *(IWMHeaderInfo3**)h;
    }
    /// <summary>
    /// Returns the slot address so a call can write an IWMHeaderInfo3 pointer directly into the
    /// wrapper.
    /// </summary>
    public static unsafe IWMHeaderInfo3** GetHeaderInfoAddress(ATL.bn* h) {
      return (IWMHeaderInfo3**)h;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool IsHeaderInfoNull(ATL.bn* h) {
      return *(void**)h == null;
    }
    [System.Runtime.CompilerServices.SpecialName()]
    public static unsafe ATL.bm* InitializeComPtr(ATL.bm* h) {
      *(void**)h = null;
      return h;
    }
    [System.Runtime.CompilerServices.SpecialName()]
    public static unsafe ATL.bn* InitializeComPtr(ATL.bn* h) {
      *(void**)h = null;
      return h;
    }
    /// <summary>
    /// Blocks from here come from the C runtime heap and are returned through FreeMemory, which
    /// calls free.
    /// </summary>
    public static unsafe void* AllocateMemory(uint nBytes) {
      return malloc(nBytes);
    }
    public static unsafe void FreeMemory(void* p) {
      free(p);
    }
    /// <summary>
    /// Raises with an argument count of 0 and a null array, so only the code and flags reach a
    /// handler.
    /// </summary>
    public static unsafe void RaiseStructuredException(uint dwExceptionCode, uint dwExceptionFlags) {
      RaiseException(dwExceptionCode, dwExceptionFlags, 0, null);
    }
    /// <summary>
    /// Converts the thread's last Win32 error into an HRESULT before throwing. Values that are 0 or
    /// negative when read as int are passed unchanged. Positive codes keep their low 16 bits and
    /// have 0x80070000 ORed in, so error 5 becomes 0x80070005.
    /// </summary>
    public static void ThrowLastWin32() {
      uint dwErr = GetLastError();
      uint hr;
      if (((int)dwErr) <= 0) {
        hr = dwErr;
      } else {
        hr = (dwErr & 65535) | 2147942400u;
      }
      AtlThrow((int)hr);
    }
    /// <summary>
    /// Returns 0 on success. A structured exception raised by InitializeCriticalSection is caught
    /// and translated. Code -1073741801 (0xC0000017) becomes E_OUTOFMEMORY, and any other code
    /// becomes -2147467259 (0x80004005).
    /// </summary>
    public static unsafe int InitializeCriticalSectionSafe(ATL.CComCriticalSection* h) {
      int hr = 0;
      try {
        InitializeCriticalSection((_RTL_CRITICAL_SECTION*)h);
      } catch {
        if (System.Runtime.InteropServices.Marshal.GetExceptionCode() == -1073741801)
        {
          hr = -2147024882;
        } else {
          hr = -2147467259;
        }
      }
      return hr;
    }
    /// <summary>
    /// Always returns 0, since DeleteCriticalSection reports nothing to check.
    /// </summary>
    public static unsafe int DeleteCriticalSectionSafe(ATL.CComCriticalSection* h) {
      DeleteCriticalSection((_RTL_CRITICAL_SECTION*)h);
      return 0;
    }
    /// <summary>
    /// Reads the instance handle stored at offset 4 of the module object.
    /// </summary>
    public static unsafe HINSTANCE__* GetModuleInstance(ATL.CAtlBaseModule* h) {
      return *(HINSTANCE__**)((byte*)h + 4);
    }
    /// <summary>
    /// Duplicates src's BSTR by byte length, so embedded zeros and an odd byte count survive the
    /// copy. A null source gives a null copy with no throw. If allocation fails for a non-null
    /// source, h is set to null first and then E_OUTOFMEMORY is thrown.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    public static unsafe ATL.CComBSTR* CopyBstr(ATL.CComBSTR* h, ATL.CComBSTR* src) {
      ushort* pbstrSrc = *(ushort**)src;
      ushort* bstrResult;
      if (pbstrSrc == null)
      {
        bstrResult = null;
      } else {
        bstrResult = SysAllocStringByteLen((sbyte*)pbstrSrc, SysStringByteLen(pbstrSrc));
      }
      *(ushort**)h = bstrResult;
      if ((pbstrSrc != null) && (bstrResult == null))
      {
        AtlThrow(-2147024882);
      }
      return h;
    }
    /// <summary>
    /// Returns a fresh copy that the caller owns and frees with SysFreeString. A null input gives
    /// null, and so does an allocation failure, with no throw, unlike CopyBstr.
    /// </summary>
    public static unsafe ushort* CopyBstrValue(ATL.CComBSTR* h) {
      ushort* bstr = *(ushort**)h;
      if (bstr == null)
      {
        return null;
      }
      return SysAllocStringByteLen((sbyte*)bstr, SysStringByteLen(bstr));
    }
    /// <summary>
    /// True when no BSTR is held.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool IsBstrNull(ATL.CComBSTR* h) {
      return *(void**)h == null;
    }
    /// <summary>
    /// Sets the variant type to 0 before VariantCopy so the copy does not try to clear leftover
    /// memory. On failure the variant becomes type 10, with the failing HRESULT stored at offset 8.
    /// The error therefore travels in the value and no exception is thrown.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    public static unsafe ATL.CComVariant* CopyVariant(ATL.CComVariant* h, ATL.CComVariant* varSrc) {
      *(short*)h = 0;
      int hr = VariantCopy((tagVARIANT*)h, (tagVARIANT*)varSrc);
      if (hr < 0)
      {
        *(short*)h = 10;
        *(int*)((byte*)h + 8) = hr;
      }
      return h;
    }
    /// <summary>
    /// Returns the HRESULT to the caller, and h is left as VariantCopy left it. It does not mark a
    /// failure in the variant as CopyVariant and InternalCopyVariant do.
    /// </summary>
    public static unsafe int CopyVariantFrom(ATL.CComVariant* h, tagVARIANT* pSrc) {
      return VariantCopy((tagVARIANT*)h, pSrc);
    }
    /// <summary>
    /// h must already hold a valid variant, since its type is not reset before VariantCopy clears
    /// it. A failure is stored as type 10 with the HRESULT at offset 8, the same as in CopyVariant.
    /// </summary>
    public static unsafe void InternalCopyVariant(ATL.CComVariant* h, tagVARIANT* pSrc) {
      int hr = VariantCopy((tagVARIANT*)h, pSrc);
      if (hr < 0)
      {
        *(short*)h = 10;
        *(int*)((byte*)h + 8) = hr;
      }
    }
    /// <summary>
    /// Moves ownership: p takes h's handle and h is set to null, so only p holds it afterward. A
    /// handle that p held before is overwritten without being closed.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    public static unsafe ATL.CHandle* MoveHandle(ATL.CHandle* p, ATL.CHandle* h) {
      *(void**)p = null;
      void* hTemp = *(void**)h;
      *(void**)h = null;
      *(void**)p = hTemp;
      return p;
    }
    /// <summary>
    /// Stores h as it is; a handle already held is overwritten without being closed.
    /// </summary>
    public static unsafe void AttachHandle(ATL.CHandle* p, void* h) {
      *(void**)p = h;
    }
    /// <summary>
    /// Hands the handle to the caller and leaves the wrapper null, so the wrapper no longer owns
    /// it.
    /// </summary>
    public static unsafe void* DetachHandle(ATL.CHandle* h) {
      void* hTemp = *(void**)h;
      *(void**)h = null;
      return hTemp;
    }
    /// <summary>
    /// The array at offset 32 has the same layout as ATL.cn: a data pointer, the count at +4 and
    /// the allocated count at +8. The data is freed once and its pointer nulled. A second call
    /// finds null and only zeroes the counts.
    /// </summary>
    public static unsafe void ClearWindowClassAtoms(ATL._ATL_WIN_MODULE70* h) {
      byte* atoms = (byte*)h + 32;
      void* data = *(void**)atoms;
      if (data != null) {
        free(data);
        *(void**)atoms = null;
      }
      *(int*)(atoms + 4) = 0;
      *(int*)(atoms + 8) = 0;
    }
    /// <summary>
    /// Follows the same move pattern as MoveHandle for a registry key: key ends up null and h owns
    /// the HKEY.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    public static unsafe ATL.CRegKey* MoveRegKey(ATL.CRegKey* h, ATL.CRegKey* key) {
      *(HKEY__**)h = null;
      HKEY__* hTemp = *(HKEY__**)key;
      *(HKEY__**)key = null;
      *(HKEY__**)h = hTemp;
      return h;
    }
    /// <summary>
    /// Returns the key and nulls the wrapper, so ownership passes to the caller.
    /// </summary>
    public static unsafe HKEY__* DetachRegKey(ATL.CRegKey* h) {
      HKEY__* hKey = *(HKEY__**)h;
      *(HKEY__**)h = null;
      return hKey;
    }
    public static unsafe void AttachRegKey(ATL.CRegKey* h, HKEY__* hKey) {
      *(HKEY__**)h = hKey;
    }
    /// <summary>
    /// Returns -2147024809 (E_INVALIDARG) when pWinModule is null or its first int is not 44.
    /// Otherwise it zeroes the int at offset 28 and initializes the critical section at offset 4.
    /// It returns that HRESULT, which is 0 on success.
    /// </summary>
    public static unsafe int InitializeWinModule(ATL._ATL_WIN_MODULE70* pWinModule) {
      if (pWinModule == null)
      {
        return -2147024809;
      }
      if (*(int*)pWinModule != 44)
      {
        return -2147024809;
      }
      *(int*)((byte*)pWinModule + 28) = 0;
      return InitializeCriticalSectionSafe((ATL.CComCriticalSection*)((byte*)pWinModule + 4));
    }
    /// <summary>
    /// GetVersion is read only on the first call, with bit 0 of thunkInitFlags marking that isWin9x
    /// is filled in. A set high bit in GetVersion picks the Win9x routine and a clear bit the NT
    /// routine. The thunk is swapped with a 32-bit interlocked exchange, so pointers must be 4 bytes.
    /// </summary>
    public static unsafe void SelectThunk(void** ppThunk, void* pfnWin9x, void* pfnNT) {
      if ((thunkInitFlags & 1) == 0)
      {
        thunkInitFlags = thunkInitFlags | 1;
        isWin9x = ((GetVersion() >> 31) & 1) != 0;
      }
      void* pfn;
      if (isWin9x)
      {
        pfn = pfnWin9x;
      } else {
        pfn = pfnNT;
      }
      // InterlockedExchange makes the swap atomic. A thread calling through *ppThunk at the same
      // moment sees either the old or the new function pointer.
      InterlockedExchange((int*)ppThunk, (int)pfn);
    }
    /// <summary>
    /// A null head means the buffer list is empty.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    public static unsafe ATL._ATL_SAFE_ALLOCA_IMPL.br* InitializeBufferManager(ATL._ATL_SAFE_ALLOCA_IMPL.br* h) {
      *(void**)h = null;
      return h;
    }
    /// <summary>
    /// Allocates 8 bytes more than requested for a node header whose first field links to the
    /// previous node. The node is pushed onto the head of the list in h, and the address just after
    /// the header is returned. When malloc returns null, null is returned and the list is
    /// unchanged. GetNodeData uses the same 8-byte offset.
    /// </summary>
    public static unsafe void* AllocateBuffer(ATL._ATL_SAFE_ALLOCA_IMPL.br* h, uint nRequestedSize) {
      ATL._ATL_SAFE_ALLOCA_IMPL.br.CAtlSafeAllocBufferNode* pNode = (ATL._ATL_SAFE_ALLOCA_IMPL.br.CAtlSafeAllocBufferNode*)malloc(nRequestedSize + 8);
      if (pNode == null)
      {
        return null;
      }
      *(void**)pNode = *(void**)h;
      *(void**)h = pNode;
      return (byte*)pNode + 8;
    }
    /// <summary>
    /// Starts with a null pointer. ReleaseTempBuffer then passes that null to free, which ignores
    /// it.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    public static unsafe ATL.bv* InitializeTempBuffer(ATL.bv* h) {
      *(void**)h = null;
      return h;
    }
    /// <summary>
    /// Inline storage begins at offset 4 of h. Only a pointer elsewhere is freed, so the inline
    /// storage never reaches free.
    /// </summary>
    public static unsafe void ReleaseTempBuffer(ATL.bv* h) {
      if (*(byte**)h != (byte*)h + 4)
      {
        FreeTempHeap(h);
      }
    }
    public static unsafe sbyte* GetTempBuffer(ATL.bv* h) {
      return *(sbyte**)h;
    }
    /// <summary>
    /// Up to 128 requested elements use the inline storage at h + 4, and more go to the heap
    /// through AllocateTempHeap. So 100 gives h + 4 and 200 gives a malloc block. The count is
    /// passed on as a byte count, so each element is one byte.
    /// </summary>
    public static unsafe sbyte* AllocateTempBufferElements(ATL.bv* h, uint nElements) {
      if (nElements > 128)
      {
        AllocateTempHeap(h, nElements);
      } else {
        *(sbyte**)h = (sbyte*)((byte*)h + 4);
      }
      return *(sbyte**)h;
    }
    /// <summary>
    /// Starts empty: null data, size 0 and allocated count 0.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    public static unsafe ATL.cn* InitializeSimpleArray(ATL.cn* h) {
      *(int*)((byte*)h + 0) = 0;
      *(int*)((byte*)h + 4) = 0;
      *(int*)((byte*)h + 8) = 0;
      return h;
    }
    /// <summary>
    /// Frees the data and zeroes both counts. A repeated call only zeroes the counts, because the
    /// pointer is already null.
    /// </summary>
    public static unsafe void DestroySimpleArray(ATL.cn* h) {
      void* data = *(void**)h;
      if (data != null) {
        free(data);
        *(void**)h = null;
      }
      *(int*)((byte*)h + 4) = 0;
      *(int*)((byte*)h + 8) = 0;
    }
    /// <summary>
    /// The element count is the int at offset 4.
    /// </summary>
    public static unsafe int GetArraySize(ATL.cn* h) {
      return *(int*)((byte*)h + 4);
    }
    /// <summary>
    /// Takes the same steps as DestroySimpleArray, leaving the array empty and reusable.
    /// </summary>
    public static unsafe void RemoveAllElements(ATL.cn* h) {
      void* data = *(void**)h;
      if (data != null) {
        free(data);
        *(void**)h = null;
      }
      *(int*)((byte*)h + 4) = 0;
      *(int*)((byte*)h + 8) = 0;
    }
    /// <summary>
    /// Returns the address of element nIndex, counted in 2-byte units from the data pointer, when 0
    /// &lt;= nIndex &lt; size. Otherwise it raises 0xC000008C with flag 1, which makes the
    /// exception non-continuable. The return of null is reached only if RaiseException returns.
    /// </summary>
    public static unsafe ushort* GetArrayElement(ATL.cn* h, int nIndex) {
      if ((nIndex >= 0) && (nIndex < *(int*)((byte*)h + 4)))
      {
        return *(ushort**)h + nIndex;
      }
      RaiseException(3221225612, 1, 0, null);
      return null;
    }
    /// <summary>
    /// A pointer equal to the inline storage at h + 4 is kept; any other pointer is a malloc block
    /// from ConvertToMultiByte and is freed.
    /// </summary>
    public static unsafe void ReleaseConvertedString(ATL.cj* h) {
      byte* data = *(byte**)h;
      if (data != (byte*)h + 4) {
        free(data);
      }
    }
    public static unsafe sbyte* GetConvertedString(ATL.cj* h) {
      return *(sbyte**)h;
    }
    /// <summary>
    /// Applies the same 128-byte split as AllocateTempBufferElements, with the count taken directly
    /// as bytes.
    /// </summary>
    public static unsafe sbyte* AllocateTempBufferBytes(ATL.bv* h, uint nBytes) {
      if (nBytes > 128)
      {
        AllocateTempHeap(h, nBytes);
      } else {
        *(sbyte**)h = (sbyte*)((byte*)h + 4);
      }
      return *(sbyte**)h;
    }
    /// <summary>
    /// Frees whatever pointer h holds, so it suits only a heap block; ReleaseTempBuffer checks this
    /// before calling.
    /// </summary>
    public static unsafe void FreeTempHeap(ATL.bv* h) {
      free(*(void**)h);
    }
    /// <summary>
    /// Converts a null-terminated UTF-16 string to code page nCodePage. The byte budget is twice
    /// the char count including the terminator, which allows two bytes per character: "abc" gives 4
    /// chars and 8 bytes. Budgets up to 128 bytes write through the pointer already in h, which
    /// must point at storage of that size. Larger budgets use malloc. A null psz stores null.
    /// </summary>
    public static unsafe void ConvertToMultiByte(ATL.cj* h, ushort* psz, uint nCodePage) {
      if (psz == null)
      {
        *(sbyte**)h = null;
      } else {
        int length;
        int chars;
        chars = lstrlenW(psz) + 1;
        length = chars * 2;
        if (length > 128)
        {
          sbyte* buffer = (sbyte*)malloc((uint)length);
          *(sbyte**)h = buffer;
          // The pointer is stored before the null test, so h holds null when AtlThrow is reached.
          if (buffer == null)
          {
            AtlThrow(-2147024882);
          }
        }
        // chars includes the terminator, so the output is null-terminated. A return of 0 means
        // failure, and the last Win32 error is thrown as an HRESULT.
        if (WideCharToMultiByte(nCodePage, 0, psz, chars, *(sbyte**)h, length, null, null) == 0)
        {
          ThrowLastWin32();
        }
      }
    }
    /// <summary>
    /// Skips the 8-byte node header to the caller's data, matching the address AllocateBuffer
    /// returns.
    /// </summary>
    public static unsafe void* GetNodeData(ATL._ATL_SAFE_ALLOCA_IMPL.br.CAtlSafeAllocBufferNode* h) {
      return (byte*)h + 8;
    }
    /// <summary>
    /// Stores the new heap block in h. When malloc fails, AtlThrow is reached with E_OUTOFMEMORY
    /// before anything is stored.
    /// </summary>
    public static unsafe void AllocateTempHeap(ATL.bv* h, uint nBytes) {
      sbyte* p;
      p = (sbyte*)malloc(nBytes);
      if (p == null)
      {
        AtlThrow(-2147024882);
      }
      *(sbyte**)h = p;
    }
}
