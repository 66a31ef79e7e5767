using System;
using System.Collections;
using System.IO;
using LORRETOR.Controller.Browser;
using LORRETOR.DSPC.Facade;

namespace LORRETOR.Controller.AutoPlay
{
	/// <summary>
	/// Watches the CD/DVD drives of the logical drive list and tells when a disc is put in or taken
	/// out: a drive whose root can be read holds a disc. Checked once a second on the UI thread.
	/// </summary>
	public class MonitorCDDisc
	{
		private const int POLL_INTERVAL = 1000;

		public event EventHandlerDiscStateChanged DiscStateChanged;

		private System.Windows.Forms.Timer pollTimer;
		private Hashtable discPresent = new Hashtable();

		public MonitorCDDisc()
		{
			// The discs already in the drives are the starting state; only later changes are told.
			foreach (LogicalDrive drive in LogicalDrive.GetAllLogicalDrives())
				if (drive.IsCdrom)
					discPresent[drive.RootPath] = Directory.Exists(drive.RootPath);

			pollTimer = new System.Windows.Forms.Timer();
			pollTimer.Interval = POLL_INTERVAL;
			pollTimer.Tick += new EventHandler(OnPollTimerTick);
			pollTimer.Start();
		}

		private void OnPollTimerTick(object sender, EventArgs e)
		{
			foreach (string root in new ArrayList(discPresent.Keys))
			{
				bool present = Directory.Exists(root);
				if (present == (bool)discPresent[root])
					continue;
				discPresent[root] = present;
				if (DiscStateChanged != null)
					DiscStateChanged(this, root, present);
			}
		}

		public void Dispose(bool userDisposing)
		{
			if (pollTimer != null)
			{
				pollTimer.Stop();
				pollTimer.Tick -= new EventHandler(OnPollTimerTick);
				if (userDisposing)
					pollTimer.Dispose();
				pollTimer = null;
			}
		}
	}
}
