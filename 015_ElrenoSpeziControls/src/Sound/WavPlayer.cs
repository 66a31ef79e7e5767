/*
 * Keeps one shared player that turns a sound name into a path under LookupFolder and plays it
 * through a WaveOut. An empty name or Mute being set skips playback. Each Play disposes the
 * previous WaveOut before creating the next, so this player sounds one file at a time.
 */
using System;
using System.Runtime.InteropServices;

namespace Elreno.Spezi.Controls.Sound
{
	public class WavPlayer
	{
		[DllImport("WinMM.dll", EntryPoint="PlaySound")]
		private static extern bool PlaySound(byte[] filename, int soundFlags);

		private WavPlayer()
		{
		}
		
		private static WavPlayer instance = new WavPlayer();

		public static WavPlayer Instance
		{
			get
			{
				return WavPlayer.instance;
			}
		}

		public string LookupFolder
		{
			get
			{
				return lookupFolder;
			}
			set
			{
				lookupFolder = value;
			}
		}

		public string Nothing
		{
			get	{ return "" ; }
		}

		public bool Mute
		{
			get
			{
				return mute;
			}
			set
			{
				mute = value;
			}
		}

		public ushort Volume
		{
			get
			{
				return vol;
			}
			set
			{
				vol = value;
			}
		}

		#region internal Play
		internal void Play(string aFile)
		{
			if (Nothing.Equals(aFile))
				return;

			if (mute)
				return;

			string filePathName = lookupFolder + System.IO.Path.DirectorySeparatorChar + aFile; 
			// The previous sound's WaveOut is disposed, which stops it and releases its device,
			// and the new one is kept until the next call.
			if (theWave != null) theWave.Dispose();
			theWave = new WaveOut();
			// 0x00080000 goes in as the buffer size argument, and Volume is used for both the left
			// and the right channel.
			theWave.Play(filePathName, 0x00080000, vol, vol);
		}
		#endregion

		private bool	mute = false;
		private string  lookupFolder = ".";
		private ushort	vol = 0xFFFF;
		private WaveOut	theWave = null;
	}
}
