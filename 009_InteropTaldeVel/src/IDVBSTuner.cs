/*
 * Declares the satellite tuner COM interface, covering audio source selection, band and channel
 * lists, scanning between two bands, channel selection, signal readings and satellite choice. No
 * method is marked PreserveSig, so a failing HRESULT raises an exception, and each bool result is
 * the native out-value marshaled as VARIANT_BOOL.
 */
namespace Interop.TaldeVel
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	[Guid("CD459213-312E-410E-876E-347EF1A3430C")]
	[TypeLibType(4288)]
	[ComImport]
	public interface IDVBSTuner : IDVBTuner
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
		IAudioSources AudioSources
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(101)]
		[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(103)]
		IAudioSource CurrentAudioSource
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(103)]
		[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// SetAudioSource carries DispId 102 but sits after the DispId 103 property, because slot
		/// order follows the native vtable, not the ids.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(102)]
		bool SetAudioSource([In][MarshalAs(UnmanagedType.Interface)] IAudioSource pAudioSource);
		/// <summary>
		/// Both band arguments are marshaled as VARIANTs, so either a boxed value or a COM object
		/// can be passed.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(200)]
		bool StartScan([In][MarshalAs(UnmanagedType.Struct)] object StartBand, [In][MarshalAs(UnmanagedType.Struct)] object pEndBand, [In] tagTuningStrategy Strategy);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(201)]
		bool StopScan();
		/// <summary>
		/// pScanInfo is passed by reference in both directions, so the native side may replace the
		/// caller's object.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(202)]
		bool GetScanStatus([In, Out][MarshalAs(UnmanagedType.Interface)] ref IScanInfo pScanInfo);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(203)]
		bool SetChannel([In][MarshalAs(UnmanagedType.Interface)] IChannel pChannel);
		[DispId(204)]
		IBands Bands
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(204)]
		[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(205)]
		IChannelList Channels
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(205)]
		[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(206)]
		IChannel CurrentChannel
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(206)]
		[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(300)]
		ISubStreams SubStreams
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(300)]
		[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(301)]
		int SignalStrength
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(301)]
			get;
		}

		[DispId(302)]
		int SignalQuality
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(302)]
			get;
		}

		/// <summary>
		/// Here the satellite is set and read through methods rather than through a property.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(400)]
		void SetSatellite([In] int Satellite);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(401)]
		int GetSatellite();
	}
}
