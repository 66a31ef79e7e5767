/*
 * Plays a wave file through the WinMM waveOut functions. WaveFile opens the file, reads its
 * format, opens an output device, reads the sound data into one buffer header, prepares it and
 * queues it. Stop undoes these steps in reverse order, and Dispose calls Stop. WaveOut owns one
 * WaveFile and plays on device 0. WaveOutCaps is a fixed byte buffer that WaveOutGetDevCaps fills
 * and whose properties read fields at set offsets. Failures in opening the file or in WinMM calls
 * come back as MMSYSERR codes.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Runtime;
using Elreno.Spezi.Controls.WinAPI;

namespace Elreno.Spezi.Controls.Sound
{
	/// <summary>
	/// Constants for the waveOut calls; WaveFile.Play passes CALLBACK_WINDOW when it opens the
	/// device.
	/// </summary>
	public class Wave
	{
		public const uint WAVE_MAPPER = 0xffffffff;
		public const uint CALLBACK_WINDOW = 0x00010000;
		public const uint WAVE_INVALIDFORMAT = 0x00000000;      /* invalid format */
		public const uint WAVE_FORMAT_1M08 = 0x00000001;        /* 11.025 kHz, Mono,   8-bit  */
		public const uint WAVE_FORMAT_1S08 = 0x00000002;        /* 11.025 kHz, Stereo, 8-bit  */
		public const uint WAVE_FORMAT_1M16 = 0x00000004;        /* 11.025 kHz, Mono,   16-bit */
		public const uint WAVE_FORMAT_1S16 = 0x00000008;        /* 11.025 kHz, Stereo, 16-bit */
		public const uint WAVE_FORMAT_2M08 = 0x00000010;        /* 22.05  kHz, Mono,   8-bit  */
		public const uint WAVE_FORMAT_2S08 = 0x00000020;        /* 22.05  kHz, Stereo, 8-bit  */
		public const uint WAVE_FORMAT_2M16 = 0x00000040;        /* 22.05  kHz, Mono,   16-bit */
		public const uint WAVE_FORMAT_2S16 = 0x00000080;        /* 22.05  kHz, Stereo, 16-bit */
		public const uint WAVE_FORMAT_4M08 = 0x00000100;        /* 44.1   kHz, Mono,   8-bit  */
		public const uint WAVE_FORMAT_4S08 = 0x00000200;        /* 44.1   kHz, Stereo, 8-bit  */
		public const uint WAVE_FORMAT_4M16 = 0x00000400;        /* 44.1   kHz, Mono,   16-bit */
		public const uint WAVE_FORMAT_4S16 = 0x00000800;        /* 44.1   kHz, Stereo, 16-bit */
	}

	public class WaveFile : IDisposable
	{
		protected int bufferSize = 0;
		protected int numBlocks = 0;
		protected int curBlock = 0;
		protected uint dataLength = 0;

		public bool Done
		{
			// Done is the inverse of isPlaying, which only a successful Play sets and only Stop
			// clears. So Done stays false after the sound ends, until Stop or Dispose runs.
			get { return !isPlaying; }
		}

		public uint Milliseconds
		{
			// Example: 176400 data bytes at 176400 average bytes per second give 1000 ms.
			// waveFormat is null before Play and after Stop.
			get { return 1000 * dataLength / waveFormat.AvgBytesPerSec; }
		}

		protected IntPtr hardWare = IntPtr.Zero;
		protected WaveFormatEx waveFormat = null;
		protected WaveHeader[] waveHeader = null;
		protected BinaryReader reader = null;
		protected bool isPlaying = false;

		public WaveFile()
		{
			waveHeader = new WaveHeader[2];
		}

		public MMSYSERR Play(uint curDevice, string fileName, int bufferSize, ushort volLeft, ushort volRight)
		{
			// A second Play while one is active does nothing and reports success.
			if (isPlaying) return MMSYSERR.NOERROR;
			if (!File.Exists(fileName)) return MMSYSERR.ERROR;

			// The file is opened for reading only, so read-only files and folders work as they are.

			FileStream file;
			try { file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read); }
			catch (Exception)
			{
				return  MMSYSERR.ERROR;
			}

			reader = new BinaryReader(file);
			if (reader == null) return MMSYSERR.ERROR;

			waveFormat = new WaveFormatEx();
			waveFormat.SeekTo(file);
			waveFormat.Read(reader);

			// The device handle is written into hardWare, which every later call on this object
			// uses until Stop closes it.
			MMSYSERR rc = WinMM.WaveOutOpen(ref hardWare, curDevice, waveFormat, IntPtr.Zero, 0u, Wave.CALLBACK_WINDOW);

			if (rc != MMSYSERR.NOERROR) return rc;

			// The first 44 bytes of the file are counted as header, and the rest is taken as the
			// sound data length.
			dataLength = (uint) (reader.BaseStream.Length - 44);

			// 0, or a size whose half is smaller than the sound, means the whole file goes in one
			// buffer, as only that one header is ever queued. Otherwise half the requested size is
			// used, rounded up to whole blocks. Example: 1000 with BlockAlign 4 gives 500, and
			// 1002 with BlockAlign 4 gives 501, rounded to 504.
			if (bufferSize == 0 || bufferSize / 2 < dataLength) this.bufferSize = (int) dataLength;
			else this.bufferSize = bufferSize / 2;

			// Rounding up to BlockAlign keeps the buffer a whole number of sample blocks.
			if (this.bufferSize % waveFormat.BlockAlign != 0)
				this.bufferSize += waveFormat.BlockAlign - this.bufferSize % waveFormat.BlockAlign;

			numBlocks = 1;
			waveHeader[0] = new WaveHeader();
			waveHeader[1] = new WaveHeader();

			rc = ReadBuffer();

			if (rc != MMSYSERR.NOERROR) return rc;

			// With a single block the data is already in the header, so the file is closed
			// straight away.
			if (numBlocks == 1)
			{
				reader.BaseStream.Close();
				reader.Close();
				reader = null;
			}

			SetVolume(volLeft, volRight);

			// Only header 0 is queued; header 1 is created but not filled here.
			rc = WinMM.WaveOutWrite(hardWare, waveHeader[0], (uint) Marshal.SizeOf(waveHeader[0]));

			if (rc != MMSYSERR.NOERROR) return rc;

			// Any earlier return leaves isPlaying false, while the device or file opened so far
			// stays held until Stop runs.
			isPlaying = true;

			return MMSYSERR.NOERROR;
		}

		/// <summary>
		/// Reads at most bufferSize bytes, fewer at the end of the file, into header 0. It then
		/// prepares the header with the device unless its flags show it is already prepared.
		/// </summary>
		protected MMSYSERR ReadBuffer()
		{
			uint thisBufferSize = (uint) bufferSize;
			uint bytesLeft = (uint) (reader.BaseStream.Length - reader.BaseStream.Position);

			if (bufferSize > bytesLeft) thisBufferSize = bytesLeft;

			MMSYSERR rc = waveHeader[0].Read(reader, thisBufferSize);

			if (rc != MMSYSERR.NOERROR) return rc;

			if ((waveHeader[0].dwFlags & 0x00000002 /* WHDR_PREPARED */) == 0) return WinMM.WaveOutPrepareHeader(hardWare, waveHeader[0], (uint) Marshal.SizeOf(waveHeader[0]));
			return MMSYSERR.NOERROR;
		}

		public void Stop()
		{
			// The reset returns queued buffers before the headers are unprepared and freed below;
			// unpreparing a queued header would fail. A file that never opened the device has none.
			if (hardWare != IntPtr.Zero) WinMM.WaveOutReset(hardWare);

			isPlaying = false;

			if (reader != null)
			{
				reader.BaseStream.Close();
				reader.Close();
				reader = null;
			}

			// Each header is locked while it is unprepared and disposed, then set to null so a
			// second Stop skips it.
			for (int i = 0; i < 2; i ++)
			{
				if (waveHeader[i] != null)
				lock (waveHeader[i])
				{
					if (hardWare != IntPtr.Zero)
						WinMM.WaveOutUnprepareHeader(hardWare, waveHeader[i], (uint) Marshal.SizeOf(waveHeader[i]));
					waveHeader[i].Dispose();
					waveHeader[i] = null;
				}
			}

			if (hardWare != IntPtr.Zero) WinMM.WaveOutClose(hardWare);

			// Clearing the handle and the format puts the object back in its pre-Play state, so
			// Stop can run more than once and Play can start again.
			hardWare = IntPtr.Zero;

			waveFormat = null;
			return;
		}

		public MMSYSERR GetVolume(ref ushort volLeft, ref ushort volRight)
		{
			uint		tempvol = 0;
			MMSYSERR	rc;

			rc = WinMM.WaveOutGetVolume(hardWare, ref tempvol);

			if (rc != MMSYSERR.NOERROR) return rc;

			// The device packs the left volume in the low 16 bits and the right volume in the high
			// 16 bits.
			volLeft = (ushort) (tempvol & 0x0000FFFF);
			volRight = (ushort) (tempvol >> 16);

			return MMSYSERR.NOERROR;
		}

		public MMSYSERR SetVolume(ushort volLeft, ushort volRight)
		{
			// Example: left 0xFFFF and right 0x8000 pack to 0x8000FFFF. Before Play the handle is
			// IntPtr.Zero, and that value is what reaches WinMM.
			uint tempvol = (uint)volLeft & 0xFFFF | ((uint)volRight << 16);
			return WinMM.WaveOutSetVolume(hardWare, tempvol);
		}

		public void Dispose()
		{
			Stop();
		}
	}

	public class WaveOut : IDisposable
	{
		protected WaveFile  waveFile = null;

		public WaveOut()
		{
			waveFile = new WaveFile();
		}

		public uint NumDevices()
		{
			return WinMM.WaveOutGetNumDevs();
		}

		public MMSYSERR GetDeviceName(uint deviceId, ref string prodName)
		{
			MMSYSERR rc;
			WaveOutCaps caps = new WaveOutCaps();

			rc = WinMM.WaveOutGetDevCaps(deviceId, caps, caps.Size);

			if (rc != MMSYSERR.NOERROR) return rc;

			// szPname comes back with all 32 characters, including any trailing NUL characters.
			prodName = caps.szPname;
			return MMSYSERR.NOERROR;
		}

		public bool Done()
		{
			// A missing WaveFile counts as done.
			return waveFile == null || waveFile.Done;
		}

		public uint Milliseconds()
		{
			if (waveFile != null) return waveFile.Milliseconds;
			return 0;
		}

		public MMSYSERR Play(string fileName, int bufferSize, ushort volLeft, ushort volRight)
		{
			if (waveFile != null) return waveFile.Play(0, fileName, bufferSize, volLeft, volRight);
			return MMSYSERR.ERROR;
		}

		public void Dispose()
		{
			if (waveFile != null) waveFile.Dispose();
		}
	}

	public class WaveOutCaps
	{
		public uint Size
		{
			get { return WAVEOUTCAPS_SIZE; }
		}

		/// <summary>
		/// Each property reads the buffer at a fixed byte offset; the buffer holds zeros until
		/// WaveOutGetDevCaps fills it.
		/// </summary>
		public ushort wMid
		{
			get { return BitConverter.ToUInt16(m_data, 0); }
		}

		public ushort wPid
		{
			get { return BitConverter.ToUInt16(m_data, 2); }
		}

		public uint vDriverVersion
		{
			get { return BitConverter.ToUInt32(m_data, 4); }
		}

		public uint dwFormats
		{
			get { return BitConverter.ToUInt32(m_data, 72); }
		}

		public ushort wChannels
		{
			get { return BitConverter.ToUInt16(m_data, 76); }
		}

		public ushort wReserved1
		{
			get { return BitConverter.ToUInt16(m_data, 78); }
		}

		public uint dwSupport
		{
			get { return BitConverter.ToUInt16(m_data, 80); }
		}

		public string szPname
		{
			// Reads 32 UTF-16 code units starting at byte 8.
			get 
			{
				char[] tmp = new char[32];

				for (int i = 0; i < 32; i ++)
					tmp[i] = (char) BitConverter.ToUInt16(m_data, 8 + i*2);
			
				return new string(tmp); 
			}
		}

		private const uint WAVEOUTCAPS_SIZE = 84;

		public const uint WAVECAPS_PITCH = 0x0001;        /* supports pitch control */
		public const uint WAVECAPS_PLAYBACKRATE = 0x0002; /* supports playback rate control */
		public const uint WAVECAPS_VOLUME = 0x0004;		  /* supports volume control */
		public const uint WAVECAPS_LRVOLUME = 0x0008;     /* separate left-right volume control */

		private byte[] m_data = null;

		public WaveOutCaps()
		{
			m_data = new byte[WAVEOUTCAPS_SIZE];
		}

		/// <summary>
		/// This conversion lets an instance be passed as the raw byte array, as GetDeviceName does.
		/// </summary>
		public static implicit operator byte[](WaveOutCaps caps)
		{
			return caps.m_data;
		}
	}
}
