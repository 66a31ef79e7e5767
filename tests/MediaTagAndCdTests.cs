/*
 * Checks the tag readers and the audio CD code against files built here. Read creates a MediaTag
 * of one type and reads one file. Box builds an MP4-style box, which the M4A test nests to make a
 * minimal file for TagLib to tag. Cda writes a 44-byte track file, and Drive makes a "d:" folder
 * that the CD classes open as drive d once the current directory is the work folder. The CD tests
 * restore the current directory afterwards, and the FreeDB test also restores the global web
 * proxy.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using BraviVia.MediaTag;
using LORRETOR.AudioCD.CdInfo;
using LORRETOR.AudioCD.FreeDBAccess;
using Xunit;

namespace MediaCenter.Tests
{
	public class MediaTagAndCdTests
	{
		static MediaTag Read(MediaTag.Types type, string file)
		{
			MediaTag tag = MediaTag.CreateInstance(type);
			tag.ReadFromFile(file, MediaTag.Flags.None);
			return tag;
		}

		/// <summary>
		/// Writes a big-endian 32-bit size that counts the 8-byte header, then the 4-character
		/// type, then the parts. For example, Box("mdat", new byte[16]) gives 00 00 00 18, "mdat"
		/// and 16 zeros, 24 bytes in all.
		/// </summary>
		static byte[] Box(string type, params byte[][] parts)
		{
			MemoryStream ms = new MemoryStream();
			int n = 8;
			foreach (byte[] p in parts)
				n += p.Length;
			ms.Write(new byte[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n }, 0, 4);
			ms.Write(System.Text.Encoding.ASCII.GetBytes(type), 0, 4);
			foreach (byte[] p in parts)
				ms.Write(p, 0, p.Length);
			return ms.ToArray();
		}

		[Fact]
		public void Id3Mp4AndExifTagsRead()
		{
			ManagedWrapper.minitialize();
			string dir = TestFiles.NewFolder();
			string mp3 = Path.Combine(dir, "a.mp3");
			byte[] frame = new byte[417];
			frame[0] = 0xFF; frame[1] = 0xFB; frame[2] = 0x90;
			File.WriteAllBytes(mp3, frame);
			using (TagLib.File f = TagLib.File.Create(mp3))
			{
				f.Tag.Title = "Song";
				f.Tag.Performers = new[] { "Artist" };
				f.Tag.Track = 3;
				// Gets or creates a popularimeter frame for user "u", creating the ID3v2 tag if it
				// is missing; only its play count, 7, is checked below.
				TagLib.Id3v2.PopularimeterFrame rating = TagLib.Id3v2.PopularimeterFrame.Get((TagLib.Id3v2.Tag)f.GetTag(TagLib.TagTypes.Id3v2, true), "u", true);
				rating.Rating = 196;
				rating.PlayCount = 7;
				f.Save();
			}
			MediaTag id3 = Read(MediaTag.Types.ID3, mp3);
			Assert.Equal("Song", id3.GetTag(MediaTag.Tags.Title));
			Assert.Equal("Artist", id3.GetTag(MediaTag.Tags.Artist));
			// Track number 3 is expected back as ContainerIndex.
			Assert.Equal(3, id3.GetTag(MediaTag.Tags.ContainerIndex));
			Assert.Equal(7, id3.GetTag(MediaTag.Tags.PlayCount));

			string m4a = Path.Combine(dir, "b.m4a");
			// The file is written as ftyp, then moov holding a 100-byte zeroed mvhd, then a
			// 16-byte mdat, in that order.
			using (FileStream fs = File.Create(m4a))
				foreach (byte[] b in new[] { Box("ftyp", System.Text.Encoding.ASCII.GetBytes("M4A \0\0\0\0M4A mp42")), Box("moov", Box("mvhd", new byte[100])), Box("mdat", new byte[16]) })
					fs.Write(b, 0, b.Length);
			// The MIME type is passed explicitly so TagLib opens the hand-built file as M4A.
			using (TagLib.File f = TagLib.File.Create(m4a, "taglib/m4a", TagLib.ReadStyle.None))
			{
				f.Tag.Album = "Al2";
				f.Tag.Genres = new[] { "Rock" };
				f.Tag.Year = 1999;
				f.Save();
			}
			MediaTag mp4 = Read(MediaTag.Types.AAC, m4a);
			Assert.Equal("Al2", mp4.GetTag(MediaTag.Tags.Album));
			Assert.Equal("Rock", mp4.GetTag(MediaTag.Tags.Genre));

			string jpg = Path.Combine(dir, "c.jpg");
			using (Bitmap bmp = new Bitmap(8, 8))
				bmp.Save(jpg, ImageFormat.Jpeg);
			using (TagLib.File f = TagLib.File.Create(jpg))
			{
				// Creating the TIFF IFD tag first gives the combined image tag a place to store
				// Orientation and DateTime.
				f.GetTag(TagLib.TagTypes.TiffIFD, true);
				TagLib.Image.CombinedImageTag image = (TagLib.Image.CombinedImageTag)f.Tag;
				image.Orientation = TagLib.Image.ImageOrientation.RightTop;
				image.DateTime = new DateTime(2005, 6, 7, 8, 9, 10);
				f.Save();
			}
			MediaTag exif = Read(MediaTag.Types.EXIF, jpg);
			Assert.Equal(new DateTime(2005, 6, 7, 8, 9, 10), exif.GetTag(MediaTag.Tags.CreationDate));
			Assert.Equal(270, exif.GetTag(MediaTag.Tags.Rotation));
		}

		[DllImport("libc")]
		static extern int symlink(string target, string link);

		/// <summary>
		/// Puts "RIFF" at 0, "CDDA" at 8, the track number as 16 bits at 22, and the start and
		/// length as 32-bit integers at 28 and 32, all in the machine's byte order. The file name
		/// uses a two-digit track number, e.g. Track03.cda.
		/// </summary>
		static void Cda(string folder, int track, int start, int length)
		{
			byte[] cda = new byte[44];
			System.Text.Encoding.ASCII.GetBytes("RIFF").CopyTo(cda, 0);
			System.Text.Encoding.ASCII.GetBytes("CDDA").CopyTo(cda, 8);
			BitConverter.GetBytes((ushort)track).CopyTo(cda, 22);
			BitConverter.GetBytes(start).CopyTo(cda, 28);
			BitConverter.GetBytes(length).CopyTo(cda, 32);
			File.WriteAllBytes(Path.Combine(folder, string.Format("Track{0:00}.cda", track)), cda);
		}

		/// <summary>The drive folder "d:" in the work folder, where the tests write a disc's track files.</summary>
		static string Drive(string work)
		{
			string drive = Path.Combine(work, "d:");
			Directory.CreateDirectory(drive);
			// Mono maps the backslash of "d:\\" when it opens a file but not when it lists a folder.
			symlink("d:", work + "/d:\\");
			return drive;
		}

		[Fact]
		public void DiscIdFromTheTrackTableAndTitlesFromFreeDb()
		{
			string work = TestFiles.NewFolder();
			string drive = Drive(work);
			// Three tracks of 15000 sectors lie back to back. The expected query lists their
			// starts plus the 150-sector lead-in (150, 15150, 30150) and the disc length in
			// seconds, (45000 + 150) / 75 = 602.
			Cda(drive, 1, 0, 15000);
			Cda(drive, 2, 15000, 15000);
			Cda(drive, 3, 30000, 15000);
			string previous = Environment.CurrentDirectory;
			// Moving the current directory to work makes the relative "d:" paths resolve to the
			// folder made by Drive; finally puts it back.
			Environment.CurrentDirectory = work;
			CDDrive cd = new CDDrive();
			try
			{
				Assert.True(cd.Open('d'));
				Assert.True(cd.Refresh());
				Assert.Equal("0c025803", cd.GetCDDBDiskID());
				Assert.Equal("0c025803 3 150 15150 30150 602", cd.GetCDDBQuery());
			}
			finally
			{
				cd.Dispose();
				Environment.CurrentDirectory = previous;
			}

			string db = TestFiles.NewFolder();
			Directory.CreateDirectory(Path.Combine(db, "rock"));
			// The entry repeats TTITLE1, so the title read back is its two lines joined, "Middle "
			// and "Part".
			File.WriteAllText(Path.Combine(db, "rock", "0c025803"), "# xmcd\nDISCID=0c025803\nDTITLE=The Band / First Album\nTTITLE0=Opening\nTTITLE1=Middle \nTTITLE1=Part\nTTITLE2=End\n");
			// The local server answers from the category folders under db; pointing the default
			// proxy at its port sends the helper's requests for us.freedb.org to it.
			FreeDB.FreeDBServer server = new FreeDB.FreeDBServer(db, 0);
			server.Start();
			IWebProxy proxy = WebRequest.DefaultWebProxy;
			WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", server.Port);
			try
			{
				FreedbHelper freedb = new FreedbHelper();
				freedb.SetDefaultSiteAddress("us.freedb.org");
				QueryResult result;
				QueryResultCollection results;
				// In CDDB replies, 200 means an exact match, 210 an entry that follows, and 202 no
				// match, which the unknown disc ID gets.
				Assert.Equal("200", freedb.Query("0c025803 3 150 15150 30150 602", out result, out results));
				Assert.Equal("The Band", result.Artist);
				CDEntry entry;
				Assert.Equal("210", freedb.Read(result, out entry));
				Assert.Equal("Middle Part", entry.Tracks[1].Title);
				Assert.Equal("202", freedb.Query("deadbeef 1 150 100", out result, out results));
			}
			finally
			{
				WebRequest.DefaultWebProxy = proxy;
				server.Stop();
			}
		}

		/// <summary>A disc whose first read fails is read again, not given the tracks of the disc before it.</summary>
		[Fact]
		public void NewDiscReadAgainAfterAFailedRead()
		{
			string work = TestFiles.NewFolder();
			string drive = Drive(work);
			Cda(drive, 1, 0, 15000);
			Cda(drive, 2, 15000, 15000);
			string previous = Environment.CurrentDirectory;
			Environment.CurrentDirectory = work;
			try
			{
				LORRETOR.Controller.Browser.MediaInfo.MediaTagInfo.AudioCd cd = new LORRETOR.Controller.Browser.MediaInfo.MediaTagInfo.AudioCd();
				// The first disc yields its two tracks. For the next disc, a 20-byte file, shorter
				// than a track record, makes the read throw; once a valid track is written, one
				// track is returned rather than the first disc's two.
				Assert.Equal(2, cd.GetInfo("d:").Length);
				Directory.Move(drive, Path.Combine(work, "first")); // the next disc goes in
				Directory.CreateDirectory(drive);
				File.WriteAllBytes(Path.Combine(drive, "Track01.cda"), new byte[20]); // its table not yet readable
				Assert.ThrowsAny<ArgumentException>(() => cd.GetInfo("d:"));
				Cda(drive, 1, 0, 15000);
				Assert.Equal(1, cd.GetInfo("d:").Length);
			}
			finally
			{
				Environment.CurrentDirectory = previous;
			}
		}
	}
}
