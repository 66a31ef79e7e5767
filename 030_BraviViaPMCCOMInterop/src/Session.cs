/*
 * Serves as the entry object for outside clients. Building one prepares the object store, creates
 * a channel manager and a task manager that the client reaches through properties, and starts the
 * background service when it is not found running. The version string comes from the assembly's
 * identity, and the service's folder comes from a registry value or a default location. Process
 * checks go by process name, or under Mono by each process's command line.
 */
using System;
using System.Runtime.InteropServices;
using BraviVia.OOF;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.MediaItems;
using Microsoft.Win32; 
using System.Diagnostics; 
using System.Reflection;


namespace BraviVia.PMC.COMInterop
{
    [Guid("90FD8122-D63C-4e0b-AD42-C6F159DD95DE")]
    public class Session
    {
        private ChannelManager _channelManager;
        private TaskManager _taskManager;

        /// <summary>
        /// Kept only when neither the assembly name nor a file version attribute gives a version.
        /// </summary>
        private string _version = "1.0";

        #region Session Members
        public Session()
        {
            // Order matters: persistence managers must be registered before the channel and task
            // managers read stored data, and the service starts last, if it isn't running.
            InitializeVersion();
            InitializePersistenceLayer();
            InitializeChannels();
            _channelManager = new ChannelManager();
            _taskManager = new TaskManager();
            if (!IsPMCSRunning())
            {
                StartPMCS();
            }
        }

        private void InitializeVersion()
        {
            Assembly assembly = this.GetType().Assembly;
            string fullName = assembly.FullName;
            int i = fullName.IndexOf("Version=");
            if (i > 0)
            {
                i += 8;
                fullName = fullName.Substring(i);
                i = fullName.IndexOf(",");
                if (i > 0)
                {
                    _version = fullName.Substring(0, i);
                    return;
                }
            }
            // Used only when the full name has no usable version; if several file version
            // attributes come back, the last one read wins.
            object[] custom = assembly.GetCustomAttributes(true);
            foreach (object obj in custom)
            {
                if (obj is AssemblyFileVersionAttribute)
                {
                    _version = (obj as AssemblyFileVersionAttribute).Version;
                }
            }
        }
        private void InitializePersistenceLayer()
        {
            // Each of the four types is looked up first, and a manager is constructed only when
            // none is found; Channel and ChannelList also get their object ID types added, and
            // InitializeAll runs once after all of them.
            IPersistenceManager pManager;
            
            pManager =
                BasePersistenceManager.GetPersistenceManagerForObject(typeof(BraviVia.OOF.DbConnection));
            if (pManager == null)
            {
                pManager = new DbConnectionPersistenceManager();
            }

            pManager =
                BasePersistenceManager.GetPersistenceManagerForObject(typeof(BraviVia.PMC.Base.Schedule.SchedulerRecordTask));
            if (pManager == null)
            {
                pManager = new BraviVia.PMC.Base.Schedule.SchedulerTaskPersistenceManager();
            }

            pManager =
                BasePersistenceManager.GetPersistenceManagerForObject(typeof(BraviVia.PMC.Base.MediaItems.Channel));
            if (pManager == null)
            {
                pManager = new BraviVia.PMC.Base.MediaItems.ChannelPersistenceManager();
            }
            BraviVia.OOF.ObjectIDManager.CreateObjectIDManager().AddType(typeof(BraviVia.PMC.Base.MediaItems.ChannelObjectID));


            pManager =
                BasePersistenceManager.GetPersistenceManagerForObject(typeof(BraviVia.PMC.Base.MediaItems.ChannelList));
            if (pManager == null)
            {
                pManager = new BraviVia.PMC.Base.MediaItems.ChannelListPersistenceManager();
            }
            BraviVia.OOF.ObjectIDManager.CreateObjectIDManager().AddType(typeof(BraviVia.PMC.Base.MediaItems.ChannelListObjectID));

            BasePersistenceManager.InitializeAll();
        }

        private void InitializeChannels()
        {
        }

        [DispId(1)]
        public IChannelManager ChannelManager
        {
            get
            {
                return _channelManager;
            }
        }

        [DispId(2)]
        public ITaskManager TaskManager
        {
            get
            {
                return _taskManager;
            }
        }

        [DispId(3)]
        public string GetVersion()
        {
            // Returns the same value as the Version property, offered as a method under its own
            // dispatch id.
            return Version;
        }

        [DispId(4)]
        public string Version
        {
            get
            {
                return _version;
            }
        }

        [DispId(5)]
        public bool IsPMCSRunning()
        {
            try
            {
                Process[] ps = Process.GetProcessesByName("PMC.Service.Main");
                // Mono names the programs it runs after itself (mono-sgen): the service is found by
                // the command line that started it.
                if (Type.GetType("Mono.Runtime") != null)
                {
                    // Under Mono, this filter over all processes replaces the name search rather
                    // than adding to it.
                    ps = Array.FindAll(Process.GetProcesses(), IsPMCSProcess);
                }
                if (ps.Length > 0)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                // Any failure while listing processes is logged and reported as not running, which
                // makes the constructor try to start the service.
                QUASL.PTrace.DERR(COMInterop.PTraceConfig.DefaultTraceModule, e);
            }
            return false;
        }
        private static bool IsPMCSProcess(Process p)
        {
            try
            {
                // Needs a process name starting with "mono" and a /proc command line containing
                // the service's executable name, compared lower-case; a process that exits
                // meanwhile or has no readable /proc entry counts as no match.
                return p.ProcessName.StartsWith("mono")
                    && System.IO.File.ReadAllText("/proc/" + p.Id + "/cmdline").ToLower().Contains("pmc.service.main.exe");
            }
            catch
            {
                return false;
            }
        }
		[DispId(6)]
        public void StartPMCS()
        {
            string cmd = GetPMCSCommand();
        	string args = GetPMCSArguments();
            // Launch failures are logged, not thrown, so creating a Session never fails on this
            // step; a second copy may start if one already runs (the constructor asks first).
            if (cmd != null)
            {
                try
                {
                    Process.Start(cmd, args);
                }
                catch (Exception e)
                {
                    QUASL.PTrace.DERR("COMInterop", "Cannot run PMCS. " + e.Message);
                }
            }

        }
        private string GetPMCSCommand()
        {
            // The path is built with the system's separator: the service started by a path with
            // backslashes takes its folder from it, and finds none of its assemblies there.
            return System.IO.Path.Combine(SharedPath, "Programs", "MediaCenterService", "PMC.Service.Main.exe");
        }

        private string GetPMCSArguments()
        {
        	return "";
        }

        private string SharedPath
        {
            get
            {
                // The registry key is closed before its value is used; when the key or the value
                // is missing, the fallback is a fixed folder under Program Files.
                RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Northwind Media");
                if (key != null)
                {
                    object val = key.GetValue("SharedPath");
                    key.Close();
                    if (val != null)
                    {
                        return val.ToString();
                    }
                }
                return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Northwind\\Shared Files";
            }
        }
        #endregion


    }
}
