/*
 * Declares the base tuner COM dual interface: audio source selection in the 100s, scanning and
 * channel selection in the 200s, and signal readings in the 300s. It derives from ITunerInput.
 * IDVBTTuner repeats these members in the same order, so a change here has to be matched there to
 * keep both vtables aligned.
 */
namespace Interop.TaldeVel {
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("A0CA25AF-F943-48D0-B4F3-1F608E39C65E")]
	public interface IDVBTuner : ITunerInput {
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
		[DispId(102), MethodImpl(MethodImplOptions.InternalCall)]
		bool SetAudioSource([In, MarshalAs(UnmanagedType.Interface)] IAudioSource pAudioSource);
		[DispId(200), MethodImpl(MethodImplOptions.InternalCall)]
		bool StartScan([In, MarshalAs(UnmanagedType.Struct)] object StartBand, [In, MarshalAs(UnmanagedType.Struct)] object pEndBand, [In] tagTuningStrategy Strategy);
		[DispId(201), MethodImpl(MethodImplOptions.InternalCall)]
		bool StopScan();
		/// <summary>
		/// The object is passed by reference in both directions, and after the call the variable
		/// holds whatever interface the native side returned.
		/// </summary>
		[DispId(202), MethodImpl(MethodImplOptions.InternalCall)]
		bool GetScanStatus([In, Out, MarshalAs(UnmanagedType.Interface)] ref IScanInfo pScanInfo);
		/// <summary>
		/// The channel is passed as an IChannel interface pointer, so any object exposing that
		/// interface can be handed in.
		/// </summary>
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
		/// <summary>
		/// The two signal readings are plain getters, and each access calls through to the native
		/// object again rather than returning a cached value.
		/// </summary>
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
	}
}
