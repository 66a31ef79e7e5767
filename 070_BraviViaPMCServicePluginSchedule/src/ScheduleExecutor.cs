/*
 * Tracks one scheduled task through a small state machine and runs its worker process when the
 * task is due. ScheduleExecutor keeps the task, its next run time and the current state object,
 * and passes each operation (Create, Update, Start, Stop, Prepare, Delete) to that state; whatever
 * state comes back becomes the executor's new state. The three states are shared singletons: None
 * means the task is not tracked, Pending means it waits for its next run, and Running means its
 * worker is active. Events from the worker process move the executor from Pending to Running and
 * back, and they commit the task's status as they do so.
 */
using System;
using System.Threading;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.IPC;
using BraviVia.OOF;
using BraviVia.PMC.Base.Processes;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.Record;
using BraviVia.QUASL;
using BraviVia.PMC.Service.Base;

namespace BraviVia.PMC.Service.Plugin.Scheduler
{
	/// <summary>
	/// Holds the one trace module that every PTrace call in this file logs through.
	/// </summary>
	public class PTraceConfig
	{
		public static PTraceModule DefaultTraceModule = new PTraceModule("PMCS.Scheduler");
	}

	public class ScheduleExecutor
	{
		private AbstractSchedulerTask _Task;
		/// <summary>
		/// DateTime.MinValue stands for "no upcoming run". UpdateNextRunTime also resets any time
		/// already in the past to this value.
		/// </summary>
		private DateTime _NextRunTime = DateTime.MinValue;
		private ScheduleExecutorState _State;


		private IWorkerProcess	_process = null;

		public ScheduleExecutor(AbstractSchedulerTask task)
		{
			Task = task;

			// The state is set to None before Create is called, so a new task always enters
			// through ScheduleExecutorStateNone.Create, which decides whether it becomes Pending.
			State = ScheduleExecutorState.StateNone;
			State = State.Create(this);
		}

		public AbstractSchedulerTask Task
		{
			get { return _Task;  }
			set { _Task = value; }
		}

		public DateTime NextRunTime
		{
			get { return _NextRunTime;  }
			set { _NextRunTime = value; }
		}


		public IWorkerProcess Process
		{
			get
			{
				// The process is built once on first access. Record tasks get a new
				// RecorderProcess, and process-executor tasks use their own process. For any other
				// task, or when the cast yields null, the getter returns null and tries again on
				// the next access.
				if (_process == null)
				{
					if (Task is SchedulerRecordTask)
					{
						_process = new RecorderProcess();
						(_process as RecorderProcess).Task = Task as SchedulerRecordTask;
						// The handlers are attached only when the process is created, so each
						// event is wired to this executor once.
						_process.WorkerDone += new EventHandler(_process_WorkerDone);
						_process.WorkerStarting += new EventHandler(_process_WorkerStarting);
						_process.WorkerEnding += new EventHandler(_process_WorkerEnding);
					}
					else if (Task is SchedulerProcessExecutorTask)
					{
						_process = (Task as SchedulerProcessExecutorTask).Process as IWorkerProcess;
						if (_process != null)
						{
							_process.WorkerDone += new EventHandler(_process_WorkerDone);
							_process.WorkerStarting += new EventHandler(_process_WorkerStarting);
							_process.WorkerEnding += new EventHandler(_process_WorkerEnding);
						}
					}
				}
				return _process;
			}
		}

		public ScheduleExecutorState State
		{
			get { return _State; }
			set
			{
				// Only a real change is logged and stored, because states often return themselves.
				if (value != _State)
				{
					PTrace.D2(PTraceConfig.DefaultTraceModule, "SetState: " + value.ToString());
					_State = value;
				}
			}
		}

		public void UpdateNextRunTime()
		{
			State.UpdateNextRunTime(this);
		}


		public void Update()
		{
			State = State.Update(this);
		}

		public void Delete()
		{
			// The task's object state is reset before the state machine runs its Delete. From
			// Running, the worker is stopped first and the executor ends up Pending.
			Task.State = ObjectState.StateNone;
			State = State.Delete(this);
		}

		public void Start()
		{
			Start(false);
		}

		public void Start(bool forceRun)
		{
			State = State.Start(this, forceRun);
		}

		public void Stop()
		{
			Stop(false);
		}

		public void Prepare()
		{
			State = State.Prepare(this);
		}


		#region State Handling

		public virtual bool IsWaitingToBeExecuted()
		{
			return State.IsWaitingToBeExecuted();
		}


		public void Stop(bool bEndApplication)
		{
			// When the executor is running and bEndApplication is set, Stop runs on the Running
			// state first. It then runs again on whatever state results, which may already be a
			// different one if the worker's events changed State in between.
			if (State == ScheduleExecutorState.StateRunning)
			{
				if (bEndApplication)
				{
					State = State.Stop(this);
				}
			}

			State = State.Stop(this);
		}

		#endregion State Handling
		#region Private methods

		private void _process_WorkerDone(object sender, EventArgs e)
		{
			// ignore if already stopped
			PTrace.D2(PTraceConfig.DefaultTraceModule, "WorkerDone received");
			// A WorkerDone that arrives after the executor has left Running is ignored. Otherwise
			// Stop goes to the Running state, which stops the process if it is still running.
			if (State == ScheduleExecutorState.StateRunning)
			{
				Process.Deactivate();

				PTrace.D2(PTraceConfig.DefaultTraceModule, "Worker has ended, call Stop()");
				Stop();
			}
		}

		private void _process_WorkerEnding(object sender, EventArgs e)
		{
			// Called when the worker finishes. It releases the process, puts the task back in
			// pending status (a missed status is kept), records the end of execution, and then
			// decides whether the task has a future run.
			PTrace.D2(PTraceConfig.DefaultTraceModule, "WorkerEnding received: " + Task.ObjectID.IDToString());

			Process.Deactivate();

			if (Process is RecorderProcess)
			{
				(Process as RecorderProcess).IPCDisconnect();
			}

			PTrace.D2(PTraceConfig.DefaultTraceModule, "->pending");
			if (Task.Status != SchedulerTaskStatus.missed)
			{
				Task.Status = SchedulerTaskStatus.pending;
			}
			Task.AnnounceExecutionEnd();
			Task.Commit();

			UpdateNextRunTime();
			// With no future run and no missed status, the task is deleted and the executor stops
			// tracking it. A missed task is kept as Pending, so Create or Start can handle it
			// later.
			if (NextRunTime == DateTime.MinValue && Task.Status != SchedulerTaskStatus.missed)
			{
				//
				// no next runtime -> delete it
				//
				Task.Delete();
				Task.Commit();
				State = ScheduleExecutorState.StateNone;
			}
			else
			{
				State = ScheduleExecutorState.StatePending;
				RecorderHelper.SyncFromEPG(Task as SchedulerRecordTask);
			}

			// The final step after a run, on both branches, is a memory collection.
			MemoryHelper.CollectMemory();
		}

		private void _process_WorkerStarting(object sender, EventArgs e)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "WorkerStarting received");

			// A recorder's IPC is connected before the state becomes Running, the reverse of the
			// disconnect in WorkerEnding.
			if (Process is RecorderProcess)
			{
				(Process as RecorderProcess).IPCConnect();
			}
			State = ScheduleExecutorState.StateRunning;
		}

		#endregion
	}


	/// <summary>
	/// Base for the three states. Each operation returns the state the executor should move to, and
	/// returning this means no change. The singletons are created lazily on first access.
	/// </summary>
	public abstract class ScheduleExecutorState
	{
		// State Singletons
		private static ScheduleExecutorState _StateNone;
		private static ScheduleExecutorState _StatePending;
		private static ScheduleExecutorState _StateRunning;

		public abstract ScheduleExecutorState Create(ScheduleExecutor obj);
		public abstract ScheduleExecutorState Update(ScheduleExecutor obj);
		public abstract ScheduleExecutorState Delete(ScheduleExecutor obj);
		public abstract ScheduleExecutorState Start(ScheduleExecutor obj, bool forceRun);
		public abstract ScheduleExecutorState Stop(ScheduleExecutor obj);
		public abstract ScheduleExecutorState Prepare(ScheduleExecutor obj);


		// none is the state in which an object
		// is not tracked in the executor
		#region StateNone
		public static ScheduleExecutorState StateNone
		{
			get
			{
				if (_StateNone == null)
				{
					_StateNone = new ScheduleExecutorStateNone();
				}
				return _StateNone;
			}
		}
		#endregion
		#region StateRunning
		// running  is the state in which
		// an object is tracked and currently running
		public static ScheduleExecutorState StateRunning
		{
			get
			{
				if (_StateRunning == null)
				{
					_StateRunning = new ScheduleExecutorStateRunning();
				}
				return _StateRunning;
			}
		}
		#endregion
		#region StatePending
		// waiting is the state in which an object
		// is tracked and currently waiting for the next run
		public static ScheduleExecutorState StatePending
		{
			get
			{
				if (_StatePending == null)
				{
					_StatePending = new ScheduleExecutorStatePending();
				}
				return _StatePending;
			}
		}
		#endregion


		public virtual void UpdateNextRunTime(ScheduleExecutor obj)
		{
			// The task's time is copied only when it is set. A task without a time keeps the
			// executor's previous value, which the next check may clear.
			if (obj.Task != null && obj.Task.NextRunTime != DateTime.MinValue)
			{
				obj.NextRunTime = new DateTime(obj.Task.NextRunTime.Ticks);
			}
			// Times are compared in UTC. Example: a next run at 10:00 UTC checked at 10:05 UTC
			// becomes MinValue, so the task counts as having no next run.
			if (obj.NextRunTime < DateTime.Now.ToUniversalTime())
			{
				obj.NextRunTime = DateTime.MinValue;
			}
		}

		/// <summary>
		/// Only the Pending state overrides this to return true.
		/// </summary>
		public virtual bool IsWaitingToBeExecuted()
		{
			return false;
		}
	}


	public class ScheduleExecutorStateNone : ScheduleExecutorState
	{
		/// <summary>
		/// bring in a new Task and track it
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override ScheduleExecutorState Create(ScheduleExecutor obj)
		{
			// A task that another process is already executing stays in None and is not tracked
			// here.
			if (obj.Task.ExecutingProcessId > 0)
			{
				return this;
			}

			PTrace.D2(PTraceConfig.DefaultTraceModule, "None_Create: " + obj.Task.ObjectID.IDToString());

			bool bAlreadyMissed = false;
			SchedulerRecordTask raskAsRecordTask = obj.Task as SchedulerRecordTask;
			if (raskAsRecordTask != null)
			{
				// A record task without a channel is marked missed once, a notice is sent, and the
				// task goes Pending. If it was already missed, bAlreadyMissed sends it to the
				// missed branch below, where it can be auto-deleted.
				if (raskAsRecordTask.Channel == null)
				{
					if (obj.Task.Status != SchedulerTaskStatus.missed)
					{
						PTrace.D2(PTraceConfig.DefaultTraceModule, "->missed (no channel)");
						obj.Task.Status = SchedulerTaskStatus.missed;
						obj.Task.Commit();

						// announce
						EventManager.Instance.SendMessage("Command.Notification", "Warning:@taskchannelnotfound;" + raskAsRecordTask.StartTime.ToLocalTime().ToString());

						return StatePending;
					}
					bAlreadyMissed = true;
				}
			}

			obj.UpdateNextRunTime();

			RecorderHelper.SyncFromEPG(raskAsRecordTask);

			if (obj.Task.Suspended == false)
			{
				// Handles a one-time task whose start time has passed but whose end has not.
				// Example: start 20:00, end 21:00, checked at 20:15 UTC. NextRunTime was cleared
				// as past, but EndTime is still ahead, so the task becomes RunOnceImmediate and is
				// started on the next Start.
				if (bAlreadyMissed == false && obj.Task.Type == SchedulerTaskType.RunOnce && obj.NextRunTime == DateTime.MinValue)
				{
					// existing record task, started not too long ago
					// start immediately
					if (obj.Task.EndTime > DateTime.Now.ToUniversalTime())
					{
						PTrace.D2(PTraceConfig.DefaultTraceModule, "->recording has already begun. start immediately");
						obj.Task.Type = SchedulerTaskType.RunOnceImmediate;
					}
				}

				if (bAlreadyMissed == false && (obj.NextRunTime != DateTime.MinValue || obj.Task.Type == SchedulerTaskType.RunOnceImmediate))
				{
					// new task -> pending
					PTrace.D2(PTraceConfig.DefaultTraceModule, "->pending");
					obj.Task.Status = SchedulerTaskStatus.pending;
					obj.Task.Commit();
				}
				else
				{
					// A task that was already missed is deleted when the setting allows it. A task
					// that only now has no next run is marked missed, and a notice is sent for
					// recordings.
					if (obj.Task.Status == SchedulerTaskStatus.missed)
					{
						PTrace.D2(PTraceConfig.DefaultTraceModule, "->delete_missed");
						if (AutoDeleteMissedTasks == true)
						{
							obj.Task.Delete();
							obj.Task.Commit();
						}
					}
					else
					{
						PTrace.D2(PTraceConfig.DefaultTraceModule, "->missed (no next run)");
						obj.Task.Status = SchedulerTaskStatus.missed;
						obj.Task.Commit();

						if (raskAsRecordTask != null)
						{
							// announce
							EventManager.Instance.SendMessage("Command.Notification", "Warning:@taskmissed.recording;" + raskAsRecordTask.Channel.Name + ";" + raskAsRecordTask.StartTime.ToLocalTime().ToString());
						}
					}
				}
			}

			// Suspended tasks do not go through the branches above. With no next run, they are
			// marked missed and their suspension flags are cleared. Otherwise they stay pending.
			if (obj.Task.Suspended)
			{
				if (obj.NextRunTime == DateTime.MinValue)
				{
					PTrace.D2(PTraceConfig.DefaultTraceModule, "->missed (suspened an no next run)");

					obj.Task.Status = SchedulerTaskStatus.missed;
					obj.Task.Suspended = false;
					obj.Task.SuspendedNextRun = false;
					obj.Task.Commit();

					if (raskAsRecordTask != null && raskAsRecordTask.Channel != null)
					{
						// announce
						EventManager.Instance.SendMessage("Command.Notification", "Warning:@taskmissed.recording;" + raskAsRecordTask.Channel.Name + ";" + raskAsRecordTask.StartTime.ToLocalTime().ToString());
					}
				}
				else
				{
					PTrace.D2(PTraceConfig.DefaultTraceModule, "->pending");
					obj.Task.Status = SchedulerTaskStatus.pending;
					obj.Task.Commit();
				}
			}

			// Every path except the executing-process check returns Pending, including tasks just
			// deleted or marked missed.
			return ScheduleExecutorState.StatePending;
		}
		/// <summary>
		/// an object has been permanently removed from the db and is
		/// thus no longer tracked in a state
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override ScheduleExecutorState Delete(ScheduleExecutor obj)
		{
			return this;
		}
		/// <summary>
		/// no state change can occur
		/// on an object that is not tracked
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override ScheduleExecutorState Update(ScheduleExecutor obj)
		{
			return this;
		}
		public override ScheduleExecutorState Start(ScheduleExecutor obj, bool forceRun)
		{
			return this;
		}
		public override ScheduleExecutorState Stop(ScheduleExecutor obj)
		{
			return this;
		}
		public override ScheduleExecutorState Prepare(ScheduleExecutor obj)
		{
			return this;
		}

		/// <summary>
		/// Reads a boolean from the current user's registry. A missing key, a missing value or text
		/// that does not parse as a boolean all give true.
		/// </summary>
		private bool AutoDeleteMissedTasks
		{
			get
			{
				Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Elreno Systems\\MediaCenter");
				if (rk != null)
				{
					Object r = rk.GetValue("PMCS.AutoDeleteMissedTasks");
					if (r != null)
					{
						try
						{
							return bool.Parse(r.ToString());
						} catch {}
					}
				}

				return true;
			}
		}
	}


	public class ScheduleExecutorStatePending : ScheduleExecutorState
	{
		public override ScheduleExecutorState Create(ScheduleExecutor obj)
		{
			return this;
		}

		/// <summary>
		/// While pending, Update only refreshes the next run time.
		/// </summary>
		public override ScheduleExecutorState Update(ScheduleExecutor obj)
		{
			obj.UpdateNextRunTime();
			return this;
		}

		public override ScheduleExecutorState Delete(ScheduleExecutor obj)
		{
			return ScheduleExecutorState.StateNone;
		}

		public override ScheduleExecutorState Start(ScheduleExecutor obj, bool forceRun)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Pending_Start: " + obj.Task.ObjectID.IDToString());

			bool bResetToPending = true;

			// forceRun starts a suspended task anyway. Without it, a suspended task only has its
			// skip-next-run suspension consumed.
			if (obj.Task.Suspended == false || forceRun == true)
			{
				SchedulerRecordTask raskAsRecordTask = obj.Task as SchedulerRecordTask;
				if (raskAsRecordTask != null)
				{
					if (raskAsRecordTask.Channel == null)
					{
						PTrace.D2(PTraceConfig.DefaultTraceModule, "->missed (no channel)");
						obj.Task.Status = SchedulerTaskStatus.missed;
						obj.Task.Commit();

						// announce
						EventManager.Instance.SendMessage("Command.Notification", "Warning:@taskchannelnotfound;" + raskAsRecordTask.StartTime.ToLocalTime().ToString());
						return StatePending;
					}
				}

				// An immediate task runs once and is turned back into a plain RunOnce with pending
				// status, so it is not treated as immediate again.
				if (obj.Task.Type == SchedulerTaskType.RunOnceImmediate)
				{
					PTrace.D2(PTraceConfig.DefaultTraceModule, "->pending");
					obj.Task.Type = SchedulerTaskType.RunOnce;
					obj.Task.Status = SchedulerTaskStatus.pending;
				}

				if (obj.Task.Status == SchedulerTaskStatus.pending)
				{
					// If another process claims the run, a notice is sent and the method returns
					// at once. Nothing below runs, including the status reset.
					if (obj.Task.AnnounceExecutionBegin() == false)
					{
						// announce
						EventManager.Instance.SendMessage("Command.Notification", "Warning:@taskexecutedbyanotherprocess;" + obj.Task.StartTime.ToLocalTime().ToString());

						return StatePending;
					}

					obj.Task.LastRunTime = new DateTime((DateTime.Now.ToUniversalTime()).Ticks);

					PTrace.D2(PTraceConfig.DefaultTraceModule, "->preparingToRun");
					obj.Task.Status = SchedulerTaskStatus.preparingToRun;
					// The task is committed before Process.Start, so preparingToRun (or running,
					// for process tasks) and the new LastRunTime are saved before the worker
					// begins.
					obj.Task.ExecutionCount++;

					//Make a worker thread
					if (obj.Process != null)
					{
						if (raskAsRecordTask != null)
						{
							EventManager.Instance.SendMessage("Command.Notification", "Information:@taskstarted.recording;" +
								raskAsRecordTask.Channel.Name + ";" + raskAsRecordTask.LastRunTime.ToString());
						}

						SchedulerProcessExecutorTask taskAsProcessExecutorTask = obj.Task as SchedulerProcessExecutorTask;
						if (taskAsProcessExecutorTask != null)
						{
							EventManager.Instance.SendMessage("Command.Notification", "Information:@taskstarted.process;" + taskAsProcessExecutorTask.ProcessName);

							// set status directly, otherwise the updated runtime will be lost if the programm is forcibly et
							obj.Task.Status = SchedulerTaskStatus.running;
						}

						//
						// Start the executing Process
						//
						obj.Task.Commit();
						obj.Process.Start();

						// Priority is lowered only after the start, and only for process-executor
						// tasks running in a PMCWorkerProcess.
						if (taskAsProcessExecutorTask != null && obj.Process is PMCWorkerProcess)
						{
							(obj.Process as PMCWorkerProcess).Priority = ThreadPriority.BelowNormal;
						}

						// Only a worker that actually started skips the reset to pending. When no
						// process is available, the task is committed, an error notice is sent,
						// and the task falls back to pending below.
						bResetToPending = false;
					}
					else
					{
						obj.Task.Commit();

						if (raskAsRecordTask != null)
						{
							EventManager.Instance.SendMessage("Command.Notification", "Error:@tasknocomponent.recording;" +
								raskAsRecordTask.Channel.Name + ";" + raskAsRecordTask.LastRunTime.ToLocalTime().ToString());
						}

						SchedulerProcessExecutorTask taskAsProcessExecutorTask = obj.Task as SchedulerProcessExecutorTask;
						if (taskAsProcessExecutorTask != null)
						{
							EventManager.Instance.SendMessage("Command.Notification", "Error:@tasknocomponent.process;" + taskAsProcessExecutorTask.ProcessName);
						}
					}
				}
			}
			else
			{
				// handling suspended tasks
				if (obj.Task.SuspendedNextRun == true)
				{
					// A skipped suspended run uses up a one-run suspension: both flags are
					// cleared, so the following run goes ahead normally.
					obj.Task.SuspendedNextRun = false;
					obj.Task.Suspended = false;
				}
			}

			obj.UpdateNextRunTime();

			// A task that is still suspended with no future run is marked missed instead of
			// pending.
			if (obj.Task.Suspended == true && obj.NextRunTime == DateTime.MinValue)
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "->missed (suspended and no next runtime)");
				obj.Task.Status = SchedulerTaskStatus.missed;
				obj.Task.Commit();
				bResetToPending = false;
			}

			if (bResetToPending)
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "->pending");
				obj.Task.Status = SchedulerTaskStatus.pending;
				obj.Task.Commit();
			}

			// Returning obj.State rather than this keeps a state that the worker events set during
			// Process.Start, such as Running from WorkerStarting. That state is not overwritten
			// with Pending when Start assigns the result.
			return obj.State;
		}

		public override ScheduleExecutorState Stop(ScheduleExecutor obj)
		{
			// Only a pending task has its status cleared and its execution end announced. Every
			// task leaves tracking.
			if (obj.Task.Status == SchedulerTaskStatus.pending)
			{
				obj.Task.Status = SchedulerTaskStatus.none;
				obj.Task.AnnounceExecutionEnd();
				obj.Task.Commit();
			}
			return ScheduleExecutorState.StateNone;
		}
		
		public override ScheduleExecutorState Prepare(ScheduleExecutor obj)
		{
			// Preparation applies only to tasks in pending status.
			if (obj.Task.Status != SchedulerTaskStatus.pending)
			{
				return this;
			}

			// The scheduler plugin is initialized ahead of time for regular, non-suspended runs.
			// Immediate runs skip this step.
			if (obj.Task.Suspended == false && obj.Task.Type != SchedulerTaskType.RunOnceImmediate)
			{
				// preload scheduler plugin
				SchedulerPlugin.Initialize();
			}

			RecorderHelper.SyncFromEPG(obj.Task as SchedulerRecordTask);

			if (obj.Process != null)
			{
				PrepareRecording(obj.Process as RecorderProcess);
			}

			return this;
		}

		private void PrepareRecording(RecorderProcess process)
		{
			// Non-recorder processes arrive here as null through the as cast and are skipped.
			if (process == null)
				return;

			process.Prepare();
		}

		public override bool IsWaitingToBeExecuted()
		{
			return true;
		}
	}


	public class ScheduleExecutorStateRunning : ScheduleExecutorState
	{
		public override ScheduleExecutorState Create(ScheduleExecutor obj)
		{
			return this;
		}
		public override ScheduleExecutorState Update(ScheduleExecutor obj)
		{
			return this;
		}
		/// <summary>
		/// The worker is stopped, and then Pending is returned. That return value replaces whatever
		/// state obj.Stop set, so a deleted running task ends up Pending.
		/// </summary>
		public override ScheduleExecutorState Delete(ScheduleExecutor obj)
		{
			obj.Stop();
			return ScheduleExecutorState.StatePending;
		}
		public override ScheduleExecutorState Start(ScheduleExecutor obj, bool forceRun)
		{
			return this;
		}
		public override ScheduleExecutorState Stop(ScheduleExecutor obj)
		{
			// Only a process that is still running is stopped. The current obj.State is returned,
			// so any change the worker's events made is kept.
			if (obj.Process != null && obj.Process.IsRunning())
			{
				obj.Process.Stop();
			}

			return obj.State;
		}
		public override ScheduleExecutorState Prepare(ScheduleExecutor obj)
		{
			return this;
		}
	}
}
