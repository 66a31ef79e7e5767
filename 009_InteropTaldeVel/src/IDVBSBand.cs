/*
 * Describes a satellite band as a read-only COM interface carrying name, identifier, frequencies,
 * coding parameters, satellite and polarisation. Every property is a getter forwarded to the
 * native object, so band values cannot be changed through it.
 */
namespace Interop.TaldeVel
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	/// <summary>
	/// As with the other interfaces, this Guid must match the native interface identifier or casts
	/// to it fail.
	/// </summary>
	[Guid("F98D5DF3-420C-4C6C-A135-08A7F6BDADD2")]
	[TypeLibType(4288)]
	[ComImport]
	public interface IDVBSBand : IDVBBand
	{
		[DispId(100)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(100)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(101)]
		int Id
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(101)]
			get;
		}

		/// <summary>
		/// DispIds jump to 200 for band data and to 300 for satellite data. Same-named fields such
		/// as InnerFEC use different ids here than on the channel interface, because dispatch ids
		/// are scoped to each interface.
		/// </summary>
		[DispId(200)]
		int MidFrequency
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(200)]
			get;
		}

		[DispId(201)]
		int LowerFrequency
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(201)]
			get;
		}

		[DispId(202)]
		int UpperFrequency
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(202)]
			get;
		}

		[DispId(203)]
		int InnerFEC
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(203)]
			get;
		}

		[DispId(204)]
		int InnerFECRate
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(204)]
			get;
		}

		[DispId(205)]
		int Modulation
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(205)]
			get;
		}

		[DispId(206)]
		int OuterFEC
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(206)]
			get;
		}

		[DispId(207)]
		int OuterFECRate
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(207)]
			get;
		}

		[DispId(208)]
		int SymbolRate
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(208)]
			get;
		}

		[DispId(300)]
		int Satellite
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(300)]
			get;
		}

		[DispId(301)]
		int Polarisation
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(301)]
			get;
		}

	}
}
