using System;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;
using BraviVia.QUASL;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Services.Config
{
	/// <summary>
	/// Helpers for the Windows services, the background process and the per-user Run entry.
	/// Failures are logged and swallowed, never thrown.
	/// </summary>
	public class ServicesConfigHelper
	{
		[DllImport("advapi32.dll", SetLastError=true)]
		public static extern Int32 OpenSCManager(string machineName, string databaseName, ServiceControlAccessRights desiredAccess);
		[DllImport("advapi32.dll", SetLastError=true)]
		public static extern Boolean CloseServiceHandle(Int32 hSCObject);
		[DllImport("advapi32.dll", SetLastError=true)]
		public static extern Int32 OpenService(Int32 hSCManager, string serviceName, ServiceControlAccessRights desiredAccess);
		[DllImport("advapi32.dll", SetLastError=true)]
		public static extern Int32 LockServiceDatabase (Int32 handle);
		[DllImport("advapi32.dll", SetLastError=true)]
		public static extern Boolean UnlockServiceDatabase (Int32 handle);
		[DllImport("advapi32.dll", SetLastError=true)]
		public static extern Boolean ChangeServiceConfig(Int32 hService, ServiceControlType dwServiceType, ServiceStartupType dwStartType,
			Int32 dwErrorControl, string lpBinaryPathName, string lpLoadOrderGroup, IntPtr lpdwTagId,string lpDependencies, string lpServiceStartName,
			string lpPassword, string lpDisplayName);

		public enum ServiceControlType : int
		{
			OwnProcess			= 0x00000010,
			ShareProcess		= 0x00000020,
			KernelDriver		= 0x00000001,
			FileSystemDriver	= 0x00000002,
			InteractiveProcess	= 0x00000100
		};

		public enum ServiceControlAccessRights : int
		{
			StandardRightsRequired = 0xF0000,
			Connect				= 0x0001,
			CreateService		= 0x0002,
			EnumerateService	= 0x0004,
			Lock				= 0x0008,
			QueryLockStatus		= 0x0010,
			ModifyBootConfig	= 0x0020,
			AllAccess			= StandardRightsRequired|Connect|CreateService|EnumerateService|Lock|QueryLockStatus|ModifyBootConfig
		};


        public enum ServiceStartupType : int
        {
            ServiceBootStart	= 0x00000000,
            ServiceSystemStart	= 0x00000001,
            ServiceAutoStart	= 0x00000002,
            ServiceDemandStart	= 0x00000003,
            ServiceDisabled		= 0x00000004,
            /// <summary>
            /// Not a Windows value; it marks a service whose startup type could not be read.
            /// </summary>
            Unknown             = 0xFFFF
        };

        private static readonly String SERVICES_KEY = "SYSTEM\\CurrentControlSet\\Services\\";
        private static readonly String RUN_KEY = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run";
        private static readonly String PMCS_REG_VALUE = "PMCS";

        /// <summary>
        /// Writes the Start value in the service's registry key directly. This needs write access
        /// to HKLM and only takes effect at the next boot or service manager refresh. Returns false
        /// if the key is missing or the write fails.
        /// </summary>
        public static bool SetServiceStartupType(String serviceName, ServiceStartupType startupType)
        {
            RegistryKey key = null;
            
            try
            {
				key = Registry.LocalMachine.OpenSubKey(SERVICES_KEY + serviceName, true);

				if (key == null)
				{
					PTrace.WriteLine(PTraceConfig.DefaultTraceModule, "Failed to open services key", TraceLevel.Error);
					return false;
				}

				key.SetValue("Start", (int)startupType);
				return true;
            }
            catch (Exception ex)
            {
                PTrace.WriteLine(PTraceConfig.DefaultTraceModule, "Error setting service startup type " + serviceName + " " + ex.Message, TraceLevel.Error);
            }
            finally
            {
                if (key != null)
                    key.Close();
            }

            return false;
        }


        public static ServiceStartupType GetServiceStartupType(String serviceName)
        {
            ServiceStartupType retVal = ServiceStartupType.Unknown;
            RegistryKey key = null;
            
            try
            {
				// Opened writable although only read, so a caller without write access gets
				// Unknown.
				key = Registry.LocalMachine.OpenSubKey(SERVICES_KEY + serviceName, true);

				if (key == null)
				{
					PTrace.WriteLine(PTraceConfig.DefaultTraceModule, "Failed to open services key", TraceLevel.Error);
					return retVal;
				}

				// A missing Start value yields Unknown through the default argument.
				retVal = (ServiceStartupType)key.GetValue("Start", ServiceStartupType.Unknown);
            }
            catch (Exception ex)
            {
                PTrace.WriteLine(PTraceConfig.DefaultTraceModule, "Error interogating service " + serviceName + " " + ex.Message, TraceLevel.Error);
                retVal = ServiceStartupType.Unknown;
            }
            finally
            {
                if (key != null)
                    key.Close();
            }
            return retVal;
        }

        public static Boolean IsServiceEnabled(String serviceName)
        {
            ServiceStartupType start = GetServiceStartupType(serviceName);
			return (start != ServiceStartupType.ServiceDisabled && start != ServiceStartupType.Unknown);
        }

        private enum ServiceCommand { Start, Stop };

        /// <summary>
        /// Waits up to 10 seconds for the target state. A timeout, an already running or stopped
        /// service, or a missing service is logged and ignored.
        /// </summary>
        private static void SendServiceCommand(String serviceName, ServiceCommand command)
        {
            ServiceController controller = new ServiceController(serviceName);

            try
            {
                ServiceControllerStatus status = ServiceControllerStatus.Stopped;
                if (command == ServiceCommand.Start)
                {
                    controller.Start();
                    status = ServiceControllerStatus.Running;
                }
                else
                {
                    controller.Stop();
                    status = ServiceControllerStatus.Stopped;
                }                    

				controller.WaitForStatus(status, new TimeSpan(0, 0, 10));
            }
            catch (Exception ex)
            {
                PTrace.WriteLine(PTraceConfig.DefaultTraceModule,
                    "Exception trying to " + command + " " + serviceName +
                                ") (" + ex.GetType() + "): " + ex.Message, TraceLevel.Error);
            }
            finally
            {
                controller.Dispose();
            }
        }

        public static void StartService(String serviceName)
        {
            SendServiceCommand(serviceName, ServiceCommand.Start);
        }

        public static void StopService(String serviceName)
        {
            SendServiceCommand(serviceName, ServiceCommand.Stop);
        }

        /// <summary>
        /// Does nothing if a process with the service's name already runs, so repeated calls start
        /// only one instance.
        /// </summary>
        public static void StartPMCS()
        {
            if (IsPMCSActive())
                return;

            // Note: PMCS waits for a tray icon, but waiting here might cause issues if PMCS takes too long to start up.
            // Let PMCS, PMC & PMCE handle correct startup ordering.
            ProcessStartInfo startInfo = new ProcessStartInfo(GetPMCSfilename());
            startInfo.WindowStyle = ProcessWindowStyle.Minimized;
            try
            {
                Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                PTrace.WriteLine(PTraceConfig.DefaultTraceModule, "Exception trying to start PMCS " + ex.Message, System.Diagnostics.TraceLevel.Error);
            }
        }

        public static void KillPMCS()
        {
            KillPMCS(false);
        }

        /// <summary>
        /// Stop PMCS
        /// </summary>
        /// <param name="force">If true, the process is immediatly kill'ed, if false a request is
        /// sent asking it to shut down</param>
        public static void KillPMCS(Boolean force)
        {
            try
            {
                if (!force)
                    EventManager.Instance.SendMessage("PMCS.Request.Stop");
                else
                {
                    Process[] procs = Process.GetProcessesByName("PMC.Service.Main");
                    if (procs != null && procs.Length > 0)
                    {
                        foreach (Process proc in procs)
                            proc.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                PTrace.WriteLine(PTraceConfig.DefaultTraceModule, "Exception trying to kill PMCS " + ex.Message, System.Diagnostics.TraceLevel.Error);
            }
        }

        /// <summary>
        /// Waits for PMCS to start/stop.
        /// </summary>
        /// <param name="checkForRunning">The state you are waiting for PMCS to change to. True for started, false for stopped.</param>
        /// <returns>true if PMCS has the desired state, false if the timeout ticks has elapsed</returns>
        public static Boolean WaitOnPMCS(Boolean checkForRunning)
        {
            return WaitOnPMCS(checkForRunning, 0);
        }

        /// <summary>
        /// Waits for PMCS to start/stop.
        /// </summary>
        /// <param name="checkForRunning">The state you are waiting for PMCS to change to. True for started, false for stopped.</param>
        /// <param name="timeout">In milliseconds</param>
        /// <returns>true if PMCS has the desired state, false if the timeout ticks has elapsed</returns>
        public static Boolean WaitOnPMCS(Boolean checkForRunning, int timeout)
        {
            return WaitOnPMCS(checkForRunning, timeout, true);
        }

        /// <summary>
        /// Waits for PMCS to start/stop.
        /// </summary>
        /// <param name="checkForRunning">The state you are waiting for PMCS to change to. True for started, false for stopped.</param>
        /// <param name="timeout">In milliseconds</param>
        /// <param name="forceKill">If true and the PMCS process is already running, a request is send asking it 
        /// to shutdown and the process is subsequently killed if the request didn't take.</param>
        /// <returns>true if PMCS has the desired state, false if the timeout ticks has elapsed</returns>
        public static Boolean WaitOnPMCS(Boolean checkForRunning, int timeout, Boolean forceKill)
        {
            try
            {
                // One tick is 100 ns, so 10000 ticks make a millisecond. Example: a timeout of
                // 2000 gives 20,000,000 ticks, which is 2 seconds.
                long endTime = DateTime.Now.Ticks + 10000 * timeout;
                Boolean reached = IsPMCSActive() == checkForRunning;
                while (!reached && (timeout == 0 || DateTime.Now.Ticks < endTime))
                {
                    // Polls every 100 ms, so the result can lag the real change by up to that
                    // long.
                    Thread.Sleep(100);
                    reached = IsPMCSActive() == checkForRunning;
                }

                if (forceKill && !reached)
                    KillPMCS(true);

                return reached;
            }
            catch
            {
                /* eat PMCS exceptions as its not critical to scheduled recording */
                return false;
            }
        }

        /// <summary>
        /// Checks if the PMC.Service.Main process is running
        /// </summary>
        /// <returns>true if PMCS is running, otherwise false</returns>
        public static Boolean IsPMCSActive()
        {
            try
            {
                Process[] procs = Process.GetProcessesByName("PMC.Service.Main");
                // Any process with this name counts, in any session. If the lookup fails it
                // reports not running.
                return procs.Length > 0;
            }
            catch
            {
            }
            return false;
        }


        private enum RegistryKeyValueOperation { Add, Remove };

        /// <summary>
        /// Works on the current user's Run key, so the entry starts the process at that user's
        /// logon only. Removing a value that is absent throws, and that is logged.
        /// </summary>
        private static void OperateRunKey(String regValueName, String regValue, RegistryKeyValueOperation operation)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(RUN_KEY, true);
                if (key != null)
                {
                    try
                    {
                        if (operation == RegistryKeyValueOperation.Add)
                            key.SetValue(regValueName, regValue);
                        else
                            key.DeleteValue(regValueName);
                    }
                    finally
                    {
                        key.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                PTrace.WriteLine(PTraceConfig.DefaultTraceModule, "Exception trying to modify the run key: " 
                    + ex.Message, System.Diagnostics.TraceLevel.Error);
            }
        }

        public static Boolean IsPMCSInRunKey()
        {
            try
            {
                // Check to see if the registry value exists
                RegistryKey key = Registry.CurrentUser.OpenSubKey(RUN_KEY, true);
                // A missing Run key means no entry.
                if (key != null)
                {
                    Object value = key.GetValue(PMCS_REG_VALUE);
                    key.Close();
                    return (value != null);
                }
            }
            catch
            {
                /* Eat exceptions */
            }

            return false;
        }

        public static void AddPMCSToRunKey()
        {
            // The path is quoted so that spaces in it survive when the entry is run at logon.
            OperateRunKey(PMCS_REG_VALUE, "\"" + GetPMCSfilename() + "\"", RegistryKeyValueOperation.Add);
        }

        public static void RemovePMCSFromRunKey()
        {
            OperateRunKey(PMCS_REG_VALUE, String.Empty, RegistryKeyValueOperation.Remove);
        }


        /// <summary>
        /// Temporarily swaps the shared root key name to read another vendor key and then restores
        /// it, also when the read throws. Other threads can see it during the swap.
        /// </summary>
        private static String GetSharedPath()
        {
            // temper registry root keyname to get access to other keys
            String oldRootKey = PMCSettingsManager.RegistryAccess.PcleRootKeyName;
            PMCSettingsManager.RegistryAccess.PcleRootKeyName = "Software\\Elreno Systems";
            
            String path;
            try
            {
                path = PMCSettingsManager.RegistryAccess.GetLocalMachineKey("SharedPath");
            }
            finally
            {
                PMCSettingsManager.RegistryAccess.PcleRootKeyName = oldRootKey; // set it back
            }
            return path;
        }
        
        private static String GetPMCSfilename()
        {
            return GetSharedPath() + "\\Programs\\MediaCenterService\\PMC.Service.Main.exe";
        }
  
	}
}
