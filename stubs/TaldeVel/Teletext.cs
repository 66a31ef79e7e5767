// Stands in for the teletext decoder of the TaldeVel engine: the pages a station sends are the
// files teletext/<station>/<page hex>[-<subpage>].bin of the data folder (Engine.cs), each the
// page's rows of 40 bytes as sent, row 0 (the header) first.
using System;
using System.Collections;
using System.IO;

namespace Interop.TaldeVel
{
	internal class TeletextCache : ITeletextCache
	{
		private Station _station;

		public TeletextCache(Station station)
		{
			_station = station;
		}

		private string Folder
		{
			get { return Path.Combine(Engine.DataFile("teletext"), _station.Name); }
		}

		/// <summary>
		/// The files of a page by sub-page number (a file without one is sub-page 1).
		/// </summary>
		private SortedList Files(int page)
		{
			SortedList files = new SortedList();
			if (!Directory.Exists(Folder))
				return files;
			foreach (string file in Directory.GetFiles(Folder, "*.bin"))
			{
				string[] name = Path.GetFileNameWithoutExtension(file).Split('-');
				try
				{
					if (Convert.ToInt32(name[0], 16) == page)
						files[name.Length > 1 ? int.Parse(name[1]) : 1] = file;
				}
				catch (FormatException)
				{
				}
			}
			return files;
		}

		public int GetSubPageCount(int Page)
		{
			return Files(Page).Count;
		}

		/// <summary>
		/// The sub-page whose file was written last, as the last one received; 0 when none.
		/// </summary>
		public int GetLastReceivedSubPage(int Page)
		{
			SortedList files = Files(Page);
			int last = 0;
			DateTime time = DateTime.MinValue;
			foreach (DictionaryEntry entry in files)
			{
				DateTime written = File.GetLastWriteTime((string)entry.Value);
				if (last == 0 || written > time)
				{
					last = (int)entry.Key;
					time = written;
				}
			}
			return last;
		}

		public bool GetPage(int Page, int SubPage, ref byte[] Rows, ref byte[] ControlBits, ref byte[] Language, ref byte[] Reserved1, ref byte[] Reserved2)
		{
			string file = (string)Files(Page)[SubPage == 0 ? 1 : SubPage];
			if (file == null)
				return false;
			Rows = File.ReadAllBytes(file);
			ControlBits = new byte[Math.Min(8, Rows.Length)];
			Array.Copy(Rows, ControlBits, ControlBits.Length);
			// C12 to C14 are the upper three data bits of the header's eighth byte (C11 to C14).
			Language = ControlBits.Length == 8 ? new byte[] { (byte)(Hamming84(ControlBits[7]) >> 1) } : new byte[0];
			Reserved1 = new byte[0];
			Reserved2 = new byte[0];
			return true;
		}

		/// <summary>
		/// The four data bits of a Hamming 8/4 coded byte (bits 1, 3, 5 and 7).
		/// </summary>
		private static int Hamming84(byte b)
		{
			return ((b >> 1) & 1) | ((b >> 2) & 2) | ((b >> 3) & 4) | ((b >> 4) & 8);
		}

		/// <summary>
		/// The station's country and network identification (key cnid of frequencies.txt).
		/// </summary>
		public int GetCNI()
		{
			return _station.Get("cnid", 0);
		}
	}
}
