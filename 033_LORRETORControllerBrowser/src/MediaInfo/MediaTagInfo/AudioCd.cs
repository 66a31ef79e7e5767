using LORRETOR.Controller.Browser;
using LORRETOR.AudioCD.CBE;

namespace LORRETOR.Controller.Browser.MediaInfo.MediaTagInfo
{
	/// <summary>
	/// Summary description for AudioCd.
	/// </summary>
	public class AudioCd
	{
		/// <summary>
		/// The cache is static, so every AudioCd instance shares the last disc read, keyed by its
		/// volume serial number.
		/// </summary>
		private static AudioTrackInfo[] lastCDInfo = null;
		private static int lastCdSerialNumber = -1;

		public AudioTrackInfo[] GetInfo(string drive)
		{
			// A disc with the same serial as the previous one returns the cached tracks without
			// reading the drive again.
			int cdSerialNumber = GetCdSerial(drive);
			if (AudioCd.lastCdSerialNumber == cdSerialNumber)
			{
				return AudioCd.lastCDInfo;
			}

			AudioCDDBInfo tags = null;
			// Close runs whether or not the read succeeds. The serial is stored only after the read,
			// so if GetInfo throws, the next call with the same disc reads it again.
			try
			{
				tags = new AudioCDDBInfo();
				AudioCd.lastCDInfo = tags.GetInfo(drive);
				AudioCd.lastCdSerialNumber = cdSerialNumber;
				return AudioCd.lastCDInfo;
			}
			finally
			{
				if (tags != null)
				{
					tags.Close();
				}
			}
		}

		private int GetCdSerial(string drive)
		{
			string volumeName;
			int cdSerialNumber;
			LogicalDrive.GetDiskInfo(drive, out cdSerialNumber, out volumeName);
			return cdSerialNumber;
		}

	}
}
