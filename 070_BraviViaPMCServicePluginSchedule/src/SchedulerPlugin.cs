/*
 * Runs the stored scheduler tasks at their planned times. Start loads every AbstractSchedulerTask
 * and wraps each in a ScheduleExecutor, and the persistence watcher's create, change and delete
 * events keep that list current. GetNextRunTime picks the executors due next and the wakeup time.
 * RunTimer arms one timer toward that moment in steps of at most ten minutes and prepares the
 * picked executors ten minutes ahead. _timer_Elapsed starts them and plans again. IPC messages
 * start or stop one task or reinitialize components and channels, and the synchronized handlers
 * serialize on the instance.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Timers;

using Microsoft.Win32;

using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.Record;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Service.Base;
using BraviVia.QUASL;

namespace BraviVia.PMC.Service.Plugin.Scheduler
{
	public class SchedulerPlugin : Component, IServicePlugin2, IComponentTest
	{
		/// <summary>
		/// Set by each constructor call so the static Initialize can reach the latest instance;
		/// null until one is built.
		/// </summary>
		private static SchedulerPlugin _instance = null;

		/// <summary>
		/// Kept in fields so Stop removes the same delegate instances that Start added.
		/// </summary>
		private ObjectPersistencyEventHandler onObjectCreateDetected = null;
		private ObjectPersistencyEventHandler onObjectChangeDetected = null;
		private ObjectPersistencyEventHandler onObjectDeleteDetected = null;

		private IPersistenceManager _pm = null;

		/// <summary>
		/// One executor per known task, found by task object ID through GetScheduleExecutor.
		/// </summary>
		private ScheduleExecutorCollection _schedulerObjects = null;
		/// <summary>
		/// Executors picked by GetNextRunTime for the next timer firing; refilled on each
		/// StartTimer and emptied by StartExecutors.
		/// </summary>
		private ScheduleExecutorCollection _schedulerObjectsToRunNextTime = null;
		private System.Timers.Timer _timer = null;
		/// <summary>
		/// UTC time five minutes before the earliest waiting record task, or MinValue when there is
		/// none.
		/// </summary>
		private DateTime _wakeupTime = DateTime.MinValue;
		/// <summary>
		/// True while InitializeScheduledObjects adds tasks, so RunImmediateTasks waits until every
		/// task is loaded.
		/// </summary>
		private bool _runImmediateSuspended = false;

		/// <summary>
		/// One-shot 500 ms timer that merges a burst of watcher events into one re-plan.
		/// </summary>
		private System.Timers.Timer _startTimerDelayTimer = null;
		private bool _startTimerRunImmediateTasks = false;

		private IPCMessageFilter _runMessageFilter = null;
		private IPCMessageFilter _stopMessageFilter = null;
		private IPCMessageFilter _settingsChangedMessageFilter = null;
		private IPCMessageFilter _prepareMessageFilter = null;

		/// <summary>
		/// Set once a started task has ShutdownOnFinish and not cleared here, so every later
		/// StartTimer may shut the system down once AllowShutdown agrees.
		/// </summary>
		private bool _shutdownOnIdle = false;

		/// <summary>
		/// UTC ticks of the planned run and of its preparation point ten minutes earlier; zero
		/// means none or already handled.
		/// </summary>
		private long _timerEndTicks = 0;
		private long _timerPrepareTicks = 0;

		/// <summary>
		/// Builds collections, handlers, the main timer and IPC filters but subscribes to nothing;
		/// Start does the wiring.
		/// </summary>
		public SchedulerPlugin()
		{
			_schedulerObjects = new ScheduleExecutorCollection();
			_schedulerObjectsToRunNextTime = new ScheduleExecutorCollection();

			onObjectCreateDetected = new ObjectPersistencyEventHandler(OnObjectCreateDetected);
			onObjectChangeDetected = new ObjectPersistencyEventHandler(OnObjectChangeDetected);
			onObjectDeleteDetected = new ObjectPersistencyEventHandler(OnObjectDeleteDetected);

			_timer = new System.Timers.Timer();
			_timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
			
			_runMessageFilter = new IPCMessageFilter("Command.Task.Run", new IPCMessageEventHandler(OnIPCMessage_Run));
			_stopMessageFilter = new IPCMessageFilter("Command.Task.Stop", new IPCMessageEventHandler(OnIPCMessage_Stop));
			_prepareMessageFilter = new IPCMessageFilter("Command.Scheduler.Prepare", new IPCMessageEventHandler(OnIPCMessage_Prepare));
			_settingsChangedMessageFilter = new IPCMessageFilter("PMC.Settings.Changed", new IPCMessageEventHandler(OnIPCMessage_SettingsChanged));

			_instance = this;
		}

		#region IComponentTest implementation

		/// <summary>
		/// Reports an error unless the plugin manager holds at least one RecorderProcess and at
		/// least one IRecorder component.
		/// </summary>
		public ComponentTestResult VerifyComponent()
		{
			ArrayList recorders = PluginManager.Instance.FindComponents(typeof(RecorderProcess));
			if (recorders.Count == 0)
			{
				return new ComponentTestResult(this, ComponentTestResultType.error);
			}

			recorders = PluginManager.Instance.FindComponents(typeof(IRecorder));
			if (recorders.Count == 0)
			{
				return new ComponentTestResult(this, ComponentTestResultType.error);
			}

			return new ComponentTestResult(this, ComponentTestResultType.ok);
		}

		#endregion

		#region IServicePlugin2 implementation

		public void Init(string[] args)
		{
		}

		/// <summary>
		/// Throws when no persistence manager serves AbstractSchedulerTask. Being synchronized,
		/// watcher events raised while tasks load wait until Start returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void Start()
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Start Scheduler");

			if (PersistenceManager == null)
			{
				throw new Exception("Cannot start scheduler plugin because persistence manager for AbstractSchedulerTask object is not found");
			}
			
			PersistenceManager.ObjectChangeDetected += onObjectChangeDetected;
			PersistenceManager.ObjectCreateDetected += onObjectCreateDetected;
			PersistenceManager.ObjectDeleteDetected += onObjectDeleteDetected;
			PersistenceManager.EnableWatcher = true;

			RemoveOldTaskResults();

			InitializeScheduledObjects();

			EventManager.Instance.AddFilter(_runMessageFilter);
			EventManager.Instance.AddFilter(_stopMessageFilter);
			EventManager.Instance.AddFilter(_prepareMessageFilter);
			EventManager.Instance.AddFilter(_settingsChangedMessageFilter);

			SystemEvents.TimeChanged += new EventHandler(SystemEvents_TimeChanged);

			// Planned last, after all tasks are loaded and the IPC filters are in place.
			StartTimer();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void Stop()
		{
			// The timer stops first so no run starts while the handlers are unhooked.
			StopTimer();
			
			// Delegates compare equal by target and method, so this new delegate removes the one
			// added in Start.
			SystemEvents.TimeChanged -= new EventHandler(SystemEvents_TimeChanged);

			EventManager.Instance.RemoveFilter(_runMessageFilter);
			EventManager.Instance.RemoveFilter(_stopMessageFilter);
			EventManager.Instance.RemoveFilter(_prepareMessageFilter);
			EventManager.Instance.RemoveFilter(_settingsChangedMessageFilter);

			PersistenceManager.EnableWatcher = false;
			PersistenceManager.ObjectChangeDetected -= onObjectChangeDetected;
			PersistenceManager.ObjectCreateDetected -= onObjectCreateDetected;
			PersistenceManager.ObjectDeleteDetected -= onObjectDeleteDetected;

			// Every executor is stopped with true once all event sources are detached.
			foreach (ScheduleExecutor executor in _schedulerObjects)
			{
				executor.Stop(true);
			}

			PTrace.D2(PTraceConfig.DefaultTraceModule, "Stop Scheduler");
		}

		/// <summary>
		/// Raised by StartTimer after each re-plan; exceptions from handlers are swallowed there.
		/// </summary>
		private EventHandler _wakeupTimeChangedEvent;
		public event EventHandler WakeupTimeChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_wakeupTimeChangedEvent = (EventHandler)System.Delegate.Combine(_wakeupTimeChangedEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_wakeupTimeChangedEvent = (EventHandler)System.Delegate.Remove(_wakeupTimeChangedEvent,value);
			}
		}
	
		/// <summary>
		/// During a running shutdown this always allows it. Otherwise it refuses once the wakeup
		/// time has passed while a pending, unsuspended record task waits in the next-run list, or
		/// while any executor runs. Example: a record task at 20:00 UTC gives wakeup 19:55, so at
		/// 19:57 the answer is false.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public bool AllowShutdown()
		{
			if (ApplicationHelper.ShutdownRunning)
			{
				return true;
			}

			if (_wakeupTime != DateTime.MinValue)
			{
				if (_wakeupTime <= DateTime.Now.ToUniversalTime())
				{
					foreach (ScheduleExecutor executor in _schedulerObjectsToRunNextTime)
					{
						if ((executor.Task as SchedulerRecordTask != null) && (executor.Task.Status == SchedulerTaskStatus.pending) && (!executor.Task.Suspended))
						{
							return false;
						}
					}
				}
			}

			foreach (ScheduleExecutor executor in _schedulerObjects)
			{
				if (executor.State == ScheduleExecutorState.StateRunning)
				{
					return false;
				}
			}

			return true;
		}

		public DateTime GetWakeupTime()
		{
			// MinValue is returned unconverted so callers can still test for no wakeup.
			if (_wakeupTime == DateTime.MinValue) return _wakeupTime;
			return _wakeupTime.ToLocalTime();
		}

		#endregion

		#region Private members

		/// <summary>
		/// Looked up once and cached; a null lookup is tried again on the next access.
		/// </summary>
		private IPersistenceManager PersistenceManager
		{
			get
			{
				if (_pm == null)
				{
					_pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(AbstractSchedulerTask));
				}

				return _pm;
			}
		}

		/// <summary>
		/// A null or empty query result leaves the list unchanged; otherwise immediate tasks start
		/// once, after every task has been added.
		/// </summary>
		private void InitializeScheduledObjects()
		{
			_runImmediateSuspended = true;

			IQuery query = new Query(typeof(AbstractSchedulerTask));
			IQueryResult result = query.Execute();

			if ((result == null) || (result.Count == 0))
			{
				_runImmediateSuspended = false;
				return;
			}

			foreach (AbstractSchedulerTask task in result)
			{
				AddTask(task);
			}

			_runImmediateSuspended = false;

			RunImmediateTasks();
		}

		/// <summary>
		/// Logs details for record and process tasks and wraps every task in a new executor;
		/// callers check for duplicate IDs first.
		/// </summary>
		private void AddTask(AbstractSchedulerTask task)
		{
			if (task is SchedulerRecordTask)
			{
				SchedulerRecordTask recordTask = task as SchedulerRecordTask;

				PTrace.D2(PTraceConfig.DefaultTraceModule, "channel: " + ((recordTask.Channel != null)?recordTask.Channel.Name:"no channel") + " at " + task.NextRunTime.ToString() + " in state " + task.Status);
			}
			else if (task is SchedulerProcessExecutorTask)
			{
				SchedulerProcessExecutorTask processTask = task as SchedulerProcessExecutorTask;

				PTrace.D2(PTraceConfig.DefaultTraceModule, "process: " + processTask.ProcessName + " at " + task.NextRunTime.ToString() + " in state " + task.Status);
			}

			_schedulerObjects.Add(new ScheduleExecutor(task));
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void OnObjectCreateDetected(object sender, ObjectPersistencyEventArgs args)
		{
			// A task already known by this ID is logged and ignored, with the timer left running.
			ScheduleExecutor executor = _schedulerObjects.GetScheduleExecutor(args.ObjectID);
			if (executor != null)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, "recreating a task");
				return;
			}

			PTrace.D2(PTraceConfig.DefaultTraceModule, "Task creation detected: " + args.ObjectID.IDToString());

			StopTimer();

			AddTask(args.Object as AbstractSchedulerTask);

			// The main timer stays stopped until the delay timer fires 500 ms later.
			StartTimerSetup(true);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		private void OnObjectChangeDetected(object sender, ObjectPersistencyEventArgs args)
		{
			ScheduleExecutor executor = _schedulerObjects.GetScheduleExecutor(args.ObjectID);
			if (executor == null)
			{
				return;
			}
			
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Task change detected: " + args.ObjectID.IDToString());

			StopTimer();

			// Unknown IDs were ignored above, so only tracked tasks reach Update.
			executor.Update();

			StartTimerSetup(true);

			// Plans at once as well, so the timer runs during the 500 ms delay.
			RunImmediateTasks();
			StartTimer();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		private void OnObjectDeleteDetected(object sender, ObjectPersistencyEventArgs args)
		{
			ScheduleExecutor executor = _schedulerObjects.GetScheduleExecutor(args.ObjectID);
			if (executor == null)
			{
				return;
			}
			
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Task delete detected: " + args.ObjectID.IDToString());

			StopTimer();

			// The executor is deleted before it leaves the list, so GetNextRunTime no longer sees
			// it.
			executor.Delete();
			_schedulerObjects.Remove(executor);

			// Passes false, but a true already set in the same burst survives because the flag is
			// or-ed.
			StartTimerSetup(false);
		}

		/// <summary>
		/// Each call restarts the countdown. Example: a create at 0 s and a change at 0.3 s give a
		/// single re-plan at 0.8 s with immediate tasks run.
		/// </summary>
		private void StartTimerSetup(bool runImmediate)
		{
			if (_startTimerDelayTimer == null)
			{
				_startTimerDelayTimer = new System.Timers.Timer();
				_startTimerDelayTimer.Interval = 500;
				_startTimerDelayTimer.AutoReset = false;
				_startTimerDelayTimer.Elapsed += new ElapsedEventHandler(_startTimerDelayTimer_Elapsed);
			}

			_startTimerDelayTimer.Stop();

			_startTimerRunImmediateTasks |= runImmediate;

			_startTimerDelayTimer.Start();
		}

		/// <summary>
		/// Runs on a timer thread and is synchronized with the other event handlers.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void _startTimerDelayTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			_startTimerDelayTimer.Stop();

			_startTimerRunImmediateTasks = false;

			// Starts pending run-once-immediate tasks, then plans and arms the main timer.
			RunImmediateTasks();
			StartTimer();
		}

		private void RemoveOldTaskResults()
		{
			SchedulerTaskResultCleanupProcess process = new SchedulerTaskResultCleanupProcess();
			process.MaximumAge = new TimeSpan(7, 0, 0);
			process.Start();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		private void SystemEvents_TimeChanged(object sender, EventArgs e)
		{
			PTrace.D1(PTraceConfig.DefaultTraceModule, "SystemEvent.TimeChanged catched");

			// Re-planning at once avoids waiting up to ten minutes for the capped timer to notice
			// the new clock.
			StopTimer();
			RunImmediateTasks();
			StartTimer();
		}

		/// <summary>
		/// Both marks are reset and GetNextRunTime refreshes the wakeup time and next-run list; the
		/// timer is armed only when a timed run exists. Wakeup listeners are told in every case
		/// except during shutdown.
		/// </summary>
		private void StartTimer()
		{
			if (ApplicationHelper.ShutdownRunning)
			{
				return; // no timer while shutting down
			}

			_timerPrepareTicks = 0;
			_timerEndTicks = 0;

			DateTime nextRunTime = GetNextRunTime();
			if (nextRunTime != DateTime.MinValue)
			{
				// Example: a run at 20:00:00 UTC gives a preparation point at 19:50:00.
				_timerEndTicks = nextRunTime.Ticks;
				// workaround: smart scan wil hang if run always at the same time -> smart scan always starts 10mins before target time
				_timerPrepareTicks = _timerEndTicks - TimeSpan.TicksPerMinute * 10;
				if (_timerPrepareTicks < 0)
				{
					_timerPrepareTicks = 0;
				}
				RunTimer();
			}

			if (_wakeupTimeChangedEvent != null)
			{
				try
				{
					_wakeupTimeChangedEvent(this, EventArgs.Empty);
				}
				catch {}
			}

			if (_shutdownOnIdle && AllowShutdown())
			{
				ApplicationHelper.SystemShutdown();
			}
		}

		/// <summary>
		/// Example: at 19:00 with the run at 20:00 and preparation at 19:50, the wait is 60
		/// minutes, cut to 50 for preparation and then capped at 10. The timer fires at 19:10, and
		/// _timer_Elapsed sees time left and calls back here. At 19:50 preparation runs and is
		/// zeroed.
		/// </summary>
		private void RunTimer()
		{
			const long TIMERLIMIT = TimeSpan.TicksPerMinute * 10;

			long timerEnd = _timerEndTicks;
			long timer;
			timer = timerEnd - DateTime.Now.ToUniversalTime().Ticks;
			// Under 1 ms (10000 ticks) left, the run happens now with a null sender so
			// _timer_Elapsed skips its recheck.
			if (timer < 10000)
			{
				_timerPrepareTicks = 0;
				_timer_Elapsed(null, null);
				return;
			}

			if (_timerPrepareTicks > 0)
			{
				long prepare;
				prepare = _timerPrepareTicks - DateTime.Now.ToUniversalTime().Ticks;
				if (prepare < 10000)
				{
					_timerPrepareTicks = 0;
					PTrace.D2(PTraceConfig.DefaultTraceModule, "RunTimer: Start Task Preparation -> initiate conflict handling");
					PrepareExecutors();
				}
				else if (prepare < timer)
				{
					timer = prepare;
				}
			}

			if (timer > TIMERLIMIT)
			{
				timer = TIMERLIMIT;  // restrict timer time to 10min for time changes
			}

			// timer is at least 10000 ticks here, so the interval is at least 1 ms.
			_timer.Interval = timer / (double)TimeSpan.TicksPerMillisecond; // Interval in ms
			_timer.Start();
		}

		private void StopTimer()
		{
			_timer.Stop();
		}

		/// <summary>
		/// Only executors waiting to run whose task is pending or suspended count. Wakeup is the
		/// earliest record task's run minus five minutes. Timed runs keep all executors sharing the
		/// earliest time: tasks at 20:00, 20:00 and 21:00 leave two in the list and return 20:00.
		/// </summary>
		private DateTime GetNextRunTime()
		{
			DateTime nextRunTime = DateTime.MinValue;
			_wakeupTime = DateTime.MinValue;

			_schedulerObjectsToRunNextTime.Clear();

			bool runImmediatePending = false;
			foreach (ScheduleExecutor executor in _schedulerObjects)
			{
				if (executor.IsWaitingToBeExecuted())
				{
					if ((executor.Task.Status == SchedulerTaskStatus.pending) || (executor.Task.Suspended))
					{
						if (executor.Task as SchedulerRecordTask != null)
						{
							DateTime nrt = executor.NextRunTime;
							if (nrt != DateTime.MinValue)
							{
								DateTime dt = nrt.AddMinutes(-5); // 5 Minuten vorher
								if ((_wakeupTime == DateTime.MinValue) || (dt < _wakeupTime))
								{
									_wakeupTime = dt;
								}
							}
						}

						if (executor.Task.Type == SchedulerTaskType.RunOnceImmediate)
						{
							if (!runImmediatePending)
							{
								// The first immediate task drops timed executors gathered so far;
								// later immediate tasks are appended.
								_schedulerObjectsToRunNextTime.Clear();
							}

							_schedulerObjectsToRunNextTime.Add(executor);
							runImmediatePending = true;

							// With an immediate task, MinValue is returned so StartTimer arms no
							// timer; RunImmediateTasks starts them instead.
							nextRunTime = DateTime.MinValue; // compatibility
						}
						else if (!runImmediatePending)
						{
							DateTime nrt = executor.NextRunTime;
							if (nrt != DateTime.MinValue)
							{
								if ((nrt < nextRunTime) || (nextRunTime == DateTime.MinValue))
								{
									nextRunTime = new DateTime(executor.NextRunTime.Ticks);

									_schedulerObjectsToRunNextTime.Clear();
									_schedulerObjectsToRunNextTime.Add(executor);
								}
								else if (nrt == nextRunTime)
								{
									_schedulerObjectsToRunNextTime.Add(executor);
								}
							}
						}
					}
				}
			}

			// No timed run also clears a wakeup time set by record tasks.
			if (nextRunTime == DateTime.MinValue)
			{
				_wakeupTime = DateTime.MinValue;
			}

			PTrace.D2(PTraceConfig.DefaultTraceModule, "NextRunTime: " + nextRunTime.ToString());
			PTrace.D2(PTraceConfig.DefaultTraceModule, "WakeUpTime : " + _wakeupTime.ToString());
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Object to run: " + _schedulerObjectsToRunNextTime.Count);
			return nextRunTime;
		}

		/// <summary>
		/// Real firings recheck the remaining time because the interval may have been capped or the
		/// clock moved; with 1 ms or more left, RunTimer rearms and may prepare.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void _timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			StopTimer();
			if (sender != null) // else no real elapsed call
			{
				// check again for time changes
				const long TIMERLIMIT = TimeSpan.TicksPerMillisecond;
				long timerEnd = _timerEndTicks;
				long timer;
				timer = timerEnd - DateTime.Now.ToUniversalTime().Ticks;
				if (timer >= TIMERLIMIT)
				{
					PTrace.D2(PTraceConfig.DefaultTraceModule, "Elapsed: update timer (" + timer + "," + TIMERLIMIT + ")");
					RunTimer();
					return;
				}
			}

			StartExecutors();

			StartTimer();
		}

		/// <summary>
		/// An exception from one executor is swallowed so the rest still start; the list is cleared
		/// afterwards.
		/// </summary>
		private void StartExecutors()
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Start Tasks");

			foreach (ScheduleExecutor executor in _schedulerObjectsToRunNextTime)
			{
				try
				{
					if (executor.Task.ShutdownOnFinish)
					{
						_shutdownOnIdle = true;
					}

					executor.Start();
				}
				catch {}
			}

			_schedulerObjectsToRunNextTime.Clear();

			MemoryHelper.CollectMemory();
		}

		/// <summary>
		/// Called from RunTimer when the preparation point is reached.
		/// </summary>
		private void PrepareExecutors()
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Prepare Tasks");

			// A copy: preparing commits tasks, and the change events this raises re-plan on the
			// watcher's thread, which clears the list while it is walked here.
			foreach (ScheduleExecutor executor in new ArrayList(_schedulerObjectsToRunNextTime))
			{
				executor.Prepare();
			}
		}

		/// <summary>
		/// Starts every pending RunOnceImmediate executor, whatever the next-run list holds;
		/// exceptions are swallowed per executor.
		/// </summary>
		private void RunImmediateTasks()
		{
			if (_runImmediateSuspended)
			{
				return; // wait until everything is initialized
			}

			if (_schedulerObjects == null)
			{
				return;
			}

			foreach (ScheduleExecutor executor in _schedulerObjects)
			{
				if ((executor.State == ScheduleExecutorState.StatePending) && (executor.Task.Type == SchedulerTaskType.RunOnceImmediate))
				{
					try
					{
						if (executor.Task.ShutdownOnFinish)
						{
							_shutdownOnIdle = true;
						}

						executor.Start();
					}
					catch {}
				}
			}

			MemoryHelper.CollectMemory();
		}

		/// <summary>
		/// message.Data holds the task ID string. Unknown IDs are ignored and only pending
		/// executors start, with the timer stopped around the start and planned again after.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void OnIPCMessage_Run(object sender, IPCMessage message)
		{
			SchedulerRecordTaskObjectID schedulerId = new SchedulerRecordTaskObjectID();
			schedulerId.IDFromString(message.Data);
			ScheduleExecutor executor = _schedulerObjects.GetScheduleExecutor(schedulerId);
			if (executor == null)
			{
				return; // not found
			}

			if (executor.State == ScheduleExecutorState.StatePending)
			{
				StopTimer();
				try
				{
					executor.Start(true);
				}
				catch {}
				StartTimer();
			}
		}

		/// <summary>
		/// Only a running executor whose process exists and is not a RecorderProcess is stopped.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void OnIPCMessage_Stop(object sender, IPCMessage message)
		{
			SchedulerRecordTaskObjectID schedulerId = new SchedulerRecordTaskObjectID();
			schedulerId.IDFromString(message.Data);
			ScheduleExecutor executor = _schedulerObjects.GetScheduleExecutor(schedulerId);
			if (executor == null)
			{
				return; // not found
			}

			if (executor.State == ScheduleExecutorState.StateRunning)
			{
				if ((executor.Process != null) && (!(executor.Process is RecorderProcess)))
				{
					StopTimer();
					try
					{
						executor.Stop();
					}
					catch {}
					StartTimer();
				}
			}
		}

		/// <summary>
		/// Not synchronized; each call skips its work while any executor runs.
		/// </summary>
		private void OnIPCMessage_Prepare(object sender, IPCMessage message)
		{
			InitializeComponents();
			InitializeChannels(true);
		}

		private void OnIPCMessage_SettingsChanged(object sender, IPCMessage message)
		{
			InitializeChannels(true);

			// ChannelFinderProcess will suppress reinitialization if already running
			// -> deactivate to force reinitialization when next run
			ChannelFinderProcess.Instance.Deactivate();
		}

		/// <summary>
		/// Blocks the calling thread, polling every 100 ms, until the channel finder stops running.
		/// </summary>
		protected void InitializeChannels(bool force)
		{
			if (!CanRunInitialize())
			{
				return;
			}

			if (force)
			{
				// force smart scan in next initialize
				ChannelFinderProcess.Instance.SkipSmartScan = false;
			}

			ChannelFinderProcess.InitializeChannels();

			while (ChannelFinderProcess.Instance.IsRunning())
			{
				System.Threading.Thread.Sleep(100);
			}
		}

		protected void InitializeComponents()
		{
			if (!CanRunInitialize())
			{
				return;
			}

			PTrace.D2(PTraceConfig.DefaultTraceModule, "Reinitialize components");
			PluginManager.Instance.InitializeComponents();
		}

		/// <summary>
		/// Used by both initializers to skip work while any task is running.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private bool CanRunInitialize()
		{
			foreach (ScheduleExecutor executor in _schedulerObjects)
			{
				if (executor.State is ScheduleExecutorStateRunning)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Does nothing when no instance exists; channels are initialized without forcing a smart
		/// scan.
		/// </summary>
		public static void Initialize()
		{
			if (_instance != null)
			{
				_instance.InitializeComponents();
				_instance.InitializeChannels(false);
			}
		}

		#endregion
	}
}
