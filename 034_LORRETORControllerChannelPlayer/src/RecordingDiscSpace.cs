using System;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base;
using LORRETOR.Typedefs;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.Controller.ChannelPlayer
{
	/// <summary>
	/// Computes the recording time left on the hard disk or on the DVD.
	/// </summary>
	public class RecordingDiscSpace
	{
		public RecordingDiscSpace()
		{ }
		
		/// <summary>
		/// Get the bit rate used for the given recording quality
		/// assume certain broadcast bit rates - the highest possible quality fo the format specified - this method can only be used for DVBT!!!
		/// ************************************
		/// DVBT Broadcast Bit Rate - 14 Mb/sec
		/// ************************************
		/// </summary>
		private int GetCurrentBitrate(LORRETORRecordingQuality quality)
		{
			// Base of 192000 b/s added to the video rate for each quality, e.g. VCD gives 1342000
			// b/s.
			int bitrate = 128000 + 64000;
			RecordingQuality rec_q = RecordingQuality.VCD;

			// Maps the recording format to a hard-disk quality; unmapped formats use the
			// configured recording quality.
			switch(quality)
			{
				case LORRETORRecordingQuality.VCD:
					rec_q = RecordingQuality.VCD;
					break;
				case LORRETORRecordingQuality.SVCD:
					rec_q = RecordingQuality.SVCD;
					break;
				case LORRETORRecordingQuality.DVDLong:
					rec_q = RecordingQuality.DVD_LONG;
					break;
				case LORRETORRecordingQuality.DVD:
					rec_q = RecordingQuality.DVD;
					break;
				default:
					rec_q = PmcSettingsManager.GetRecordingQuality();
					break;
			}

			switch (rec_q)
			{
				case RecordingQuality.VCD:
					bitrate += 1150000;
					break;
				case RecordingQuality.SVCD:
					bitrate += 2350000;
					break;
				case RecordingQuality.DVD:				
				default:
					bitrate += 6000000;
					break;
				case RecordingQuality.DVD_LONG:				
					bitrate += 3500000;
					break;
			}

			return bitrate;
		}

		/// <summary>
		/// Get the Free Disk Space in seconds for the Hard Disk 
		/// </summary>
		/// <returns>The time span of the available space on the HD.</returns>
		public TimeSpan GetFreeHDSpace(LORRETORRecordingQuality quality)
		{
			string recordingPath = PmcSettingsManager.GetInstance().GetProperty("Capture.Path");
			long kbAvailable = (long) (DiskspaceWatcher.GetDiskFreeSpace(recordingPath) / 1024);
			// Uses 90% of free space as the budget. Example: 10 GB free at 1342000 b/s gives about
			// 57600 s (16 h). Results over int range overflow.
			int availableSeconds = (int)((decimal)(kbAvailable * 0.9) * 1024 * 8 / GetCurrentBitrate(quality));
			return new TimeSpan(0, 0, 0, availableSeconds);
		}

		public TimeSpan GetFreeDVDSpace(LORRETORRecordingQuality quality)
		{
			TimeSpan availableTime = new TimeSpan(0, 0, 0, 0, 0);
			RecordingQuality rec_q = RecordingQuality.Normal;
			// DVD quality is mapped separately from the disk mapping; unknown formats read the
			// burner setting (High, Normal or Low, as the settings store it), where anything else or
			// a read failure selects High.
			switch(quality)
			{
				case LORRETORRecordingQuality.DVD:
					rec_q = RecordingQuality.DVD;
					break;
				case LORRETORRecordingQuality.DVDLong:
					rec_q = RecordingQuality.DVD_LONG;
					break;
				case LORRETORRecordingQuality.SVCD:
					rec_q = RecordingQuality.SVCD;
					break;
				case LORRETORRecordingQuality.VCD:
					rec_q = RecordingQuality.VCD;
					break;
				default:
					try{
					string tempRec_q = PmcSettingsManager.GetInstance().GetProperty("General.DVDBurner.Quality");
					if (tempRec_q.Equals(RecordingQuality.Normal.ToString()))
					{
						rec_q = RecordingQuality.Normal;
					}
					else if (tempRec_q.Equals(RecordingQuality.Low.ToString()))
					{
						rec_q = RecordingQuality.Low;
					}
					else
					{
						rec_q = RecordingQuality.High;
					}
					}
					catch
					{
						rec_q = RecordingQuality.High;
					}
					break;
			}

			bool ready = DVD.Instance.IsMediaReady(DVD.Instance.BurnerId);

			// Passes media readiness along so the DVD layer can compute space for a missing or
			// unready disc.
			availableTime = DVD.Instance.GetDVDFreeSpace(ready, rec_q);

			return availableTime;
		}
	}

	public class DVDInfo
	{
		public static bool IsMediaReady()
		{
			return DVD.Instance.IsMediaReady(DVD.Instance.BurnerId);
		}

		public static bool IsDiscErasable()
		{
			return DVD.Instance.IsDiscErasable(DVD.Instance.BurnerId);
		}
		public static bool IsDiscBlank()
		{
			return DVD.Instance.IsDiscBlank(DVD.Instance.BurnerId);
		}
	}
}
