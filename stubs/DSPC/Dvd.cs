// Part of the DirectShow engine stand-in (see DirectShow.cs): what its DVD navigator reads from a
// VIDEO_TS folder. Each title set's IFO gives its titles (PTT table), their chapters and lengths
// (program chain cell times), audio and subpicture streams and the picture's aspect; the video
// manager's IFO gives the menu languages.
using System;
using System.Collections;
using System.Globalization;
using System.IO;

namespace PCLEDSPC
{
	internal class DvdDisc
	{
		public class Title
		{
			public double Length;
			public double[] Chapters = new double[] { 0 };
			public tagDVD_AudioAttributes[] Audio = new tagDVD_AudioAttributes[0];
			public tagDVD_SubpictureAttributes[] Subpictures = new tagDVD_SubpictureAttributes[0];
			public bool Wide;
		}

		public Title[] Titles;
		public int[] MenuLanguages = new int[0];
		public bool HasMenu;

		/// <summary>
		/// The disc in a folder holding VIDEO_TS (or in VIDEO_TS itself); null when there is none.
		/// </summary>
		public static DvdDisc Open(string path)
		{
			string folder = Path.Combine(path, "VIDEO_TS");
			if (!Directory.Exists(folder))
				folder = path;
			string[] sets = Directory.GetFiles(folder, "VTS_??_0.IFO");
			if (sets.Length == 0)
				return null;
			Array.Sort(sets);
			DvdDisc disc = new DvdDisc();
			ArrayList titles = new ArrayList();
			foreach (string ifo in sets)
				titles.AddRange(ReadTitleSet(File.ReadAllBytes(ifo)));
			disc.Titles = (Title[])titles.ToArray(typeof(Title));
			string vmg = Path.Combine(folder, "VIDEO_TS.IFO");
			if (File.Exists(vmg))
				disc.MenuLanguages = ReadMenuLanguages(File.ReadAllBytes(vmg));
			disc.HasMenu = File.Exists(Path.Combine(folder, "VIDEO_TS.VOB")) || Directory.GetFiles(folder, "VTS_??_0.VOB").Length > 0;
			return disc;
		}

		/// <summary>
		/// The titles of a title set; one title of unknown length when its tables cannot be read.
		/// </summary>
		private static Title[] ReadTitleSet(byte[] ifo)
		{
			Title defaults = new Title();
			try
			{
				defaults.Wide = ((ifo[0x200] >> 2) & 3) == 3;
				int audioCount = Math.Min(8, U16(ifo, 0x202));
				defaults.Audio = new tagDVD_AudioAttributes[audioCount];
				for (int i = 0; i < audioCount; i++)
				{
					int a = 0x204 + 8 * i;
					defaults.Audio[i].AudioFormat = new tagDVD_AUDIO_FORMAT[] { tagDVD_AUDIO_FORMAT.DVD_AudioFormat_AC3, tagDVD_AUDIO_FORMAT.DVD_AudioFormat_Other, tagDVD_AUDIO_FORMAT.DVD_AudioFormat_MPEG1, tagDVD_AUDIO_FORMAT.DVD_AudioFormat_MPEG2, tagDVD_AUDIO_FORMAT.DVD_AudioFormat_LPCM, tagDVD_AUDIO_FORMAT.DVD_AudioFormat_Other, tagDVD_AUDIO_FORMAT.DVD_AudioFormat_DTS, tagDVD_AUDIO_FORMAT.DVD_AudioFormat_SDDS }[ifo[a] >> 5];
					defaults.Audio[i].dwFrequency = 48000;
					defaults.Audio[i].bNumberOfChannels = (byte)((ifo[a + 1] & 7) + 1);
					defaults.Audio[i].Language = Lcid(ifo, a + 2);
				}
				int subCount = Math.Min(32, U16(ifo, 0x254));
				defaults.Subpictures = new tagDVD_SubpictureAttributes[subCount];
				for (int i = 0; i < subCount; i++)
				{
					int s = 0x256 + 6 * i;
					defaults.Subpictures[i].Type = (ifo[s] & 3) == 1 ? tagDVD_SUBPICTURE_TYPE.DVD_SPType_Language : tagDVD_SUBPICTURE_TYPE.DVD_SPType_NotSpecified;
					defaults.Subpictures[i].Language = Lcid(ifo, s + 2);
				}

				int ptt = U32(ifo, 0xC8) * 2048;
				int pgci = U32(ifo, 0xCC) * 2048;
				int count = U16(ifo, ptt);
				int end = ptt + U32(ifo, ptt + 4) + 1;
				Title[] titles = new Title[count];
				for (int t = 0; t < count; t++)
				{
					int first = ptt + U32(ifo, ptt + 8 + 4 * t);
					int last = t + 1 < count ? ptt + U32(ifo, ptt + 12 + 4 * t) : end;
					Title title = titles[t] = new Title();
					title.Wide = defaults.Wide;
					title.Audio = defaults.Audio;
					title.Subpictures = defaults.Subpictures;
					title.Chapters = new double[(last - first) / 4];
					for (int c = 0; c < title.Chapters.Length; c++)
					{
						int pgc = pgci + U32(ifo, pgci + 8 + 8 * (U16(ifo, first + 4 * c) - 1) + 4);
						title.Chapters[c] = CellsTime(ifo, pgc, ifo[pgc + U16(ifo, pgc + 0xE6) + U16(ifo, first + 4 * c + 2) - 1] - 1);
						if (c == 0)
							title.Length = BcdTime(ifo, pgc + 4);
					}
					for (int c = title.Chapters.Length - 1; c >= 0; c--)
						title.Chapters[c] -= title.Chapters[0];
				}
				return titles;
			}
			catch (IndexOutOfRangeException)
			{
				return new Title[] { defaults };
			}
		}

		/// <summary>
		/// Play time of the first cells of a program chain.
		/// </summary>
		private static double CellsTime(byte[] ifo, int pgc, int cells)
		{
			int table = pgc + U16(ifo, pgc + 0xE8);
			double time = 0;
			for (int i = 0; i < cells; i++)
				time += BcdTime(ifo, table + 24 * i + 4);
			return time;
		}

		/// <summary>
		/// Languages of the video manager menu's language units.
		/// </summary>
		private static int[] ReadMenuLanguages(byte[] ifo)
		{
			try
			{
				int unitTable = U32(ifo, 0xC8) * 2048;
				if (unitTable == 0)
					return new int[0];
				int[] languages = new int[U16(ifo, unitTable)];
				for (int i = 0; i < languages.Length; i++)
					languages[i] = (int)Lcid(ifo, unitTable + 8 + 8 * i);
				return languages;
			}
			catch (IndexOutOfRangeException)
			{
				return new int[0];
			}
		}

		/// <summary>
		/// Culture id of a two-letter language code; 0 when unknown.
		/// </summary>
		private static uint Lcid(byte[] data, int offset)
		{
			try
			{
				return (uint)new CultureInfo(((char)data[offset]).ToString() + (char)data[offset + 1]).LCID;
			}
			catch (ArgumentException)
			{
				return 0;
			}
		}

		private static double BcdTime(byte[] data, int offset)
		{
			int frames = Bcd((byte)(data[offset + 3] & 0x3F));
			double rate = (data[offset + 3] >> 6) == 3 ? 30 : 25;
			return Bcd(data[offset]) * 3600 + Bcd(data[offset + 1]) * 60 + Bcd(data[offset + 2]) + frames / rate;
		}

		private static int Bcd(byte b)
		{
			return (b >> 4) * 10 + (b & 15);
		}

		private static int U16(byte[] data, int offset)
		{
			return (data[offset] << 8) | data[offset + 1];
		}

		private static int U32(byte[] data, int offset)
		{
			return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
		}
	}
}
