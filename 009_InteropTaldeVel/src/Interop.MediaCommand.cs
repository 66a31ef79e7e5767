/*
 * Declares COM interfaces for outputs and their audio routing, along with parameters and their
 * change events. Outputs are reached through the IOutputs collection. Each output lists its audio
 * destinations, reports the current one and can switch to another through SetAudioDestination.
 * Parameters carry a VARIANT value, a range, a default and read-only and persistence flags, and
 * IParameterEvents reports accepted or rejected changes by the parameter's string id.
 */
namespace Interop.TaldeVel
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[Guid("41D57A15-0BCB-4F24-9CEB-61B11FF4CFFD"), ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
	public interface IOutput
	{
		[DispId(1000)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1000)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1001)]
		IAudioDestinations AudioDestinations
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1001)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(1003)]
		IAudioDestination CurrentAudioDestination
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1003)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		
		/// <summary>
		/// This method is declared after the DispId 1003 property, and vtable order follows
		/// declaration rather than DispId, so it must stay in this position. Its bool result comes
		/// back as a VARIANT_BOOL retval.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1002)]
		bool SetAudioDestination([In, MarshalAs(UnmanagedType.Interface)] IAudioDestination pAudioDestination);
	}

	[Guid("1BAEFEF3-C88E-4B4E-BA66-6C0B90D0EF2C"), ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
	public interface IOutputs : System.Collections.IEnumerable
	{
		[DispId(1)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
			get;
		}

		[DispId(0)]
		IOutput this[[In, MarshalAs(UnmanagedType.Struct)] object Index]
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
	/// The IOutput members are redeclared in IOutput's order so that they fill the same vtable
	/// slots as the base. Inserting a member before them would misalign every call.
	/// </summary>
	[Guid("69FA24E4-CF70-4EA9-9C7D-9106A1AB0037"), ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
	public interface IMonitorOutput : IOutput
	{
		[DispId(1000)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1000)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1001)]
		new IAudioDestinations AudioDestinations
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1001)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(1003)]
		new IAudioDestination CurrentAudioDestination
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1003)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall), DispId(1002)]
		new bool SetAudioDestination([In, MarshalAs(UnmanagedType.Interface)] IAudioDestination pAudioDestination);
	}

	[Guid("060328FF-D8E0-42DC-BB78-CADFBE3CDF91"), ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
	public interface IParameter
	{
		[DispId(1)]
		string Id
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(2)]
		object Value
		{
			// Value is flagged bindable and default-bind, and its getter and setter both move the
			// value as a VARIANT, so any boxed type can be written and the native side decides
			// what it accepts.
			[MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FBindable | TypeLibFuncFlags.FDefaultBind), DispId(2)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FBindable | TypeLibFuncFlags.FDefaultBind), DispId(2)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}

		[DispId(3)]
		IParameterRange Range
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(4)]
		bool IsReadOnly
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
			get;
		}

		[DispId(5)]
		bool IsPersistent
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
			get;
		}

		[DispId(6)]
		object DefaultValue
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}
	}

	/// <summary>
	/// Both callbacks identify the parameter only by its Id string, so a handler must look the
	/// parameter up again to read its current Value.
	/// </summary>
	[Guid("A6C466F0-B488-4D81-B275-1EFD20FA1D64"), ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
	public interface IParameterEvents
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
		void OnValueChanged([In, MarshalAs(UnmanagedType.BStr)] string Id);
		
		[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
		void OnValueChangeRejected([In, MarshalAs(UnmanagedType.BStr)] string Id);
	}
}
