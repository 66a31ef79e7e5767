/*
 * Extends the channel interface with satellite and polarisation settings. The members repeat the
 * channel interface one for one, with the same DispIds, accessors and order. Only after that are
 * the two new properties added, at DispIds 300 and 301, so the native vtable lines up slot for
 * slot. Both new properties have setters here, while the band interface exposes the same two
 * values read-only.
 */
namespace Interop.TaldeVel
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	[Guid("66DA7B4C-BE6A-4832-BF65-7D1914EE7A43")]
	[TypeLibType(4288)]
	[ComImport]
	public interface IDVBSChannel : IDVBChannel
	{
		/// <summary>
		/// These repeated members must stay identical in order and signature to the parent
		/// declarations; a change on one side only would leave one view calling the wrong native
		/// slot.
		/// </summary>
		[DispId(100)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(100)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			// The setter marshals the managed string to a BSTR that is passed in to the native
			// side.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(100)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// Id stays get-only here as well; adding a setter would add a vtable slot and shift every
		/// member after it.
		/// </summary>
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

		[DispId(213)]
		bool Scrambled
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(213)]
			get;
		}

		/// <summary>
		/// The getter returns the sub-stream collection as a wrapped COM interface, and a null
		/// native pointer comes back as null.
		/// </summary>
		[DispId(214)]
		ISubStreams SubStreams
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(214)]
		[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Satellite and Polarisation follow every repeated slot, so any new members can only be
		/// appended after them without disturbing the channel layout.
		/// </summary>
		[DispId(300)]
		int Satellite
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(300)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(300)]
			[param: In]
			set;
		}

		[DispId(301)]
		int Polarisation
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(301)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(301)]
			[param: In]
			set;
		}

	}
}
