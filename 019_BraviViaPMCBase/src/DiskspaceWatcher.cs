using System;
using System.IO;
using System.Threading;

namespace BraviVia.PMC.Base
{
	/// <summary>
	/// Watches the free space of one drive, checked once a minute, and raises FreeSpaceChanged
	/// (with DiskspaceWatcherEventArgs) when it has changed; also tells free space and size of the
	/// drive a path is on.
	/// </summary>
	public class DiskspaceWatcher
	{
		private string _path = null;
		private ulong _freespace = 0;
		private Timer _timer = null;

		public event EventHandler FreeSpaceChanged;

		/// <summary>
		/// False, and nothing watched, for a drive that is not ready or has no size.
		/// </summary>
		public bool Start(string drive)
		{
			try
			{
				if (GetDiskSize(drive) == 0)
					return false;
				_path = drive;
				_freespace = GetDiskFreeSpace(drive);
				_timer = new Timer(new TimerCallback(Check), null, 60000, 60000);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public void Stop()
		{
			if (_timer != null)
				_timer.Dispose();
			_timer = null;
		}

		private void Check(object state)
		{
			try
			{
				ulong freespace = GetDiskFreeSpace(_path);
				if (freespace != _freespace)
				{
					_freespace = freespace;
					if (FreeSpaceChanged != null)
						FreeSpaceChanged(this, new DiskspaceWatcherEventArgs(_path, freespace));
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Bytes free to the user on the drive of the path.
		/// </summary>
		public static ulong GetDiskFreeSpace(string path)
		{
			return (ulong)GetDrive(path).AvailableFreeSpace;
		}

		public static ulong GetDiskSize(string path)
		{
			return (ulong)GetDrive(path).TotalSize;
		}

		private static DriveInfo GetDrive(string path)
		{
			return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path)));
		}
	}
}
