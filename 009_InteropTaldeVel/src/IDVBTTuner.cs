/*
 * Declares the COM dual interface for a tuner extended with country code and antenna members. It
 * redeclares every member of IDVBTuner with the same DispIds and in the same order before adding
 * the 400s block. A managed COM interface does not inherit its base's vtable slots, so it must
 * list them itself to keep the native layout.
 */
namespace Interop.TaldeVel {
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[ComImport, Guid("7F13172D-7369-4D17-B581-72663AC21D6F"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface IDVBTTuner : IDVBTuner {
		[DispId(100)]
		string Name {
			[DispId(100), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
		[DispId(101)]
		IAudioSources AudioSources {
			[DispId(101), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		[DispId(103)]
		IAudioSource CurrentAudioSource {
			[DispId(103), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		/// <summary>
		/// SetAudioSource has DispId 102 but sits after CurrentAudioSource at 103. The vtable
		/// follows declaration order, not ids, so this order must stay.
		/// </summary>
		[DispId(102), MethodImpl(MethodImplOptions.InternalCall)]
		bool SetAudioSource([In, MarshalAs(UnmanagedType.Interface)] IAudioSource pAudioSource);
		/// <summary>
		/// Both band arguments are marshaled as VARIANTs, so a caller may pass any boxed value or
		/// COM object that converts to one.
		/// </summary>
		[DispId(200), MethodImpl(MethodImplOptions.InternalCall)]
		bool StartScan([In, MarshalAs(UnmanagedType.Struct)] object StartBand, [In, MarshalAs(UnmanagedType.Struct)] object pEndBand, [In] tagTuningStrategy Strategy);
		[DispId(201), MethodImpl(MethodImplOptions.InternalCall)]
		bool StopScan();
		/// <summary>
		/// The scan info interface is passed in and may be replaced by the callee, so the caller's
		/// variable can refer to a different object afterwards.
		/// </summary>
		[DispId(202), MethodImpl(MethodImplOptions.InternalCall)]
		bool GetScanStatus([In, Out, MarshalAs(UnmanagedType.Interface)] ref IScanInfo pScanInfo);
		[DispId(203), MethodImpl(MethodImplOptions.InternalCall)]
		bool SetChannel([In, MarshalAs(UnmanagedType.Interface)] IChannel pChannel);
		[DispId(204)]
		IBands Bands {
			[DispId(204), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		[DispId(205)]
		IChannelList Channels {
			[DispId(205), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		[DispId(206)]
		IChannel CurrentChannel {
			[DispId(206), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		[DispId(300)]
		ISubStreams SubStreams {
			[DispId(300), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		[DispId(301)]
		int SignalStrength {
			[DispId(301), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(302)]
		int SignalQuality {
			[DispId(302), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(400), MethodImpl(MethodImplOptions.InternalCall)]
		bool SetCountryCode([In] int CountryCode);
		/// <summary>
		/// The int is copied in and copied back out, so the caller's variable holds the native
		/// value after the call.
		/// </summary>
		[DispId(401), MethodImpl(MethodImplOptions.InternalCall)]
		bool GetCountryCode([In, Out] ref int pCountryCode);
		[DispId(402), MethodImpl(MethodImplOptions.InternalCall)]
		bool SetSelfPoweredAntenna([In] bool On);
		[DispId(403)]
		tagDvbtAntennaStatus AntennaStatus {
			[DispId(403), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
	}
}
