using System;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.PMCSettingsManager;

namespace BraviVia.PMC.Base
{
	/// <summary>
	/// The DVD burner the settings name (General.DVDBurner.Device), asked through DiscAPI's
	/// burner: whether a disc is in, whether it is blank or erasable, and how much recording
	/// time fits on it at a quality.
	/// </summary>
	public class DVD : IDisposable
	{
		// A single-layer recordable DVD holds 4.7 GB.
		private const long DiscBytes = 4700000000;

		private static DVD instance;
		private DiscAPI.IDiscBurner burner = new DiscAPI.DiscBurnerClass();

		public static DVD Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new DVD();
				}
				return instance;
			}
		}

		/// <summary>
		/// The burner named in the settings, else the first connected one (index 1).
		/// </summary>
		public int BurnerId
		{
			get
			{
				string name = PmcSettingsManager.GetInstance().GetProperty("General.DVDBurner.Device");
				if (name == null || name.Length == 0)
				{
					return 1;
				}
				return burner.GetBurnerIndexFromName(name);
			}
		}

		public bool IsMediaReady(int aBurnerId)
		{
			return burner.IsBurnerReady(aBurnerId);
		}

		public bool IsDiscErasable(int aBurnerId)
		{
			return burner.IsDiscErasable(aBurnerId);
		}

		public bool IsDiscBlank(int aBurnerId)
		{
			return burner.IsDiscBlank(aBurnerId);
		}

		/// <summary>
		/// The recording time a disc holds at the given quality; none while no disc is ready.
		/// </summary>
		public TimeSpan GetDVDFreeSpace(bool isMediaReady, RecordingQuality aQuality)
		{
			if (!isMediaReady)
			{
				return TimeSpan.Zero;
			}
			// Audio (192000 b/s) plus the video rate of the quality, as the recorder writes it; the
			// burner qualities of the settings (Low, Normal, High) go with the VCD, DVD_LONG and DVD rates.
			long bitrate = 192000;
			switch (aQuality)
			{
				case RecordingQuality.VCD:
				case RecordingQuality.Low:
					bitrate += 1150000;
					break;
				case RecordingQuality.SVCD:
					bitrate += 2350000;
					break;
				case RecordingQuality.DVD_LONG:
				case RecordingQuality.Normal:
					bitrate += 3500000;
					break;
				default:
					bitrate += 6000000;
					break;
			}
			return TimeSpan.FromSeconds(DiscBytes * 8 / bitrate);
		}

		public void Dispose()
		{
			burner.Shutdown();
			instance = null;
		}
	}
}
