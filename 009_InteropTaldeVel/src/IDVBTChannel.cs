/*
 * Declares a COM dual interface for a channel whose identifiers and tuning parameters can be read
 * and, for most of them, written back through paired getters and setters. Each getter and its
 * setter share one DispId, because IDispatch tells a property get from a property put by invoke
 * flags rather than by id. Id, Scrambled and SubStreams have only getters. The 100s, 200s and 300s
 * ranges group naming, transport and tuning data, and further settings.
 */
namespace Interop.TaldeVel {
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Declaration order fixes the vtable slots, with the getter before the setter for each
	/// property. Reordering members or their accessors breaks early-bound calls against the native
	/// object.
	/// </summary>
	[ComImport, Guid("DB7796BD-984F-4D95-B79A-AA5BE7C89196"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface IDVBTChannel : IDVBChannel {
		[DispId(100)]
		string Name {
			[DispId(100), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)]
			get;
			// The managed string is marshaled into a BSTR, and [In] limits marshaling to the
			// caller-to-callee direction.
			[DispId(100), MethodImpl(MethodImplOptions.InternalCall)][param: MarshalAs(UnmanagedType.BStr), In]
			set;
		}
		[DispId(101)]
		int Id {
			[DispId(101), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(201)]
		int OriginalNetworkId {
			[DispId(201), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			// Integer setters take their value by copy, so [In] only states the direction COM
			// already uses for these parameters.
			[DispId(201), MethodImpl(MethodImplOptions.InternalCall)][param: In]
			set;
		}
		[DispId(202)]
		int NetworkId {
			[DispId(202), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(202), MethodImpl(MethodImplOptions.InternalCall)][param: In]
			set;
		}
		[DispId(203)]
		int TransportStreamId {
			[DispId(203), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(203), MethodImpl(MethodImplOptions.InternalCall)][param: In]
			set;
		}
		[DispId(204)]
		int ServiceId {
			[DispId(204), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(204), MethodImpl(MethodImplOptions.InternalCall)][param: In]
			set;
		}
		[DispId(205)]
		int CarrierFrequency {
			[DispId(205), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(205), MethodImpl(MethodImplOptions.InternalCall)][param: In]
			set;
		}
		[DispId(206)]
		int InnerFEC {
			[DispId(206), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(206), MethodImpl(MethodImplOptions.InternalCall)][param: In]
			set;
		}
		[DispId(207)]
		int InnerFECRate {
			[DispId(207), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(207), MethodImpl(MethodImplOptions.InternalCall)][param: In]
			set;
		}
		[DispId(208)]
		int Modulation {
			[DispId(208), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(208), MethodImpl(MethodImplOptions.InternalCall)][param: In]
			set;
		}
		[DispId(209)]
		int OuterFEC {
			[DispId(209), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(209), MethodImpl(MethodImplOptions.InternalCall)][param: In]
			set;
		}
		[DispId(210)]
		int OuterFECRate {
			[DispId(210), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(210), MethodImpl(MethodImplOptions.InternalCall)][param: In]
			set;
		}
		[DispId(211)]
		int SymbolRate {
			[DispId(211), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(211), MethodImpl(MethodImplOptions.InternalCall)][param: In]
			set;
		}
		[DispId(212)]
		int PcrPid {
			[DispId(212), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(212), MethodImpl(MethodImplOptions.InternalCall)][param: In]
			set;
		}
		/// <summary>
		/// Scrambled has no setter: the channel reports it and callers cannot change it, unlike the
		/// tuning values around it.
		/// </summary>
		[DispId(213)]
		bool Scrambled {
			[DispId(213), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(214)]
		ISubStreams SubStreams {
			// The native interface pointer comes back wrapped in a runtime callable wrapper typed
			// as ISubStreams.
			[DispId(214), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		/// <summary>
		/// This block reuses the band interface's 300s ids, with Bandwidth through Mode at 300 to
		/// 305. These ids match across the two interfaces, while the 200s ids do not.
		/// </summary>
		[DispId(300)]
		int Bandwidth {
			[DispId(300), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(300), MethodImpl(MethodImplOptions.InternalCall)][param: In]
			set;
		}
		[DispId(301)]
		int Guard {
			[DispId(301), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(301), MethodImpl(MethodImplOptions.InternalCall)][param: In]
			set;
		}
		[DispId(302)]
		int HAlpha {
			[DispId(302), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(302), MethodImpl(MethodImplOptions.InternalCall)][param: In]
			set;
		}
		[DispId(303)]
		int LPInnerFEC {
			[DispId(303), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(303), MethodImpl(MethodImplOptions.InternalCall)][param: In]
			set;
		}
		[DispId(304)]
		int LPInnerFECRate {
			[DispId(304), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(304), MethodImpl(MethodImplOptions.InternalCall)][param: In]
			set;
		}
		[DispId(305)]
		int Mode {
			[DispId(305), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(305), MethodImpl(MethodImplOptions.InternalCall)][param: In]
			set;
		}
	}
}
