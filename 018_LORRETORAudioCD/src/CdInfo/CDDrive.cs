using System;
using System.Collections;
using System.IO;

namespace LORRETOR.AudioCD.CdInfo
{
	/// <summary>
	/// A CD drive, seen as the folder of its root "d:\" (the root the browser lists). Its table of
	/// contents is the one Windows shows for an audio CD there: a TrackNN.cda file per track, the
	/// 44-byte RIFF "CDDA" form holding the track number (offset 22), its first sector (28) and its
	/// length in sectors (32). Sectors count from the first track, frames from the disc start, 150
	/// frames (2 seconds) earlier, 75 frames a second.
	/// </summary>
	public class CDDrive : IDisposable
	{
		private string root;
		private int[] trackStarts = new int[0];
		private int leadOut;
		private bool locked;

		public bool Open(char drive)
		{
			root = drive + ":\\";
			return Directory.Exists(root);
		}

		public void Close()
		{
			UnLockCD();
			root = null;
		}

		/// <summary>
		/// A drive without a disc shows nothing in its root.
		/// </summary>
		public bool IsCDReady()
		{
			return root != null && Directory.Exists(root) && Directory.GetFileSystemEntries(root).Length > 0;
		}

		public bool LockCD()
		{
			locked = root != null;
			return locked;
		}

		public bool UnLockCD()
		{
			bool wasLocked = locked;
			locked = false;
			return wasLocked;
		}

		/// <summary>
		/// Reads the table of contents again, tracks in the order of their numbers.
		/// </summary>
		public bool Refresh()
		{
			SortedList tracks = new SortedList();
			leadOut = 0;
			foreach (string file in Directory.GetFiles(root, "*.cda"))
			{
				byte[] cda = File.ReadAllBytes(file);
				int start = BitConverter.ToInt32(cda, 28);
				tracks[(int)BitConverter.ToUInt16(cda, 22)] = start;
				leadOut = Math.Max(leadOut, start + BitConverter.ToInt32(cda, 32));
			}
			trackStarts = new int[tracks.Count];
			tracks.Values.CopyTo(trackStarts, 0);
			return trackStarts.Length > 0;
		}

		public int GetNumAudioTracks()
		{
			return trackStarts.Length;
		}

		/// <summary>
		/// The CDDB disc ID: the digit sums of the tracks' start seconds modulo 255, the playing
		/// time in seconds from the first track to the lead-out, and the number of tracks, as eight
		/// hexadecimal digits (e.g. "7c09a70a").
		/// </summary>
		public string GetCDDBDiskID()
		{
			int n = 0;
			foreach (int start in trackStarts)
			{
				for (int seconds = (start + 150) / 75; seconds > 0; seconds /= 10)
				{
					n += seconds % 10;
				}
			}
			int t = (leadOut + 150) / 75 - (trackStarts[0] + 150) / 75;
			return ((uint)((n % 0xff) << 24 | t << 8 | trackStarts.Length)).ToString("x8");
		}

		/// <summary>
		/// The arguments of a CDDB "cddb query": disc ID, number of tracks, each track's start frame
		/// and the disc's length in seconds.
		/// </summary>
		public string GetCDDBQuery()
		{
			string query = GetCDDBDiskID() + " " + trackStarts.Length;
			foreach (int start in trackStarts)
			{
				query += " " + (start + 150);
			}
			return query + " " + (leadOut + 150) / 75;
		}

		public void Dispose()
		{
			Close();
		}
	}
}
