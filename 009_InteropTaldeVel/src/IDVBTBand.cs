/*
 * Declares a read-only COM dual interface for a band. Every member is a property getter whose body
 * the runtime supplies by calling the native object, either through its vtable slot or through
 * IDispatch using the DispId shown. Ids in the 100s hold naming, the 200s hold tuning parameters
 * and the 300s hold further band settings.
 */
namespace Interop.TaldeVel {
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	/// <summary>
	/// The getters take their vtable slots from declaration order. Moving, adding or removing a
	/// member shifts every later slot, and early-bound calls then reach the wrong native method.
	/// </summary>
	[ComImport, Guid("E4A71B48-711B-4939-98D1-97737EF2E68E"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface IDVBTBand : IDVBBand {
		[DispId(100)]
		string Name {
			// The native value arrives as a BSTR and is converted to a managed string on return.
			[DispId(100), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
		[DispId(101)]
		int Id {
			[DispId(101), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(200)]
		int MidFrequency {
			[DispId(200), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(201)]
		int LowerFrequency {
			[DispId(201), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(202)]
		int UpperFrequency {
			[DispId(202), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		/// <summary>
		/// Same-named properties on the channel interface use other DispIds: InnerFEC is 203 here
		/// but 206 there. Late-bound code must therefore look up ids per interface rather than
		/// reuse them.
		/// </summary>
		[DispId(203)]
		int InnerFEC {
			[DispId(203), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(204)]
		int InnerFECRate {
			[DispId(204), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(205)]
		int Modulation {
			[DispId(205), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(206)]
		int OuterFEC {
			[DispId(206), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(207)]
		int OuterFECRate {
			[DispId(207), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(208)]
		int SymbolRate {
			[DispId(208), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(300)]
		int Bandwidth {
			[DispId(300), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(301)]
		int Guard {
			[DispId(301), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(302)]
		int HAlpha {
			[DispId(302), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(303)]
		int LPInnerFEC {
			[DispId(303), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(304)]
		int LPInnerFECRate {
			[DispId(304), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(305)]
		int Mode {
			[DispId(305), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
	}
}
