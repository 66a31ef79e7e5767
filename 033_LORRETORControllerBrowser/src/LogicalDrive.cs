/*
 * Enumerates the machine's logical drives and reads their volume label and serial number. Drives
 * come from Environment.GetLogicalDrives, and each is typed with the Win32 GetDriveType. The list
 * is cached in a static list on the first call. Label and SerialNumber are fetched lazily through
 * WaitForDiskInfo. That method first checks that the drive root exists, arming a 30 s timer on
 * optical drives that shows an error box if the check stalls. It then polls GetVolumeInformation
 * once per second. For network drives the label is replaced by the WMI ProviderName. IsCdInserted
 * applies the same existence check to every optical drive.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections;
using System.Management;
using System.IO;
using System.Windows.Forms;

using LORRETOR.Logging;
using BraviVia.Translation;
using System.Timers;

namespace LORRETOR.Controller.Browser
{
	public class LogicalDrive
	{
		[DllImport("KERNEL32.DLL", SetLastError = true)]
		private static extern int GetDriveType(String rootPathName);

		[DllImport("KERNEL32.DLL", SetLastError = true)]
		private static extern bool GetVolumeInformation(
			String lpRootPathName,
			StringBuilder lpVolumeNameBuffer,
			int nVolumeNameSize,
			out int lpVolumeSerialNumber,
			out int lpMaximumComponentLength,
			out int lpFileSystemFlags,
			StringBuilder lpFileSystemNameBuffer,
			int nFileSystemNameSize
			);

		public const int DRIVE_UNKNOWN = 0; // The drive type cannot be determined.
		public const int DRIVE_NO_ROOT_DIR = 1; // The root path is invalid; for example, there is no volume mounted at the specified path.
		public const int DRIVE_REMOVABLE = 2; // The drive has removable media; for example, a floppy drive, thumb drive, or flash card reader.
		public const int DRIVE_FIXED = 3; // The drive has fixed media; for example, a hard disk drive or flash drive.
		public const int DRIVE_REMOTE = 4; // The drive is a remote (network) drive.
		public const int DRIVE_CD_DVD_ROM = 5; // The drive is a CD-ROM drive.
		public const int DRIVE_RAMDISK = 6; // The drive is a RAM disk.

		private string rootPath;
		private string label;
		private int serialNumber;
		private int driveType;

		public LogicalDrive(string aRootPath, int aDriveType)
		{
			rootPath = aRootPath;
			driveType = aDriveType;
		}

		public string RootPath
		{
			get { return rootPath; }
		}

		public bool IsCdrom
		{
			get { return DRIVE_CD_DVD_ROM == driveType; }
		}

		public string Label
		{
			get
			{
				GetInfo();
				return label;
			}
		}

		public int SerialNumber
		{
			get
			{
				GetInfo();
				return serialNumber;
			}
		}

		/// <summary>
		/// Runs on every Label or SerialNumber read, so each read goes back to the drive and can
		/// block for about 30 s or more. The share name replaces the label only when the volume
		/// info was actually read.
		/// </summary>
		private void GetInfo()
		{
			bool infoRetreived = WaitForDiskInfo(rootPath, driveType, out serialNumber, out label);
			if ((DRIVE_REMOTE == driveType) && infoRetreived)
				label = GetShareName(rootPath);
		}

		public override string ToString()
		{
			String str = rootPath;
			// Uses the label field directly, so before Label or SerialNumber has been read this
			// returns only the root path, e.g. "D:\" rather than "D:\(MOVIE)".
			if ((null != label) && ("" != label.Trim()))
				str = str + "(" + label.Trim() + ")";
			return str;
		}

		/// <summary>
		/// Filled once by GetAllLogicalDrives and never rebuilt afterwards, so drives added later
		/// are not listed. Each call returns a new array holding the same LogicalDrive instances.
		/// </summary>
		private static ArrayList logicalDriveList = null;

		public static LogicalDrive[] GetAllLogicalDrives()
		{
			if (logicalDriveList == null)
			{
				logicalDriveList = new ArrayList();
				String[] logicalDrives = System.Environment.GetLogicalDrives();
				for (int i = 0; i < logicalDrives.Length; i++)
				{
					int driveType = GetDriveType(logicalDrives[i]);
					logicalDriveList.Add(new LogicalDrive(logicalDrives[i], driveType));
				}
			}
			return (LogicalDrive[])logicalDriveList.ToArray(typeof(LogicalDrive));
		}

		private static String GetShareName(String rootPath)
		{

			String shareName = string.Empty;

			// Substring(0, 2) turns a root such as "Z:\" into "Z:", giving the WMI path
			// Win32_LogicalDisk.DeviceID="Z:".
			ManagementObject objLogicalDisk =
				new ManagementObject(@"Win32_LogicalDisk.DeviceID=""" + rootPath.Substring(0, 2) + @"""");

			try
			{
				PropertyData pdProviderName = null;
				pdProviderName = objLogicalDisk.Properties["ProviderName"];
				if (pdProviderName != null)
				{
					shareName = pdProviderName.Value.ToString();
				}
				else
				{
					shareName = string.Empty;
				}
			}
			catch (Exception ex)
			{
				// If the lookup fails, the error is logged and an empty share name is returned.
				Logger.GetLogger().Error("Could not read share name: ", ex);
			}
			return shareName;
		}

		public static bool IsCdInserted()
		{
			foreach (LogicalDrive ld in GetAllLogicalDrives())
			{
				if (ld.IsCdrom && DirectoryExists(ld.rootPath, DRIVE_CD_DVD_ROM))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Both buffers hold 1024 characters. On failure the outputs become serial 0 and an empty
		/// label, and the method returns false.
		/// </summary>
		public static bool GetDiskInfo(string rootPath, out int aSerialNumber, out string aVolumeLabel)
		{
			StringBuilder volumeNameBuffer = new StringBuilder(1024);
			StringBuilder fileSystemNameBuffer = new StringBuilder(1024);
			int volumeSerialNumber;
			int maximumComponentLength;
			int fileSystemFlags;
			bool infoOK = GetVolumeInformation(
				rootPath,
				volumeNameBuffer,
				volumeNameBuffer.Capacity,
				out volumeSerialNumber,
				out maximumComponentLength,
				out fileSystemFlags,
				fileSystemNameBuffer,
				fileSystemNameBuffer.Capacity
				);

			if (!infoOK)
			{
				aSerialNumber = 0;
				aVolumeLabel = string.Empty;
				return false;
			}

			aSerialNumber = volumeSerialNumber;
			aVolumeLabel = volumeNameBuffer.ToString();
			return true;
		}

		/// <summary>
		/// Raised on a timer thread when a directory check on an optical drive exceeds 30 s.
		/// Stopping the timer first makes the box appear only once. MessageBox.Show then blocks
		/// this thread until the user presses OK.
		/// </summary>
		private static void DiskAccessTimeoutTimerElapsed(object sender, ElapsedEventArgs e)
		{
			System.Timers.Timer source = sender as System.Timers.Timer;
			if (source != null)
			{
				source.Stop();
			}

			LanguageManager lmgr = LanguageManager.GetInstance();

			string text = string.Empty;
			string caption = string.Empty;

			try
			{
				text = lmgr.GetString("ERR_UNKNOWN_OR_BAD_MEDIA_PLEASE_EJECT");
			}
			catch (Exception exc) {}

			// A lookup that throws or returns an empty string falls back to the built-in English
			// text.
			if (string.Empty == text)
				text = "Bad or unknowm media in CD/DVD drive. \\n Please eject manually, then press [OK]";

			try
			{
				caption = lmgr.GetString("ERR_CRITICAL_DISK ERROR");
			}
			catch (Exception exc) {}
			
			if (string.Empty == caption)
				caption = "CRITICAL DISK ERROR";

			MessageBox.Show(text, caption.ToUpper(), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Only CD/DVD drives get the timeout. Directory.Exists can hang on unreadable media, and
		/// the timer prompts the user to eject the disc while the call is still waiting. Afterwards
		/// the handler is detached; a new delegate for the same static method compares equal, so
		/// the -= removes it.
		/// </summary>
		public static bool DirectoryExists(string aDirectory, int aDriveType)
		{
			System.Timers.Timer timeout = new System.Timers.Timer();
			if (DRIVE_CD_DVD_ROM == aDriveType)
			{
				// Timeout after 30s
				timeout.Interval = 30000;
				timeout.Elapsed += new ElapsedEventHandler(DiskAccessTimeoutTimerElapsed);
				timeout.Start();
			}

			bool retVal = Directory.Exists(aDirectory);

			if (DRIVE_CD_DVD_ROM == aDriveType)
			{
				if (timeout.Enabled)
					timeout.Stop();
				timeout.Elapsed -= new ElapsedEventHandler(DiskAccessTimeoutTimerElapsed);
			}

			return retVal;
		}

		/// <summary>
		/// Waits up to 30 seconds for the disk info of a drive.
		/// </summary>
		public static bool WaitForDiskInfo(string aDriveLetter, int aDriveType, out int aSerialNumber, out string aLabel)
		{
			// The loop runs up to 30 attempts and sleeps 1 s after each failure, so an unreadable
			// disc costs about 30 s.
			int timeout = 30; // Wait 30 secs max.
			bool ok = false;
			int serialNumber = -1;
			string label = string.Empty;

			Logger.GetLogger().Debug(String.Format("Seeking {0} .", aDriveLetter));
			// A missing root skips the polling entirely. The result is then false, serial -1 and
			// an empty label. A failed GetDiskInfo instead leaves serial 0.
			if (DirectoryExists(aDriveLetter, aDriveType))
			{
				while (timeout > 0)
				{
					ok = GetDiskInfo(aDriveLetter, out serialNumber, out label);
					if (ok)
						break;
					timeout--;
					System.Threading.Thread.Sleep(1000);
				}
			}

			aSerialNumber = serialNumber;
			aLabel = label;
			if (ok)
				Logger.GetLogger().Info(String.Format("   S/N: {0} - {1}", aSerialNumber, aLabel));
			else
				Logger.GetLogger().Error("   Can't read.");
			return ok;
		}
	}
}
