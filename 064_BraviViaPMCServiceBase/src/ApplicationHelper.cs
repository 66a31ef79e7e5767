using Diagnostics = System.Diagnostics;
using System.Threading;
using BraviVia.QUASL;
using SettingsManager = BraviVia.PMC.PMCSettingsManager;

namespace BraviVia.PMC.Service.Base
{
	public class ApplicationHelper
	{
		static bool _shutdownRunning = false;
		const string _shutdownCommand = "shutdown.exe";
		/// <summary>
		/// -t 120 delays the Windows shutdown by 120 seconds; -c sets the message shown to the
		/// user.
		/// </summary>
		const string _shutdownArgs = "-s -c \"PMCS shutdown\" -t 120";

		public static void Initialize()
		{
			StartupPVRDeviceInstall();
		}

		/// <summary>
		/// If a DVP is plugged in, we need to reinstall the driver.
		/// The device init exceutable will check and do this.
		/// !!!Attention!!! Do not kill the process after execution,
		///                 since the decvice init exe will copy new files into the DeriverStore.
		///                 If we kill the process, it will take up to 30 minutes, 
		///                 before the CSVofflinePlugin driver is usable again!
		/// </summary>
		private static void StartupPVRDeviceInstall()
		{
			try
			{
				// The root key is switched only to read SharedPath under another vendor key, then
				// put back for later registry reads.
				string rootKeyName = SettingsManager.RegistryAccess.PcleRootKeyName;
				SettingsManager.RegistryAccess.PcleRootKeyName = @"Software\Elreno Systems";
				
				string devInitExe;
				try
				{
					devInitExe = SettingsManager.RegistryAccess.GetLocalMachineKey("SharedPath");
				}
				finally
				{
					SettingsManager.RegistryAccess.PcleRootKeyName = rootKeyName;
				}

				devInitExe += @"\Programs\PclePvr\DeviceInstall.exe";

				Diagnostics.ProcessStartInfo info = new Diagnostics.ProcessStartInfo(devInitExe);
				info.WindowStyle = Diagnostics.ProcessWindowStyle.Minimized;
				Diagnostics.Process.Start(info);
				CheckRunningDeviceInit();
			}
			catch
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, "failed to start DeviceInstall.exe");
			}
		}

		private static void CheckRunningDeviceInit()
		{
			try
			{
				// Polls at most 100 times at 100 ms, so the wait is capped near 10 seconds; it
				// returns as soon as no DeviceInstall process exists and never kills it.
				for (int i=0; i < 100; i++)
				{
					Diagnostics.Process[] runningProcesses = Diagnostics.Process.GetProcessesByName("DeviceInstall");
					if (runningProcesses.Length == 0) return;
					Thread.Sleep(100);
				}
			} 
			catch 
			{
				// If processes cannot be listed, waits the same 10 second budget the polling loop
				// would allow.
				Thread.Sleep(10000);
			}
		}

		public static bool ShutdownRunning
		{
			get { return _shutdownRunning; }
		}

		public static void SystemShutdown()
		{
			// The flag is set only after shutdown.exe starts, so a failed start lets a later call
			// try again.
			if (_shutdownRunning) return;

            // Kill the ui and object model ips processes
            KillProcesses("PMC");
			KillProcesses("VideoControl");

			try
			{
				Diagnostics.ProcessStartInfo info = new Diagnostics.ProcessStartInfo(_shutdownCommand, _shutdownArgs);
				info.CreateNoWindow = true;
				info.WindowStyle = Diagnostics.ProcessWindowStyle.Hidden;
				Diagnostics.Process.Start(info);
				_shutdownRunning = true;
			}
			catch {}
		}

		private static void KillProcesses(string name)
		{
			try
			{
				Diagnostics.Process[] processes = Diagnostics.Process.GetProcessesByName(name);
				foreach (Diagnostics.Process process in processes)
				{
					process.Kill();
					// Waits up to 10 seconds per process; any exception ends the loop, leaving the
					// remaining processes running.
					process.WaitForExit(10000);
				}
			}
			catch {}
		}
	}
}
