/*
 * Puts a tray icon for the scheduler service on the desktop from a form that keeps its own window
 * hidden. The icon's image and tooltip show whether the service process is found and whether any
 * record task is running. Its context menu is rebuilt from the scheduler task list on each icon
 * update. Tasks are loaded once from the persistence layer into a cache sorted by next run time.
 * Watcher events for create, change and delete patch that cache and request a debounced refresh,
 * and a one-second timer polls for the service and settings processes. Closing passes through
 * IsClosingAllowed, which refuses while a record task is running or still scheduled unless a
 * warning dialog, a registry flag, a shutdown in progress or ForceExit permits it.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using BraviVia;
using BraviVia.OOF;
using BraviVia.QUASL;

using BraviVia.PMC.Base;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Service.Base;

namespace BraviVia.PMC.Tools.PMCSIcon
{
	/// <summary>
	/// Hidden host form that owns the tray icon, the task cache and the exit checks.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.NotifyIcon notifyIcon;

		/// <summary>
		/// The three icon fields are filled in the constructor from files next to the service
		/// executable; a failed load aborts construction.
		/// </summary>
		System.Drawing.Icon iconNormal;
		System.Drawing.Icon iconRecording;
		System.Drawing.Icon iconNoServer;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// When true, IsClosingAllowed permits closing without scanning the tasks.
		/// </summary>
		private bool _forceExit = false;

		/// <summary>
		/// Single-shot timer, created on first use, that merges bursts of persistence events into
		/// one icon update.
		/// </summary>
		private System.Timers.Timer _startTimerDelayTimer = null;

		private MainForm.TasklistComparer _tasklistComparer;

		private System.Windows.Forms.Timer serverCheckTimer;
		
		/// <summary>
		/// Last result of IsServerRunning, or true for the whole run when no server polling is
		/// done. IsRecording reads it, so no task counts as recording while the service is absent.
		/// </summary>
		private bool serverRunning;
		/// <summary>
		/// Last seen state of the settings process; a change makes the polling timer rebuild the
		/// menu so the Settings item's enabled state follows it.
		/// </summary>
		private bool settingsRunning;

		
		/// <summary>
		/// Task cache; null until the Tasks property first loads it.
		/// </summary>
		private System.Collections.ArrayList _tasks;
		/// <summary>
		/// Each plugin may add one item to the context menu, in list order.
		/// </summary>
		private System.Collections.ArrayList _plugins;
		
		/// <summary>
		/// Three states so the registry and file lookup for the settings program runs at most once.
		/// </summary>
		enum SettingsAvailableType { notChecked, available, unavailable }
		private SettingsAvailableType _settingsAvailable = SettingsAvailableType.notChecked;
		private string _settingsBinary = null;
		private string _settingsArguments = null;


		/// <summary>
		/// The parameter is never read.
		/// </summary>
		public MainForm( bool parameterNeededToAvoidUndesiredInstanceCreation)
		{
			// Hides the tray icon when the UI thread exits, so it does not stay in the tray after
			// the program ends.
			System.Windows.Forms.Application.ThreadExit += new EventHandler(Application_ThreadExit);

			ShowInTaskbar = false;

			WindowState = FormWindowState.Minimized;
			Visible = false;

			Closing += new CancelEventHandler(MainForm_Closing);
			Closed += new EventHandler(MainForm_Closed);

			this.VisibleChanged += new EventHandler(MainForm_VisibleChanged);


			try
			{
				// The icon directory is the command line cut just before the executable name, e.g.
				// "\"c:\\apps\\pmc.service.main.exe\" -x" gives "c:\\apps\\". If the name is
				// absent, IndexOf returns -1, Substring throws and the catch below runs.
				string runningPath = System.Environment.CommandLine.ToLower();
				if ( runningPath.StartsWith("\"") )
					runningPath = runningPath.Substring(1);
				runningPath = runningPath.Substring(0, runningPath.IndexOf("pmc.service.main.exe"));

				IconNormal    = new Icon(runningPath + "App.ico");
				IconRecording = new Icon(runningPath + "Record.ico");
				IconNoServer  = new Icon(runningPath + "NoServer.ico");
			}
			catch
			{
				// A missing icon is fatal: the failure is traced, shown to the user and rethrown
				// so no form is made.
				PTrace.DERR("PMCS.UI.SysTray", "PMCS-Icons not loaded");
				MessageBox.Show(null, "ERROR: Cannot load taskbar icons.",
					"Elreno Media Center Service", MessageBoxButtons.OK, MessageBoxIcon.Error);
				throw new System.Exception("sys tray icon creation failed");
			}

			// Watcher handlers are attached before the first UpdateIcon loads the task cache.
			this.InitializePersistenceLayer();

			this._tasklistComparer	= new MainForm.TasklistComparer();
			
			// The two built-in plugins come first, then those found by PluginManager, then wrapped
			// ones; this order sets their menu order.
			_plugins = new ArrayList();
			_plugins.Add(new Processes());
			_plugins.Add(new RecordedShows());
			
			ArrayList plugins = PluginManager.Instance.FindComponents(typeof(IPMCSIconPlugin));
			if (plugins != null)
				_plugins.AddRange(plugins);
			
			_plugins.AddRange(PMCSIconPluginWrapper.GetPlugins());

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// When the command line names the service executable, the server is taken as running
			// and no polling timer is started.
			bool useServerCheck = true;
			if ( System.Environment.CommandLine.ToLower().IndexOf("pmc.service.main") >= 0 )
				useServerCheck = false;

			serverRunning   = !useServerCheck || IsServerRunning();
			settingsRunning = settingsRunning;

			// Creates the tray icon and its first menu.
			this.UpdateIcon();
			
			if ( useServerCheck )
				this.InitializeServerCheckTimer();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}

			// The task watcher is switched off whether or not disposing is true.
			this.DisposePersistenceLayer();

			base.Dispose( disposing );
		}

		/// <summary>
		/// Icon used when the service is found and no record task is running.
		/// </summary>
		[Category("WindowStyle"), Description("Specifies the icon to be displayed when the scheduler is idle")]
		public Icon IconNormal
		{
			get 
			{
				return this.iconNormal;
			}
			set 
			{
				this.iconNormal = value;
			}
		}

		/// <summary>
		/// Icon used when the service is found and a record task is running.
		/// </summary>
		[Category("WindowStyle"), Description("Specifies the icon to be displayed when the scheduler is recording")]
		public Icon IconRecording
		{
			get 
			{
				return this.iconRecording;
			}
			set
			{
				this.iconRecording = value;
			}
			
		}

		/// <summary>
		/// Icon used when the service process is not found.
		/// </summary>
		[Category("WindowStyle"), Description("icon displayed in system tray when no server is running")]
		public Icon IconNoServer
		{
			get 
			{
				return this.iconNoServer;
			}
			set 
			{
				this.iconNoServer = value;
			}
		}



		/// <summary>
		/// Optional callback checked first by IsClosingAllowed. If it returns false, that method
		/// throws; the Closing handler then cancels and the Exit item shows an error.
		/// </summary>
		public ShutdownVerificationMethod ShutdownVerification
		{
			get { return _shutdownVerification; }
			set { _shutdownVerification = value; }
		}

		
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleBaseSize = new System.Drawing.Size(0, 0);
			this.ClientSize = new System.Drawing.Size(0, 0);
			this.Name = "MainForm";
			this.Text = "MainForm";
		}

		#endregion


		/// <summary>
		/// Builds the menu in this order: running record tasks, separator, other record tasks,
		/// separator, a Missed Items submenu, plugin items, one separator if either of those was
		/// added, Settings, Exit. Tasks that are not SchedulerRecordTask are left out. On any
		/// exception an Exit-only menu is returned.
		/// </summary>
		private ContextMenu CreateContextMenu()
		{
			try
			{
				ContextMenu		newContextMenu	= new ContextMenu();
				MenuItem		mnitExit		= new MenuItem();
				MenuItem		mnitMissedItems = new MenuItem();
				ArrayList		runningTasks	= new ArrayList();
				ArrayList		pendingTasks	= new ArrayList();


				// Tasks is sorted by NextRunTime, so each group keeps that order.
				foreach (BraviVia.PMC.Base.Schedule.AbstractSchedulerTask task in this.Tasks) 
				{
					TaskMenuItem taskMenu = new TaskMenuItem(task);

					if (task is SchedulerRecordTask) 
					{
						// Put all finally missed tasks into the Missed Items menu
						if (task.Status == SchedulerTaskStatus.missed)
						{
							// Missed tasks get no state or action items and go only into the
							// submenu.
							mnitMissedItems.MenuItems.Add(taskMenu);
							continue;
						}

						// Label precedence: SuspendedNextRun, then Suspended, then Status. The
						// translation key is "Status" plus that label.
						string statelabel = task.Status.ToString();
						if (task.SuspendedNextRun) statelabel = "suspendedNextRun";
						else if (task.Suspended) statelabel = "suspended";
						MenuItem menuStatus = new TitleMenuItem(StringTranslator.GetText("Status" + statelabel));
						taskMenu.MenuItems.Add(menuStatus);
						taskMenu.MenuItems.Add(new MenuItem("-"));

						// Add state specific menu items
						if ( this.IsRecording(task) )
						{
							// A running task offers only Stop before the shared Delete and
							// shutdown items.
							taskMenu.MenuItems.Add(new TaskMenuItem(task, StringTranslator.GetText("Stop"), TaskMenuItemAction.Stop));
							// place the task to the begining of the list
							runningTasks.Add(taskMenu);
						} 
						else if (task.DontUseSuspendResume) 
						{
							// No menu items for this task
							pendingTasks.Add(taskMenu);
						} 
						else 
						{
							// Suspend menu
							int suspendResume = 2;

							// suspendResume starts at 2 and drops once for each suspend option's
							// condition; Resume is added when exactly one dropped. Suspended task:
							// first test false, second true, leaves 1, so Resume. Active task:
							// both drop, leaves 0, no Resume. SuspendedNextRun task with a next
							// run: only the first drops, leaves 1, so Resume.
							if (((!task.Suspended) || task.SuspendedNextRun) && task.NextRunTime != DateTime.MinValue)
							{
								taskMenu.MenuItems.Add(new TaskMenuItem(task, StringTranslator.GetText("Suspend"), TaskMenuItemAction.Suspend));
								suspendResume--;
							}
							if (!task.SuspendedNextRun)
							{
								// SuspendForNextRun is offered only for repeating task types, but
								// the counter drops either way.
								if (task.Type != SchedulerTaskType.RunOnce && task.Type != SchedulerTaskType.RunOnceImmediate)
								{
									taskMenu.MenuItems.Add(new TaskMenuItem(task, StringTranslator.GetText("SuspendForNextRun"), TaskMenuItemAction.SuspendNextRun));
								}
								suspendResume--;
							}

							// Resume if either Suspend or SuspendNextRun
							if ( suspendResume == 1 && task.NextRunTime != DateTime.MinValue )
							{
								taskMenu.MenuItems.Add(new TaskMenuItem(task, StringTranslator.GetText("Resume"), TaskMenuItemAction.Resume));								
							}


							// place all other tasks to the end of the list
							pendingTasks.Add(taskMenu);
						}

						// Delete menu
						taskMenu.MenuItems.Add(new TaskMenuItem(task, StringTranslator.GetText("Delete"), TaskMenuItemAction.Delete));

						//  & Shutdown
						taskMenu.MenuItems.Add(new MenuItem("-"));
						// Delete and the shutdown toggle are added to every record task that is
						// not missed, running ones included.
						taskMenu.MenuItems.Add(new TaskMenuItem(task, StringTranslator.GetText("ToggleShutdownOnFinish"), TaskMenuItemAction.ToggleShutdownOnFinish));

					}
				}


				if (runningTasks.Count > 0)
				{
					foreach (MenuItem item in runningTasks) 
					{
						newContextMenu.MenuItems.Add(item);
					}

					MenuItem runningItemsSeparator = new MenuItem("-");
					newContextMenu.MenuItems.Add(runningItemsSeparator);
				}


				if (pendingTasks.Count > 0)
				{
					foreach (MenuItem item in pendingTasks) 
					{
						newContextMenu.MenuItems.Add(item);
					}

					MenuItem pendingItemsSeparator = new MenuItem("-");
					newContextMenu.MenuItems.Add(pendingItemsSeparator);
				}


				// Set when the missed submenu or any plugin item is added, so a single separator
				// goes before Settings and Exit.
				bool bSeperatorAdded = false;

				// Missed Items
				if (mnitMissedItems.MenuItems.Count > 0)
				{
					mnitMissedItems.Text = StringTranslator.GetText("MissedItems");
					newContextMenu.MenuItems.Add(mnitMissedItems);
										
					// The separator and Delete All Missed sit below the missed task entries in the
					// submenu.
					MenuItem mnitSeparator = new MenuItem("-");
					mnitMissedItems.MenuItems.Add(mnitSeparator);

					MenuItem mnitDeleteAllMissed = new MenuItem();
					mnitDeleteAllMissed.Text = StringTranslator.GetText("DeleteAllMissed");
					mnitDeleteAllMissed.Click += new EventHandler(this.menuItemDeleteAllMissed_Click);
					mnitMissedItems.MenuItems.Add(mnitDeleteAllMissed);

					bSeperatorAdded = true;
				}


				foreach (IPMCSIconPlugin plugin in this._plugins)
				{
					// A plugin that returns null adds nothing and does not trigger the separator.
					MenuItem pMenu = plugin.CreateMenu();
					if (pMenu != null)
					{
						bSeperatorAdded = true;
						newContextMenu.MenuItems.Add(pMenu);
					}
				}

				if (bSeperatorAdded)
				{
					MenuItem otherItemsSeparator = new MenuItem("-");
					newContextMenu.MenuItems.Add(otherItemsSeparator);
				}

				MenuItem settingsMenu = this.BuildSettingsMenu();
				if (settingsMenu != null)
				{
					newContextMenu.MenuItems.Add(settingsMenu);
				}

				// Finally: add exit menu
				mnitExit.Text = StringTranslator.GetText("Exit");
				mnitExit.Click += new EventHandler(this.menuItemExit_Click);
				newContextMenu.MenuItems.Add(mnitExit);

				return newContextMenu;
			}
			catch (Exception e)
			{
				// Fallback menu so the user can still exit after any failure while building.
				PTrace.DERR("PMCS.UI.SysTray", "CreateContextMenu failed: " + e.Message);

				ContextMenu		newContextMenu	= new ContextMenu();
				MenuItem		mnitExit		= new MenuItem();

				// Finally: add exit menu
				mnitExit.Text = StringTranslator.GetText("Exit");
				mnitExit.Click += new EventHandler(this.menuItemExit_Click);
				newContextMenu.MenuItems.Add(mnitExit);

				return newContextMenu;
			}
		}

		
		/// <summary>
		/// Returns null when the settings program is not found; the item is disabled while that
		/// program's process runs.
		/// </summary>
		private MenuItem BuildSettingsMenu()
		{
			if ( this.SettingsAvailable )
			{
				MenuItem mnitSettings = new MenuItem();
				mnitSettings.Text = StringTranslator.GetText("Settings");
				mnitSettings.Enabled = ! this.SettingsRunning;
				mnitSettings.Click += new EventHandler(this.menuItemSettings_Click);
				return mnitSettings;
			}

			return null;
		}


		/// <summary>
		/// When closing is not yet allowed, the warning dialog may set bClosingAllowed. Close then
		/// runs MainForm_Closing, which passes because the flag is now true. Exceptions, including
		/// a refused ShutdownVerification, show an error message.
		/// </summary>
		private void menuItemExit_Click(object sender, EventArgs args)
		{
			try
			{
				if (!this.IsClosingAllowed())
				{
					this.ShowWarning();

					if (!bClosingAllowed)
					{
						return;
					}
				}
				
				if (null != this.serverCheckTimer)
				{
					this.serverCheckTimer.Stop();
				}

				this.Close();
			}
			catch
			{
				ShowShutdownError();
			}
		}


		private void menuItemSettings_Click(object sender, EventArgs args)
		{
			this.ShowSettings();
		}
	
		
		/// <summary>
		/// Queries the store directly rather than the cache, deleting and committing each missed
		/// task one by one. The cache is updated by the delete watcher events this causes.
		/// </summary>
		private void menuItemDeleteAllMissed_Click(object sender, System.EventArgs e) 
		{
			IQuery query = new Query(typeof(SchedulerRecordTask));
			IQueryResult queryResult = query.Execute();

			if (queryResult == null || queryResult.Count == 0)
			{
				//no matches
				return;
			}

			foreach (SchedulerRecordTask task in queryResult) 
			{
				if (task.Status == SchedulerTaskStatus.missed)  
				{
					task.Delete();
					task.Commit();
				}
			}
		}


		/// <summary>
		/// True when no icon exists yet; false when the menu is missing, empty or holds a null
		/// entry.
		/// </summary>
		private bool IsContextMenuValid()
		{
			if (this.notifyIcon == null)
				return true;

			if (this.notifyIcon.ContextMenu == null)
				return false;

			if (this.notifyIcon.ContextMenu.MenuItems.Count == 0)
				return false;

			foreach (object o in notifyIcon.ContextMenu.MenuItems) 
			{
				if (o == null)
					return false;
			}
			return true;
		}

		private void notifyIcon_MouseDown(object sender, MouseEventArgs args)
		{
			// Build and show the context menu. It will be released by Windows when done.
			ContextMenu contextMenu = this.CreateContextMenu();
			// Shows a newly built menu at the mouse position, measured against this form.
			contextMenu.Show(this, new Point(args.X, args.Y));
		}


		private delegate void UpdateIconMethod();
		/// <summary>
		/// Runs the update through Invoke because callers include the System.Timers elapsed
		/// handler, which runs on a pool thread. Errors are logged and not rethrown.
		/// </summary>
		private void UpdateIcon() 
		{
			try 
			{
				if (this.Handle.ToInt64() != 0) 
				{
					this.Invoke(new UpdateIconMethod(UpdateIconInternal)); 
				} 
				else 
				{
					UpdateIconInternal();
				}
			} 
			catch (Exception e) 
			{
				PTrace.DERR("PMCS.UI.SysTray", e);
			}
		}
	
		
		/// <summary>
		/// The icon is made once under components, so disposing components disposes it too. Each
		/// call replaces the whole menu.
		/// </summary>
		private void UpdateIconInternal() 
		{
			if (notifyIcon == null) 
			{
				notifyIcon = new NotifyIcon(components);
				notifyIcon.Text = "";
			}

			notifyIcon.ContextMenu = this.CreateContextMenu();
			this.IsContextMenuValid();

			// Choice of image: service not found gives NoServer; otherwise any recording task
			// gives Recording; otherwise Normal.
			if (serverRunning)
			{
				if (IsRunning())
				{
					notifyIcon.Text = "Elreno PMC Scheduler (" + StringTranslator.GetText("Status" + "running") + ")";
					notifyIcon.Icon = IconRecording;
				}
				else
				{
					notifyIcon.Text = "Elreno PMC Scheduler (" + StringTranslator.GetText("Status" + "pending") + ")";
					notifyIcon.Icon = IconNormal;
				}
			}
			else
			{
				notifyIcon.Text = "Elreno PMC Scheduler (" + StringTranslator.GetText("Status" + "none") + ")";
				notifyIcon.Icon = IconNoServer;
			}
			
			notifyIcon.Visible = true;
		}

		// Persistence Layer
		private void InitializePersistenceLayer()
		{
			// The channel manager is looked up or made here; only the task manager's events are
			// watched.
			this.GetChannelPersistenceManager();
			IPersistenceManager persistenceManager = this.GetTaskPersistenceManager();

			persistenceManager.ObjectChangeDetected += new ObjectPersistencyEventHandler(this.task_ObjectChangeDetected);
			persistenceManager.ObjectCreateDetected += new ObjectPersistencyEventHandler(this.task_ObjectCreateDetected);
			persistenceManager.ObjectDeleteDetected += new ObjectPersistencyEventHandler(this.task_ObjectDeleteDetected);

			persistenceManager.EnableWatcher = true;
		}

		
		private IPersistenceManager GetChannelPersistenceManager()
		{
			// Reuses an already registered manager; otherwise makes one and registers the matching
			// object ID type.
			IPersistenceManager persistenceManager = BasePersistenceManager.GetPersistenceManagerForObject(typeof(Channel));
			
			if (persistenceManager == null)
			{
				persistenceManager = new ChannelPersistenceManager();
				ObjectIDManager.CreateObjectIDManager().AddType(typeof(ChannelObjectID));
			}

			return persistenceManager;
		}


		private IPersistenceManager GetTaskPersistenceManager()
		{
			IPersistenceManager persistenceManager = BasePersistenceManager.GetPersistenceManagerForObject(typeof(AbstractSchedulerTask));
			
			if (persistenceManager == null)
			{
				persistenceManager = new SchedulerTaskPersistenceManager();
				ObjectIDManager.CreateObjectIDManager().AddType(typeof(SchedulerRecordTaskObjectID));
			}

			return persistenceManager;
		}


		private void DisposePersistenceLayer()
		{
			// Only switches off the watcher; handlers stay attached.
			IPersistenceManager persistenceManager = BasePersistenceManager.GetPersistenceManagerForObject(typeof(AbstractSchedulerTask));
			if (persistenceManager != null)
				persistenceManager.EnableWatcher = false;
		}


		/// <summary>
		/// Only tasks already in the cache trigger a refresh; the cached object is not replaced.
		/// </summary>
		private void task_ObjectChangeDetected(object sender, ObjectPersistencyEventArgs args)
		{
			if (!(args.Object is AbstractSchedulerTask)) 
			{
				return;
			}

			AbstractSchedulerTask task = this.GetTask(args.ObjectID);
			if (task == null) 
			{
				return;
			}

			this.StartUpdateIcon();
		}


		private void task_ObjectCreateDetected(object sender, ObjectPersistencyEventArgs args)
		{
			if (!(args.Object is AbstractSchedulerTask)) 
			{
				return;
			}

			// A task already in the cache is ignored, so repeated create events do not add
			// duplicates.
			AbstractSchedulerTask task = this.GetTask(args.ObjectID);
			
			if (task != null)
			{
				return;
			}

			// Appended at the end without re-sorting by next run time.
			this.Tasks.Add(args.Object);
			this.StartUpdateIcon();
		}


		private void task_ObjectDeleteDetected(object sender, ObjectPersistencyEventArgs args)
		{
			// No type check here; any event whose ID matches a cached task removes it.
			AbstractSchedulerTask task = this.GetTask(args.ObjectID);
			if (task == null) 
			{
				return;
			}

			task.State = ObjectState.StateNone;

			this.Tasks.Remove(task);
			this.StartUpdateIcon();
		}

		
		/// <summary>
		/// Stop then Start restarts the 500 ms window. Events at 0, 200 and 400 ms give one update
		/// at about 900 ms.
		/// </summary>
		private void StartUpdateIcon()
		{
			if (this._startTimerDelayTimer == null)
			{
				this._startTimerDelayTimer = new System.Timers.Timer();
				this._startTimerDelayTimer.Interval = 500;
				this._startTimerDelayTimer.AutoReset = false;

				this._startTimerDelayTimer.Elapsed += new System.Timers.ElapsedEventHandler(this._startTimerDelayTimer_Elapsed);
			}

			this._startTimerDelayTimer.Stop();
			this._startTimerDelayTimer.Start();
		}


		private void _startTimerDelayTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			this._startTimerDelayTimer.Stop();
			this.UpdateIcon();
		}


		/// <summary>
		/// Linear search with IsEqual; returns null when nothing matches. Reading Tasks may trigger
		/// the first load.
		/// </summary>
		private AbstractSchedulerTask GetTask(IObjectID oid)
		{
			foreach (AbstractSchedulerTask task in this.Tasks) 
			{
				if (oid.IsEqual(task.ObjectID)) 
				{
					return task;
				}
			}
			return null;
		}


		private bool IsRunning()
		{
			foreach (AbstractSchedulerTask task in this.Tasks) 
			{
				if (this.IsRecording(task))
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Reports false whenever the service is absent, even if the stored status says running.
		/// </summary>
		private bool IsRecording(AbstractSchedulerTask task)
		{
			if (this.serverRunning == false)
				return false;

			return task.Status == SchedulerTaskStatus.running;
		}


		/// <summary>
		/// The first read queries all tasks and sorts them by NextRunTime. A null result caches an
		/// empty list, so the query is not run again.
		/// </summary>
		private ArrayList Tasks
		{
			get 
			{
				if (this._tasks == null) 
				{
					this._tasks = new ArrayList();

					IQuery query = new Query(typeof(AbstractSchedulerTask));
					IQueryResult queryResult = query.Execute();
				
					if (queryResult == null)
					{
						//no matches
						return this._tasks;
					}

					foreach (AbstractSchedulerTask task in queryResult) 
					{
						this._tasks.Add(task);
					}
					
					this._tasks.Sort(this._tasklistComparer);
				}
				return this._tasks;
			}
		}


		/// <summary>
		/// A Windows Forms timer, so ticks run on the UI thread.
		/// </summary>
		private void InitializeServerCheckTimer()
		{
			this.serverCheckTimer = new System.Windows.Forms.Timer();
			this.serverCheckTimer.Interval = 1000;
			this.serverCheckTimer.Tick += new EventHandler(serverCheckTimer_Tick);
			this.serverCheckTimer.Start();
		}

		
		/// <summary>
		/// The menu is rebuilt only when it is invalid or the server or settings process state has
		/// changed.
		/// </summary>
		private void serverCheckTimer_Tick(object sender, EventArgs e)
		{
			bool doUpdate = false;

			if (! this.IsContextMenuValid())
			{
				PTrace.DERR("PMCS.UI.SysTray", "ContextMenu is null");
				doUpdate = true;
			}

			bool val = this.IsServerRunning();
			if (val != this.serverRunning)
			{
				this.serverRunning = val;
				doUpdate = true;
			}

			val = this.SettingsRunning;
			if (val != this.settingsRunning)
			{
				this.settingsRunning = val;
				doUpdate = true;
			}

			if (doUpdate)
			{
				this.UpdateIcon();
			}
		}


		/// <summary>
		/// Any lookup error is taken as the server running.
		/// </summary>
		private bool IsServerRunning()
		{
			try
			{
				System.Diagnostics.Process[] items = System.Diagnostics.Process.GetProcessesByName("PMC.Service.Main");
				return items.Length > 0;
			}
			catch
			{
				// Release, return true, to avoid a SharedMemory overflow
			}

			return true;
		}


		/// <summary>
		/// On the first read, looks for the settings executable under the "Main path" registry
		/// value and stores its path and arguments. A missing key, value or file leaves it
		/// unavailable for good.
		/// </summary>
		private bool SettingsAvailable
		{
			get 
			{
				if (this._settingsAvailable == SettingsAvailableType.notChecked)
				{
					this._settingsAvailable = SettingsAvailableType.unavailable;
					Microsoft.Win32.RegistryKey root = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Elreno Systems\\MediaCenter");
					if (root != null)
					{
						object val = root.GetValue("Main path");
						if (val != null)
						{
							string settingsBinary = Path.Combine(val.ToString(), "PSST.exe");
							if (File.Exists(settingsBinary))
							{
								this._settingsBinary = settingsBinary;
								this._settingsArguments = "-resource=\"SettingsNC\" -HelpButton PMCConfig.psst";
								this._settingsAvailable = SettingsAvailableType.available;
							}
						}
						root.Close();
					}
				}
				return this._settingsAvailable == SettingsAvailableType.available;
			}
		}

		
		/// <summary>
		/// Enumerates processes on each read; any error reads as not running.
		/// </summary>
		private bool SettingsRunning
		{
			get 
			{
				try
				{
					System.Diagnostics.Process[] items = System.Diagnostics.Process.GetProcessesByName("PSST");
					return items.Length > 0;
				}
				catch 
				{
					// Release, return false
				}

				return false;
			}
		}


		private void ShowSettings()
		{
			if (this.SettingsAvailable && !this.SettingsRunning)
			{
				System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo(this._settingsBinary, this._settingsArguments);
				// Starts the program from its own directory.
				psi.WorkingDirectory = Path.GetDirectoryName(this._settingsBinary);
				System.Diagnostics.Process.Start(psi);
			}
		}


		private void MainForm_Closed(object sender, EventArgs e)
		{
			// Hides the icon at once so it leaves the tray with the form.
			if (this.notifyIcon != null)
            {
                this.notifyIcon.Visible = false;
                this.notifyIcon = null;
            }
		}

		private void Application_ThreadExit(object sender, EventArgs e)
		{
			if (this.notifyIcon != null)
            {
                this.notifyIcon.Visible = false;
                this.notifyIcon = null;
            }
		}

		/// <summary>
		/// Cancels when closing is not allowed and the dialog does not allow it, or on any
		/// exception, including a refused ShutdownVerification.
		/// </summary>
		private void MainForm_Closing(object sender, CancelEventArgs e)
		{
			try 
			{
				if (!this.IsClosingAllowed())
				{
					ShowWarning();

					if (! bClosingAllowed)
					{
						e.Cancel = true;
						return;
					}
				}
			}
			catch 
			{
				e.Cancel = true;
			}
		}

		
		private ShutdownVerificationMethod _shutdownVerification;
		/// <summary>
		/// Once true it stays true, and later checks skip the task scan.
		/// </summary>
		private bool bClosingAllowed = false;


		/// <summary>
		/// Order of checks: the verification callback, which throws on refusal; then the sticky
		/// flag; then the warning setting or ForceExit; then the task scan.
		/// </summary>
		private bool IsClosingAllowed()
		{
			if (this.ShutdownVerification != null)
			{
                if (!this.ShutdownVerification())
                {
                    throw new System.Exception("Shutdown denied");
                }
			}

			if (this.bClosingAllowed == false)
			{
				if (this.DisableExitWarning || this.ForceExit)
				{
					this.bClosingAllowed = true;
					return this.bClosingAllowed;
				}
                else
                {
                    // NOTE: simple measurement to prevent shutdown while recording is running
                    // or another recording is still scheduled
                    foreach (AbstractSchedulerTask task in this.Tasks)
                    {
                        if (task is SchedulerRecordTask)
                        {
                            if (this.IsRecording(task))
                            {
                                return false;
                            }
                            else if (!task.Suspended
                                    && (task.NextRunTime != DateTime.MinValue))
                            {
                                return false;
                            }
                        }
                    }

                    this.bClosingAllowed = true;
                }
			}
			return this.bClosingAllowed;
		}


		public bool ForceExit
		{
			get { return this._forceExit; }
			set { this._forceExit = value; }
		}


		private bool DisableExitWarning
		{
			get 
			{
				// Always true while the application is shutting down.
				if (ApplicationHelper.ShutdownRunning)
					return true;

				Microsoft.Win32.RegistryKey swRootKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Elreno Systems\\MediaCenter");
				if (swRootKey != null)
				{
					object val = swRootKey.GetValue("PMCS.DisableExitWarning");
					swRootKey.Close();
					
					if (val != null)
					{
						try
						{
							// A missing or unparsable value is treated as false.
							return bool.Parse(val.ToString());
						}
						catch
						{
							//progress below
						}
					}
				}

				return false;
			}
			set
			{
				try
				{
					// Stores the flag as text for the getter to parse; write errors are ignored.
					Microsoft.Win32.RegistryKey swRootKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Elreno Systems\\MediaCenter");
					if (swRootKey != null)
					{
						swRootKey.SetValue("PMCS.DisableExitWarning", value.ToString());
						swRootKey.Close();
					}
				}
				catch
				{
				}
			}
		}


		private void ShowWarning()
		{
			MessageBox warningDialog = new MessageBox();
			warningDialog.MessageText = StringTranslator.GetText("ExitWarning");
			warningDialog.Text = "Elreno Media Center Service";
			warningDialog.ShowMessageBoxText = StringTranslator.GetText("ExitOption");
			warningDialog.YesText = StringTranslator.GetText("Yes");
			warningDialog.NoText = StringTranslator.GetText("No");
			// The checkbox starts from the stored setting.
			warningDialog.ShowMessageBox = !this.DisableExitWarning;
			DialogResult result = warningDialog.ShowDialog();

			// Yes stores the inverted checkbox and allows closing; any other result leaves
			// bClosingAllowed unchanged.
			if (result == DialogResult.Yes)
			{
				this.DisableExitWarning = !warningDialog.ShowMessageBox;
				this.bClosingAllowed = true;
			}
		}

		private void ShowShutdownError()
		{
			MessageBox.Show(StringTranslator.GetText("ExitError"), "Elreno Media Center Service", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Keeps the form hidden and counts re-show attempts per second. More than 20 in one second
		/// shows a one-time warning on the first call of the next second.
		/// </summary>
		private void MainForm_VisibleChanged(object sender, EventArgs e)
		{
			if (!this.Visible)
				return;

			this.Visible = false;

			// The +1 means the first value can never equal the starting -1 in _lastSeconds.
			long ls = (long)DateTime.Now.TimeOfDay.TotalSeconds + 1;
			if (ls != _lastSeconds)
			{
				if (_lastCalls > 20 && _showWarning)
				{
					_showWarning = false;
					MessageBox.Show(null, "Bad Desktop manager used", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				_lastCalls = 0;
				_lastSeconds = ls;
			}
			_lastCalls++;
		}

		long _lastSeconds = -1;
		long _lastCalls = 0;
		bool _showWarning = true;

		/// <summary>
		/// Compares two tasklist items, sorted by NextRunTime.
		/// </summary>
		private class TasklistComparer : IComparer
		{
			/// <summary>
			/// Sorts ascending by NextRunTime, so tasks with DateTime.MinValue come first.
			/// </summary>
			public int Compare(object x,object y)
			{
				DateTime dx = (x as AbstractSchedulerTask).NextRunTime;
				DateTime dy = (y as AbstractSchedulerTask).NextRunTime;
				if (dx < dy)
					return -1;
				else if (dx > dy)
					return 1;
				else
					return 0;
			}
		}
	}
}
