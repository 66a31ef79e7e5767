using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Elreno.Spezi.Controls.WinAPI;

namespace Elreno.Spezi.Controls.Sound
{
	/// <summary>
	/// WAVEFORMATEX, read from the "fmt " chunk of a RIFF wave file.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class WaveFormatEx
	{
		public ushort wFormatTag;
		public ushort nChannels;
		public uint nSamplesPerSec;
		public uint nAvgBytesPerSec;
		public ushort nBlockAlign;
		public ushort wBitsPerSample;
		public ushort cbSize;

		public uint AvgBytesPerSec
		{
			get { return nAvgBytesPerSec; }
		}

		public ushort BlockAlign
		{
			get { return nBlockAlign; }
		}

		/// <summary>
		/// Moves the stream to the data of the "fmt " chunk.
		/// </summary>
		public void SeekTo(Stream stream)
		{
			stream.Position = 12;
			SkipToChunk(stream, "fmt ");
		}

		/// <summary>
		/// Reads the format and leaves the reader at the first sample of the "data" chunk.
		/// </summary>
		public void Read(BinaryReader reader)
		{
			long start = reader.BaseStream.Position;
			wFormatTag = reader.ReadUInt16();
			nChannels = reader.ReadUInt16();
			nSamplesPerSec = reader.ReadUInt32();
			nAvgBytesPerSec = reader.ReadUInt32();
			nBlockAlign = reader.ReadUInt16();
			wBitsPerSample = reader.ReadUInt16();
			cbSize = 0;
			reader.BaseStream.Position = start + chunkSize + (chunkSize & 1);
			SkipToChunk(reader.BaseStream, "data");
		}

		private void SkipToChunk(Stream stream, string id)
		{
			byte[] head = new byte[8];
			while (stream.Read(head, 0, 8) == 8)
			{
				chunkSize = BitConverter.ToUInt32(head, 4);
				if (Encoding.ASCII.GetString(head, 0, 4) == id)
					return;
				stream.Position += chunkSize + (chunkSize & 1);
			}
		}

		// After cbSize, so the native side (which reads 18 + cbSize bytes) never sees it.
		private uint chunkSize;
	}

	/// <summary>
	/// WAVEHDR with its sample buffer in unmanaged memory.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class WaveHeader : IDisposable
	{
		public IntPtr lpData;
		public uint dwBufferLength;
		public uint dwBytesRecorded;
		public IntPtr dwUser;
		public uint dwFlags;
		public uint dwLoops;
		public IntPtr lpNext;
		public IntPtr reserved;

		/// <summary>
		/// Reads the next size bytes of samples into the buffer.
		/// </summary>
		public MMSYSERR Read(BinaryReader reader, uint size)
		{
			byte[] data = reader.ReadBytes((int)size);
			if (lpData != IntPtr.Zero)
				Marshal.FreeHGlobal(lpData);
			lpData = Marshal.AllocHGlobal(data.Length);
			Marshal.Copy(data, 0, lpData, data.Length);
			dwBufferLength = (uint)data.Length;
			return (data.Length == size) ? MMSYSERR.NOERROR : MMSYSERR.ERROR;
		}

		public void Dispose()
		{
			if (lpData != IntPtr.Zero)
				Marshal.FreeHGlobal(lpData);
			lpData = IntPtr.Zero;
		}
	}
}
