/*
 * Exposes a native channel object to managed code as a COM interface whose properties carry a
 * service's name, identifiers, carrier and coding settings, scrambling flag and sub-streams. Each
 * accessor is an InternalCall stub, so the runtime forwards it to the wrapped COM object and no
 * state is held here. Declaration order sets the vtable slot of each accessor, and each DispId
 * sets the identifier that late-bound callers use.
 */
namespace Interop.TaldeVel
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	/// <summary>
	/// If this Guid differs from the native interface identifier, casting a COM object to this
	/// interface throws InvalidCastException.
	/// </summary>
	[Guid("3291D91F-519F-48A8-A571-D238B7616422")]
	[TypeLibType(4288)]
	[ComImport]
	public interface IDVBChannel : IChannel
	{
		/// <summary>
		/// A ComImport interface's vtable comes only from the members it declares, so every slot of
		/// the native interface, including these first ones, must be listed here in native order;
		/// moving one shifts all later calls onto the wrong native method.
		/// </summary>
		[DispId(100)]
		string Name
		{
			// The returned BSTR is copied into a managed string, and the setter passes its value
			// across as a BSTR.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(100)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(100)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(101)]
		int Id
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(101)]
			get;
		}

		[DispId(201)]
		int OriginalNetworkId
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(201)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(201)]
			[param: In]
			set;
		}

		[DispId(202)]
		int NetworkId
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(202)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(202)]
			[param: In]
			set;
		}

		[DispId(203)]
		int TransportStreamId
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(203)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(203)]
			[param: In]
			set;
		}

		[DispId(204)]
		int ServiceId
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(204)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(204)]
			[param: In]
			set;
		}

		[DispId(205)]
		int CarrierFrequency
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(205)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(205)]
			[param: In]
			set;
		}

		[DispId(206)]
		int InnerFEC
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(206)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(206)]
			[param: In]
			set;
		}

		[DispId(207)]
		int InnerFECRate
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(207)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(207)]
			[param: In]
			set;
		}

		[DispId(208)]
		int Modulation
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(208)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(208)]
			[param: In]
			set;
		}

		[DispId(209)]
		int OuterFEC
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(209)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(209)]
			[param: In]
			set;
		}

		[DispId(210)]
		int OuterFECRate
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(210)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(210)]
			[param: In]
			set;
		}

		[DispId(211)]
		int SymbolRate
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(211)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(211)]
			[param: In]
			set;
		}

		[DispId(212)]
		int PcrPid
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(212)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(212)]
			[param: In]
			set;
		}

		/// <summary>
		/// Every tuning field above has a setter, but Scrambled can only be read.
		/// </summary>
		[DispId(213)]
		bool Scrambled
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(213)]
			get;
		}

		[DispId(214)]
		ISubStreams SubStreams
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(214)]
		[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

	}
}
