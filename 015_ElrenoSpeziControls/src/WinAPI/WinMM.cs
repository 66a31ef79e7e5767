/*
 * Maps the winmm.dll waveOut functions for playing sound buffers and gives their return codes a
 * typed enum. A caller opens a device, prepares each header, writes it, and when done resets,
 * unprepares and closes, with volume read or set on the open handle.
 */
using System;
using System.Runtime.InteropServices;
using Elreno.Spezi.Controls.Sound;

namespace Elreno.Spezi.Controls.WinAPI
{
	/// <summary>
	/// Result codes of the winmm calls.
	/// </summary>
	public enum MMSYSERR : uint
	{
		/// <summary>
		/// Only success and the generic error are named; any other code still arrives as an unnamed
		/// MMSYSERR value.
		/// </summary>
		NOERROR = 0,
		ERROR = 1
	}

	/// <summary>
	/// winmm.dll waveOut entry points.
	/// </summary>
	public class WinMM
	{
		[DllImport("winmm.dll", EntryPoint = "waveOutGetNumDevs")]
		public static extern uint WaveOutGetNumDevs();

		[DllImport("winmm.dll", EntryPoint = "waveOutGetDevCapsW")]
		public static extern MMSYSERR WaveOutGetDevCaps(uint uDeviceID, byte[] pwoc, uint cbwoc);

		[DllImport("winmm.dll", EntryPoint = "waveOutOpen")]
		public static extern MMSYSERR WaveOutOpen(ref IntPtr phwo, uint uDeviceID, WaveFormatEx pwfx, IntPtr dwCallback, uint dwInstance, uint fdwOpen);

		/// <summary>
		/// [In, Out] copies the header back after the call, so fields winmm writes into it reach
		/// the managed object.
		/// </summary>
		[DllImport("winmm.dll", EntryPoint = "waveOutPrepareHeader")]
		public static extern MMSYSERR WaveOutPrepareHeader(IntPtr hwo, [In, Out] WaveHeader pwh, uint cbwh);

		[DllImport("winmm.dll", EntryPoint = "waveOutUnprepareHeader")]
		public static extern MMSYSERR WaveOutUnprepareHeader(IntPtr hwo, [In, Out] WaveHeader pwh, uint cbwh);

		[DllImport("winmm.dll", EntryPoint = "waveOutWrite")]
		public static extern MMSYSERR WaveOutWrite(IntPtr hwo, [In, Out] WaveHeader pwh, uint cbwh);

		[DllImport("winmm.dll", EntryPoint = "waveOutReset")]
		public static extern MMSYSERR WaveOutReset(IntPtr hwo);

		[DllImport("winmm.dll", EntryPoint = "waveOutClose")]
		public static extern MMSYSERR WaveOutClose(IntPtr hwo);

		[DllImport("winmm.dll", EntryPoint = "waveOutGetVolume")]
		public static extern MMSYSERR WaveOutGetVolume(IntPtr hwo, ref uint pdwVolume);

		[DllImport("winmm.dll", EntryPoint = "waveOutSetVolume")]
		public static extern MMSYSERR WaveOutSetVolume(IntPtr hwo, uint dwVolume);
	}
}
