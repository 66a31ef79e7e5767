/*
 * Declares managed views of COM interfaces so .NET code can call a native media component and
 * receive its callbacks. Every interface is ComImport, so none has a managed body. For each call
 * the runtime goes through the COM object's vtable in declaration order, and for the dual
 * interfaces it can also go by DispId through IDispatch. The collections hand items back as
 * IDispatch objects or VARIANTs. Most of them expose enumeration at DispId -4, which a custom
 * marshaler turns into a managed IEnumerator. The event sink and the property page site are
 * callback contracts that the receiving side implements.
 */
namespace Interop.TaldeVel
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	/// <summary>
	/// This is an IUnknown-only interface, so calls bind purely by vtable slot and the three
	/// methods must stay in this order. A managed class implementing it receives each stream as an
	/// IDispatch pointer wrapped in object.
	/// </summary>
	[Guid("C5CBACEC-0E8B-4FA1-9908-7DC9D89BF186"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMediaStreamsEventSink
	{
		/// <summary>
		/// InternalCall marks a member with no managed body, which the runtime's COM call path
		/// supplies. Because PreserveSig is not set, a failing HRESULT from the native side
		/// surfaces as an exception rather than as a return value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnMediaStreamAdded([In, MarshalAs(UnmanagedType.IDispatch)] object p);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnMediaStreamRemoved([In, MarshalAs(UnmanagedType.IDispatch)] object p);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnAllMediaStreamsRemoved();
	}

	/// <summary>
	/// On this dual interface the DispIds must match the native type library, because late-bound
	/// callers dispatch by them, while early-bound calls still use declaration order. Its indexer
	/// uses DispId 2 rather than the default 0. Enumeration is exposed only as the raw _NewEnum
	/// object, so foreach cannot be used on it directly.
	/// </summary>
	[Guid("D2495B18-7E2D-406B-A035-B1EA77303472"), ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
	public interface IObjCollection
	{
		[DispId(1)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
			get;
		}

		[DispId(2)]
		object this[[In] int idx]
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		[DispId(3)]
		object _NewEnum
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
			[return: MarshalAs(UnmanagedType.IUnknown)]
			get;
		}

		/// <summary>
		/// Item is passed in and out: the caller supplies a VARIANT slot, and the native side
		/// writes the found object into it for the given Id.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
		void FindItem([In] int Id, [In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object Item);
		
		[MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
		void Add([In, MarshalAs(UnmanagedType.IDispatch)] object Item);
		
		[MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
		void Remove([In] int Id);
		
		[MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
		void RemoveAll();
	}

	/// <summary>
	/// GetEnumerator at DispId -4, the standard new-enum id, returns IEnumVARIANT natively. The
	/// EnumeratorToEnumVariantMarshaler wraps that as an IEnumerator, which lets foreach walk the
	/// vector.
	/// </summary>
	[Guid("8C9CA6A2-41B1-4896-9784-40F06E40E5E5"), ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
	public interface IObjVector : System.Collections.IEnumerable
	{
		[DispId(1)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
			get;
		}

		/// <summary>
		/// DispId 0 makes the indexer the default member, so late-bound callers can index the
		/// object directly.
		/// </summary>
		[DispId(0)]
		object this[[In] int idx]
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new System.Collections.IEnumerator GetEnumerator();
	}

	/// <summary>
	/// COM interop does not lay out the base interface's vtable for a derived ComImport interface.
	/// So the IObjVector members are redeclared with new, in the same order, before Add and
	/// RemoveAll. Dropping or reordering them would shift every later slot.
	/// </summary>
	[Guid("710818C1-8C1D-4618-AE38-F0A1122FBA6C"), ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
	public interface IObjVectorEdit : IObjVector
	{
		[DispId(1)]
		new int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
			get;
		}

		[DispId(0)]
		new object this[[In] int idx]
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new System.Collections.IEnumerator GetEnumerator();
		
		[MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
		void Add([In, MarshalAs(UnmanagedType.IDispatch)] object pVal);
		
		[MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
		void RemoveAll();
	}

	/// <summary>
	/// The indexer and Stepping return VARIANTs (UnmanagedType.Struct on object), so callers get
	/// boxed values whose type the native side chooses and must cast them accordingly.
	/// </summary>
	[Guid("0CE680EA-D2A2-440A-8253-55B1BD739868"), ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
	public interface IParameterRange : System.Collections.IEnumerable
	{
		[DispId(0)]
		object this[[In] int Index]
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new System.Collections.IEnumerator GetEnumerator();

		[DispId(1)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
			get;
		}

		[DispId(2)]
		object Stepping
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}
	}

	/// <summary>
	/// Index is passed as a VARIANT, so any boxed value reaches the native lookup, and that code
	/// decides which kinds of key it accepts.
	/// </summary>
	[Guid("8D6B6983-61C1-4FA2-BD88-E2665C6D0F5A"), ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
	public interface IParameters : System.Collections.IEnumerable
	{
		[DispId(1)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
			get;
		}

		[DispId(0)]
		IParameter this[[In, MarshalAs(UnmanagedType.Struct)] object Index]
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new System.Collections.IEnumerator GetEnumerator();
	}

	/// <summary>
	/// Name travels as a BSTR in both directions. The marshaler allocates and frees the BSTR around
	/// each call, so managed code only ever sees a string.
	/// </summary>
	[Guid("6975A94E-A8F1-4F06-A8BA-92B9B4FF9B06"), ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
	public interface IProfile
	{
		[DispId(1)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
	}

	[Guid("E7EFAF7C-A03A-4C3B-97A1-3879E3597AB8"), ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
	public interface IProfiles : System.Collections.IEnumerable
	{
		[DispId(1)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
			get;
		}

		[DispId(0)]
		IProfile this[[In, MarshalAs(UnmanagedType.Struct)] object Index]
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new System.Collections.IEnumerator GetEnumerator();
	}

	/// <summary>
	/// This IUnknown-only interface binds its ten methods strictly by vtable position. pRect and
	/// pMsg pass native structs by reference, and bModal is an int used as a Win32 BOOL.
	/// </summary>
	[Guid("B196B28D-BAB4-101A-B69C-00AA00341D07"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IPropertyPage
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetPageSite([In, MarshalAs(UnmanagedType.Interface)] IPropertyPageSite pPageSite);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Activate([In, ComAliasName("Interop.PclePvrControlLib.wireHWND")] int hWndParent, [In] ref tagRECT pRect, [In] int bModal);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Deactivate();
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetPageInfo(out tagPROPPAGEINFO pPageInfo);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetObjects([In] uint cObjects, [In, MarshalAs(UnmanagedType.IUnknown)] ref object ppUnk);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Show([In] uint nCmdShow);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Move([In] ref tagRECT pRect);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IsPageDirty();
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Apply();
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Help([In, MarshalAs(UnmanagedType.LPWStr)] string pszHelpDir);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		void TranslateAccelerator([In] ref tagMSG pMsg);
	}

	/// <summary>
	/// This is the callback side of a page: an object implementing it is handed to
	/// IPropertyPage.SetPageSite, and the page then calls into it for status changes, the locale
	/// and accelerator routing.
	/// </summary>
	[Guid("B196B28C-BAB4-101A-B69C-00AA00341D07"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IPropertyPageSite
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnStatusChange([In] uint dwFlags);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetLocaleID(out uint pLocaleID);
		
		/// <summary>
		/// ppUnk is an out IUnknown that reaches managed code as a plain object wrapping the
		/// container.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetPageContainer([MarshalAs(UnmanagedType.IUnknown)] out object ppUnk);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		void TranslateAccelerator([In] ref tagMSG pMsg);
	}

	/// <summary>
	/// The indexer takes a plain int and returns items already typed as IPropertyPage, so unlike
	/// the IDispatch-based vectors no cast is needed.
	/// </summary>
	[Guid("8C337C86-A3EB-4EDC-B3BF-8CAADA79D9A6"), ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
	public interface IPropertyPages : System.Collections.IEnumerable
	{
		[DispId(1)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
			get;
		}

		[DispId(0)]
		IPropertyPage this[[In] int Index]
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new System.Collections.IEnumerator GetEnumerator();
	}
}
