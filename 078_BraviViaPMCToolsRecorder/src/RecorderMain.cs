/*
 * Runs one recording session. Main writes the user, working directory, command line and arguments
 * to a fixed log file, takes an optional task ID from the arguments, and calls Run. Initialize
 * sets up the UI wrapper, plugins, media items, the database connection and settings. Run finds
 * the recorder component by type name and gives it the task loaded from persistence. It then
 * connects IPC and events, starts the process, and blocks in a hidden control form's message loop.
 * Afterwards it runs a thread watcher, disconnects, and sends an end message carrying the
 * recorder's delta.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Ports;

using System.Net.Sockets;

using System.Windows.Forms;


using BraviVia.OOF;
using BraviVia.PMC;

using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Processes;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.UI;
using BraviVia.PMC.Base.Settings;
using BraviVia.PMC.Base.MediaItems;

using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Plugins.Record;
using Environment = System.Environment;

namespace BraviVia.PMC.Tools.Recorder
{
	/// <summary>
	/// Main startup for Recorder application.
	/// Creates PluginManager, UIWrapper, as well as locating plugins, creating
	/// MediaItems and DBConnection.  Finally the actual RecorderProcess is created
	/// and executed.
	/// </summary>
	public partial class RecorderMain : PMCApplication
	{
		[STAThread]
		static void Main(string[] args)
		{
			Log.WriteLine(@"C:\recorder.txt", "Recorder is started", false);
			Log.WriteLine(@"C:\recorder.txt", "User: " + Environment.UserDomainName + "\\" + Environment.UserName);
			Log.WriteLine(@"C:\recorder.txt", "Working Directory: " + Environment.CurrentDirectory);
			Log.WriteLine(@"C:\recorder.txt", "CommandLine: " + Environment.CommandLine);
			foreach (string a in args)
			{
				Log.WriteLine(@"C:\recorder.txt", a);
			}

			RecorderMain main = new RecorderMain();
			// Only a lone "-task=" argument is used: "-task=42" gives TaskID "42" once
			// Substring(6) strips the six-character prefix. Any other arguments leave TaskID null,
			// so Task stays null.
			if (args.Length == 1 && args[0].StartsWith("-task="))
			{
				main.TaskID = args[0].Substring(6);
			}

			main.Run();

			Log.WriteLine(@"C:\recorder.txt", "Recorder is stopped");
		}
		
		private PluginManager _pluginmanager = null;
		private UIWrapper _uimanager = null;
		
		/// <summary>
		/// Full type name that GetRecorderProcess passes to PluginManager.FindComponents.
		/// </summary>
		private string _startupProcessName = "BraviVia.PMC.Plugins.Record.RecorderProcess";
		private string _taskID = null;
		private SchedulerRecordTask _task = null;

		protected override void Initialize()
		{
			Log.WriteLine(@"C:\recorder.txt", "Initialize");
			if (CurrentProcess != null)
			{
				Log.WriteLine(@"C:\recorder.txt", "Process: "+CurrentProcess.Name);
			}
			else
			{
				Log.WriteLine(@"C:\recorder.txt", "Process: unknown");
			}
			PMCProcess.Application = this;

			// locate those plugins that should be loaded on startup

			string path = ".\\";
			_uimanager = new UIWrapper(this);

			_pluginmanager = PluginManager.Instance;
			// These patterns are added before LocatePlugins is called below.
			_pluginmanager.IgnorePatterns.Add("PMC.UI.");
			_pluginmanager.IgnorePatterns.Add("PMC.Plugins.DSPC.");
			_pluginmanager.IgnorePatterns.Add("PMC.Plugins.WMCE.");
			_pluginmanager.IgnorePatterns.Add("PMC.Base.Remote.");

			// The ".\\" path is relative to the current working directory, which Main logs.
			_pluginmanager.LocatePlugins(path);

			InitializeMediaItems();

			InitializeDBConnection();
			
			// now this tells the settings manager to initialize itself
			// and all other settings instances to load from persistence
			// this should be done at the end of the Initialize method only!
			SettingsManager.Instance.Initialize();
		}

		protected string StartupProcessName
		{
			get
			{
				return _startupProcessName;
			}
		}
		
		protected string TaskID
		{
			get
			{
				return _taskID;
			}
			set
			{
				_taskID = value;
			}
		}
		
		protected SchedulerRecordTask Task
		{
			get
			{
				// The task is fetched on the first read and cached. If no persistence manager
				// exists or the lookup returns nothing, _task stays null and the next read tries
				// again.
				if (_task == null && TaskID != null)
				{
					IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(SchedulerRecordTask));
					if (pm != null)
					{
						SchedulerRecordTaskObjectID id = new SchedulerRecordTaskObjectID();
						id.IDFromString(TaskID);
						_task = pm.SelectWithObjectID(id) as SchedulerRecordTask;
					}
				}
				return _task;
			}
		}

		public override void Run()
		{
			Log.WriteLine(@"C:\recorder.txt", "get process");
			RecorderProcess recorder = GetRecorderProcess();

			// Null when no single component matches, or when the match is not a RecorderProcess.
			if (recorder == null)
			{
				Log.WriteLine(@"C:\recorder.txt", "Error: Cannot locate startup process");
				return;
			}

			Log.WriteLine(@"C:\recorder.txt", "Set Task");
			// Reading Task here triggers the lazy load from persistence.
			recorder.Task = Task;
			Log.WriteLine(@"C:\recorder.txt", "recorder.Task = "+((recorder.Task == null) ? "not set" : "set"));

			recorder.IPCConnect();
			
			EventManager.Instance.BeginReceive();
			EventManager.Instance.SendMessage("Recorder.Start");
				
			Log.WriteLine(@"C:\recorder.txt", "start process");
			StartProcess(recorder);	// create thread
			
			ProcessControlForm ctlform = new ProcessControlForm(recorder);
			ctlform.Hide();
			
			// Blocks until the hidden form's message loop ends, so the watcher and teardown below
			// run only after that.
			Application.Run(ctlform);
			
			Log.WriteLine(@"C:\recorder.txt", "Run thread watcher");
			ThreadWatcher watcher = ThreadWatcher.CreateThreadWatcher();
			watcher.Run();
			
			recorder.IPCDisconnect();

			// _delta is taken as ticks by the TimeSpan constructor.
			EventManager.Instance.SendMessage("Recorder.End", "Delta="+(new TimeSpan(recorder._delta).ToString()));
			EventManager.Instance.EndReceive();
		}
		
		private RecorderProcess GetRecorderProcess()
		{
			ArrayList comps = PluginManager.Instance.FindComponents(StartupProcessName);
			// Exactly one match is required; several matches count as failure.
			if (comps.Count == 1 && comps[0] is PMCProcess)
			{
				return comps[0] as RecorderProcess;
			}
			return null;
		}
	}
}
