/*
 * Runs one scheduled recording task as a worker process. RunWorker drives the whole sequence: it
 * initializes the channels, validates the task, computes UTC start and end times, locks a
 * recorder, records on a background thread, releases the recorder and imports the result as a
 * media item. Progress and errors go out as IPC messages. Incoming IPC commands can stop the
 * recording, query state or set audio mute. StopRecording is the shared stop path: it sets
 * _terminating, which the wait loops in Record poll, and StopImplementation blocks on _recording
 * until RunWorker has finished. Prepare and SolveConflicts can suspend this task or conflicting
 * tasks based on priority.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading;

using BraviVia.PMC;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.Processes;
using BraviVia.PMC.Base.Remote;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.Record;
using BraviVia.LORRETOR.Base.Record;
using System.Reflection;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.Record
{
    /// <summary>
    /// State is shared between the thread running RunWorker, the recording thread and the IPC and
    /// recorder event callbacks, which coordinate through plain bool fields polled in sleep loops.
    /// </summary>
    public class RecorderProcess : PMCWorkerProcess
    {
        private Guid processID;

		private OOF.PropertyChangeEventHandler _propertyChangeHandler = null;

        /// <summary>
        /// Both handlers are kept as fields so DisposeRecorder can unsubscribe the same delegate
        /// instances that InitializeRecorder subscribed.
        /// </summary>
        private RecordingResultEventHandler _handlerRecordingResultReady = null;
        private EventHandler _handlerRecordingInterrupted = null;

        private IPCMessageFilter _ipcMessageFilter = null;
        /// <summary>
        /// IPCConnect subscribes this instance and IPCDisconnect removes it; because one instance
        /// is reused, the -= matches the earlier +=.
        /// </summary>
        private IPCMessageEventHandler _ipcMessageEventHandler = null;

        /// <summary>
        /// Runs RecordWorker; stays null in debug mode, where no recording thread is started.
        /// </summary>
        private Thread _recordingThread = null;

        private IRecorder _recorder = null;
        private bool _removeTaskAfterFinish = true; 

        /// <summary>
        /// Set by StopRecording and reset at the start of Record; it ends both wait loops in
        /// Record.
        /// </summary>
        private bool _terminating = false;
        /// <summary>
        /// True only between a successful Lock in InitializeRecorder and the next StopRecording. It
        /// makes StopRecording stop the device only when this process holds it, and makes a second
        /// stop a no-op.
        /// </summary>
        private bool _recorderLocked = false;
        /// <summary>
        /// True while RunWorker is in progress; StopImplementation waits for it to clear.
        /// </summary>
        private bool _recording = false;
        /// <summary>
        /// Ensures a result is imported once, even when it arrives both through
        /// RecordingResultReady and through the explicit ImportResult call after recording.
        /// </summary>
        private bool _resultImported = false;

        /// <summary>
        /// When true, Record starts no thread and RecordWorker is never run; Record only waits for
        /// the end time or a stop.
        /// </summary>
        private bool bDebugMode = false;

        /// <summary>
        /// Name of the current stage, reported as "ph=" in the Command.Get.Info reply.
        /// </summary>
        private String _phase = "";

        /// <summary>
        /// Ticks between UTC now and the computed start time, taken when RecordWorker begins;
        /// positive when the start is late. Example: start 20:00:00 and worker at 20:00:03 gives
        /// 30,000,000.
        /// </summary>
        public long _delta = 0L;

		/// <summary>
		/// Makes InitializeChannels run the channel finder once per instance, although it is called
		/// from several places.
		/// </summary>
		private bool _channelsInitialized = false;

		public RecorderProcess() : base( "RecorderProcess.title" )
		{
            // Generate a unique id for this process; this will make it easier to parse
            // the logs because they can be filtered by process id
            processID = Guid.NewGuid();

            Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": Recorder Process created");

            _handlerRecordingResultReady = new RecordingResultEventHandler( RecordingResultReady );
            _handlerRecordingInterrupted = new EventHandler(RecordingInterrupted);

			_propertyChangeHandler = new OOF.PropertyChangeEventHandler( this.task_PropertyChange );

			_ipcMessageFilter = new IPCMessageFilter( "Recorder.Command", new IPCMessageEventHandler( HandleIPCMessage ) );
			_ipcMessageEventHandler = new IPCMessageEventHandler( HandleIPCMessage );
		
		}

        /// <summary>
        /// Detaches the result and interrupt handlers and returns early when no recorder is set.
        /// The recorder reference is kept, because ImportResult still reads from it afterwards.
        /// </summary>
        private void DisposeRecorder()
        {
            if (this._recorder == null)
            {
                return; 
            }

            this._recorder.RecordingResultReady -= this._handlerRecordingResultReady;
            this._recorder.RecordingInterrupted -= this._handlerRecordingInterrupted;
        }
		
		/// <summary>
		/// The task to run. It must be set before RunWorker, because InitializeTask throws when it
		/// is null.
		/// </summary>
		public SchedulerRecordTask Task
		{
			set
			{
				this.task = value;
			}
			
			get 
			{
				return this.task;
			}
		}

		public IRecorder Recorder
		{
			set 
			{
				this._recorder = value;
			}
			
			get 
			{
				// Resolves lazily. It tries the task's ChannelDescriptorID first, or else the
				// Capture.DefaultDevice setting, matched by id string against the channel's
				// descriptors. If nothing matches, or the match yields no recorder, it falls back
				// to a recorder for the whole channel. It stays null when the task or its channel
				// is missing, and is resolved again on every read while null.
				if (this._recorder == null)
				{
					InitializeChannels();
					if (this.Task != null && this.Task.Channel != null)
					{
						Log.WriteLine("C:\\PMCSTasks.txt", "RecorderProcess_Recorder: " + this.Task.ObjectID.IDToString());
						Log.WriteLine("C:\\PMCSTasks.txt", "channeldescriptors=" + this.Task.Channel.ChannelDescriptors.Count);
						// get default recorder
						string defaultRecorderDescriptorID = this.Task.ChannelDescriptorID;
						if (defaultRecorderDescriptorID == null)
						{
							// A failing settings lookup is ignored; the id stays null and the
							// channel-level fallback is used.
							try
							{
								defaultRecorderDescriptorID = PmcSettingsManager.GetInstance().GetProperty("Capture.DefaultDevice");
							}
							catch {}
						}
						if (defaultRecorderDescriptorID != null)
						{
							foreach (object descriptor in this.Task.Channel.ChannelDescriptors)
							{
								OOF.IObjectID descriptorID = descriptor as OOF.IObjectID;
								if (descriptorID != null && descriptorID.IDToString() == defaultRecorderDescriptorID)
								{
									// When a matching descriptor yields no recorder, the loop
									// continues, so later descriptors with the same id are still
									// tried before the fallback.
									this._recorder = RecorderHelper.GetRecorder(descriptor);
									if (this._recorder != null)
									{
										return this._recorder;
									}
								}
							}
						}
						this._recorder = RecorderHelper.GetRecorder(this.Task.Channel);
					}
				}
				return this._recorder;
			}
		}

		public bool RemoveTaskWhenFinished 
		{
			get 
			{
				return this._removeTaskAfterFinish;
			}
			
			set 
			{
				this._removeTaskAfterFinish = value;
			}
		}


        /// <summary>
        /// Set from GetStartTime. Record and RecordWorker compare it, and EndTime, against UTC now.
        /// </summary>
        protected DateTime StartTime 
        {
            get 
            {
                return this._startTime;
            }
            set 
            {
                Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": set start time to " + value.ToString());
                this._startTime = value;
            }
        }

        protected DateTime EndTime 
        {
            get 
            {
                return this._endTime;
            }
            set
            {
                Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": set end time to " + value.ToString());
                this._endTime = value;
            }
        }
		
		/// <summary>
		/// Uses the field rather than the Recorder property, so activation never triggers recorder
		/// resolution; a recorder without IComponentControl is skipped.
		/// </summary>
		public override void Activate() 
		{
			IComponentControl control = this._recorder as IComponentControl;
			if (control != null)		
			{
				control.Activate();
			}
			base.Activate();
		}

		/// <summary>
		/// Besides the recorder, also deactivates the shared channel finder instance.
		/// </summary>
		public override void Deactivate()
		{
			IComponentControl control = this._recorder as IComponentControl;
			if (control != null)		
			{
				control.Deactivate();
			}
			BraviVia.PMC.Base.Player.ChannelFinderProcess.Instance.Deactivate();
			base.Deactivate();
		}

		/* =======================================================
		 * State Machine implementation
		 * =======================================================
		 */
		
        private SchedulerRecordTask task = null;		
		
		/// <summary>
		/// Both stay at tick 0 until InitializeRecordingTimes sets them.
		/// </summary>
		private DateTime _startTime = new DateTime(0);
		private DateTime _endTime = new DateTime(0);
		
		/// <summary>
		/// Stops first, then blocks in one-second steps until RunWorker clears _recording, so the
		/// base stop runs only after the import has finished. If RunWorker is not running, the loop
		/// exits at once.
		/// </summary>
		public override void StopImplementation() 
		{
            Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": StopImplementation called");

			StopRecording();
			while (this._recording)
			{
				Thread.Sleep( 1000 );			
			}
			base.StopImplementation ();
		}


        /// <summary>
        /// Any exception from initialization, recording or importing is caught and reported as
        /// SchedulerTask.Error with its message, and _recording is cleared on both paths. On
        /// success the messages go out in this order: Starting, Started, Result.Importing,
        /// Finished.
        /// </summary>
        protected override void RunWorker()
        {
            this._recording = true;
            this._resultImported = false;

            Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": run recording process");
            try
            {

                this._phase = "startup";
                this.InitializeAll();
                this.Record();

                // Handlers are detached before the explicit import, so from here on only the call
                // below imports a result.
                this.DisposeRecorder();

                this.SendMessage("SchedulerTask.Result.Importing", this.Task.ObjectID.IDToString());
                this.ImportResult();
                this.SendMessage("SchedulerTask.Finished", this.Task.ObjectID.IDToString());
                
                Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": recording done!");
            }
            catch (Exception e)
            {
                Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": " + e.Message);
                Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": " + e.StackTrace);
                this.SendMessage("SchedulerTask.Error", e.Message); 
            }

            this._recording = false;
        }

		/// <summary>
		/// The order matters. The task is validated before times are derived from it, and the times
		/// are set before InitializeRecorder, because its retry loop compares against _endTime.
		/// </summary>
		private void InitializeAll()
		{
			this.InitializeChannels();
			this.InitializeTask();
			this.InitializeRecordingTimes();
			this.SendMessage( "SchedulerTask.Starting", this.Task.ObjectID.IDToString() );
			this.InitializeRecorder();
		}

		/// <summary>
		/// Polls every 100 ms until the channel finder stops running; only then is the flag set, so
		/// later calls return immediately.
		/// </summary>
		private void InitializeChannels()
		{
			if (!this._channelsInitialized)
			{
				BraviVia.PMC.Base.Player.ChannelFinderProcess.InitializeChannels();
				while (BraviVia.PMC.Base.Player.ChannelFinderProcess.Instance.IsRunning())
				{
					Thread.Sleep(100);
				}
				this._channelsInitialized = true;
			}
		}

		/// <summary>
		/// Throws when there is no task or no channel; only the missing-channel case marks a
		/// one-off task as missed.
		/// </summary>
		private void InitializeTask() 
		{
			if (this.Task == null)
			{
				this.SendMessage("Command.Notification", "Error: no task to execute");
				throw new Exception("No task to process");
			}
		
            Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": Task Channel ID: " + this.Task.ChannelID.IDToString());

            if (this.Task.Channel == null)
			{
                Log.WriteLine("C:\\PMCSTasks.txt", "RecorderProcess_InitializeTask: " + this.Task.ObjectID.IDToString());
                Log.WriteLine("C:\\PMCSTasks.txt", "->no channel");
				this.SetTaskMissed();
				this.SendMessage("Command.Notification", "Error: task has no valid channel");
	            Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": no channel set");
				throw new Exception("No task to process");
			}

			// Write Data
            Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": Task: " + this.Task.Channel.DisplayName + " run at " + (this.Task.Status == SchedulerTaskStatus.running ? this.Task.LastRunTime : this.Task.NextRunTime) + " in state " + this.Task.Status);
            Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": Task: Start=" + this.Task.StartTime + "  End=" + this.Task.EndTime);
		}

		private void InitializeRecorder()
		{
			// Now initialize everything
			// Channels must be initialized to retrieve channel correctly
		
			this.InitializeChannels();
		
			// Keeps retrying while the duration is unlimited (MinValue or any non-positive ticks)
			// or UTC now is before the end. Example: a 30-minute task starting at 20:00 is retried
			// until 20:30; after that the code below reports it busy and missed.
			while (
                this.Task.Duration == TimeSpan.MinValue || 
                (
                    this.Task.Duration.Ticks <= 0 || 
                    DateTime.Now.ToUniversalTime() < this._endTime
                )
              )
			{
				// Finding no recorder at all is fatal immediately and is not retried.
				if (this.Recorder == null)
				{
                    Log.WriteLine("C:\\PMCSTasks.txt", "RecorderProcess_InitializeRecorder: " + this.Task.ObjectID.IDToString());
                    Log.WriteLine("C:\\PMCSTasks.txt", "->no recorder");
					this.SetTaskMissed();
					this.SendMessage("Command.Notification", "Error:@recordingErrorNoRecorder;" + this.Task.Channel.Name);
					this.SendMessage("SchedulerTask.Error.NoRecorder", this.Task.ObjectID.IDToString());
					throw new Exception( "no recorder found for task on channel " + this.Task.Channel.DisplayName );
				}
			
				// Lock recorder
				if (IsRecorderAvailable())
				{
					// Locks the recorder and subscribes the handlers; the return skips the
					// time-passed error path below.
					this.Recorder.Lock();
					this._recorderLocked = true;

                    this.Recorder.RecordingResultReady += this._handlerRecordingResultReady;
                    this.Recorder.RecordingInterrupted += this._handlerRecordingInterrupted;
					return;
				}
			
				// Tasks that do not wait fail on the first busy check.
				if (!this.Task.WaitUntilRecorderIsReady)
				{
                    Log.WriteLine("C:\\PMCSTasks.txt", "RecorderProcess_LockRecorder: " + this.Task.ObjectID.IDToString());
                    Log.WriteLine("C:\\PMCSTasks.txt", "->no recorder available");
					this.SetTaskMissed();
					this.SendMessage("Command.Notification", "Error:@recordingErrorBusy;" + this.Task.Channel.Name + ";" + this.Task.LastRunTime );
					this.SendMessage("SchedulerTask.Error.RecorderBusy", this.Task.ObjectID.IDToString()); 
					throw new Exception( "recorder is busy for channel " + this.Task.Channel.DisplayName );
				}
			
				// Wait for the recorder and retry
				Thread.Sleep( 1000 );
				// Clearing the cached recorder makes the next Recorder read resolve again, which
				// may pick a different device.
				this._recorder = null;
			}

            Log.WriteLine("C:\\PMCSTasks.txt", "RecorderProcess_LockRecorder: " + this.Task.ObjectID.IDToString());
            Log.WriteLine("C:\\PMCSTasks.txt", "->no recorder available and recording time missed");
			this.SetTaskMissed();
			this.SendMessage("Command.Notification", "Error:@recordingErrorBusy;" + this.Task.Channel.Name + ";" + this.Task.LastRunTime);
			this.SendMessage("SchedulerTask.Error.RecorderBusy", this.Task.ObjectID.IDToString()); 
			throw new Exception( "recorder is busy for channel " + this.Task.Channel.DisplayName + " and the recording time has passed");
		}

		private void InitializeRecordingTimes()
		{
            Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": Recording Task: start=" + this.StartTime + "   end=" + this.EndTime + "    duration=" + this.task.Duration);
            Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": Task-Status: " + this.Task.Status);

            Log.WriteLine("C:\\tasktimes.txt", "");
			Log.WriteLine("C:\\tasktimes.txt", "RecorderProcess.StartRecording:");
			Log.WriteLine("C:\\tasktimes.txt", "RecorderProcess.Now             : " + DateTime.Now.ToString());
			Log.WriteLine("C:\\tasktimes.txt", "RecorderProcess.Task.StartTime  : " + this.Task.StartTime.ToString());
			Log.WriteLine("C:\\tasktimes.txt", "RecorderProcess.Task.NextRunTime: " + this.Task.NextRunTime.ToString());
			Log.WriteLine("C:\\tasktimes.txt", "RecorderProcess.Task.LastRunTime: " + this.Task.LastRunTime.ToString());
			Log.WriteLine("C:\\tasktimes.txt", "RecorderProcess.Task.Duration   : " + this.Task.Duration.ToString());
			Log.WriteLine("C:\\tasktimes.txt", "RecorderProcess.Task.Preload    : " + this.Task.PreloadTime.ToString());
			
			// Example: start 20:00 with duration 1:30 gives end 21:30. A zero duration gives end
			// equal to start, but Record's loop treats zero ticks as having no end time.
			this.StartTime = this.GetStartTime( this.Task );
			// A negative (unlimited) duration, such as TimeSpan.MinValue, gives no end time.
			this.EndTime = this.Task.Duration.Ticks < 0 ? DateTime.MaxValue : new DateTime(this.StartTime.Ticks + this.Task.Duration.Ticks);
			
			Log.WriteLine("C:\\tasktimes.txt", "RecorderProcess.StartTime      : " + this.StartTime.ToString());
			Log.WriteLine("C:\\tasktimes.txt", "RecorderProcess.EndTime      : " + this.EndTime.ToString());
		}
		
		/// <summary>
		/// Returns early for missed, waiting or suspended tasks, and when SolveConflicts has
		/// suspended this task. Otherwise, if no recorder is free and the task does not wait, it
		/// suspends the next run and commits.
		/// </summary>
		public void Prepare() 
		{
			if (this.Task.Status == SchedulerTaskStatus.missed || 
			    this.Task.Status == SchedulerTaskStatus.waitingForRuntime ||
			    this.Task.Suspended)
			{
				return;
			}
			
			if (this.SolveConflicts())
			{
				return;
			}
						
			if (!this.IsRecorderAvailable() && !this.Task.WaitUntilReady)
			{
				this.SendMessage( "Command.Notification", "Warning: task on channel " + this.Task.Channel.Name + " at " + this.Task.NextRunTime + " suspend because no recorder available");
                this.Task.SuspendedNextRun = true;
                this.Task.Commit();
			}
		}
		
		/// <summary>
		/// Returns true only when this task itself was suspended. Conflicts whose Priority value is
		/// below this task's go into unstopableConflictTasks, and it is those that are stopped or
		/// suspended below. A conflict with a higher value suspends this task and returns at once.
		/// Example: this task at 5 with conflicts at 3 and 7. Whatever the enumeration order,
		/// meeting the 7 returns before the 3 is acted on, because stopping happens only after the
		/// loop.
		/// </summary>
		private bool SolveConflicts()
		{
			ConflictDetector conflictDetector = ConflictDetector.CreateConflictDetector();
			ICollection conflictTasks = conflictDetector.GetConflicts(this.Task);
			if (conflictTasks != null && conflictTasks.Count > 0)
			{
				ArrayList unstopableConflictTasks = new ArrayList();
				ArrayList stopableConflictTasks = new ArrayList();
				
				// Conflict sorting
				// Don't stop tasks with higher priority than current
				foreach (SchedulerRecordTask task in conflictTasks)
				{
					if (task.Priority < this.Task.Priority)
					{
						unstopableConflictTasks.Add(task);
					}
					else if (task.Status == SchedulerTaskStatus.missed || 
							task.Status == SchedulerTaskStatus.waitingForRuntime ||
							task.Suspended)
					{
						continue;
					}				
					else
					{
						if (this.Task.Priority < task.Priority)
						{
                            this.Task.SuspendedNextRun = true;
                            this.Task.Commit();
			                this.SendMessage( "Command.Notification", "Warning: task on channel " + this.Task.Channel.Name + " at " + this.Task.NextRunTime + " suspend because other tasks have higher priority");
							return true;
						}
						stopableConflictTasks.Add(task); 
					}
				}
				
				// Stop or suspend the conflicting tasks
				foreach (SchedulerRecordTask conflictTask in unstopableConflictTasks)
				{
					// Active conflicts are sent Command.Recorder.Stop with their id, which a
					// RecorderProcess running that task matches in HandleIPCMessage. The others
					// only have their next run suspended and committed.
					if (conflictTask.Status == SchedulerTaskStatus.running || 
					    conflictTask.Status == SchedulerTaskStatus.pending || 
					    conflictTask.Status == SchedulerTaskStatus.preparingToRun)
					{
                        this.SendMessage("Command.Recorder.Stop", conflictTask.ObjectID.IDToString());
                        this.SendMessage( "Command.Notification", "Warning: stopping task on channel " + conflictTask.Channel.Name + " at " + conflictTask.NextRunTime + " because other tasks have higher priority");
					}
					else
					{
                        conflictTask.SuspendedNextRun = true;
                        conflictTask.Commit();
                        this.SendMessage("Command.Notification", "Warning: task on channel " + conflictTask.Channel.Name + " at " + conflictTask.NextRunTime + " suspend because other tasks have higher priority");
					}
				}				 
			}
			return false;
		}

		/// <summary>
		/// Receives every message from the event manager; HandleIPCMessage does the header
		/// filtering. It must be paired with IPCDisconnect.
		/// </summary>
		public void IPCConnect() 
		{
			// Register for IPC messages
			BraviVia.PMC.Base.EventManager.Instance.MessageReceived += this._ipcMessageEventHandler;
		}
		
		public void IPCDisconnect() 
		{
			// Unregister from IPC messages
			BraviVia.PMC.Base.EventManager.Instance.MessageReceived -= this._ipcMessageEventHandler;
		}

		/* =======================================================
		 * Private
		 * =======================================================
		 */
		
		private void SetTaskMissed() 
		{
			// Only one-off task types are marked missed; tasks of other types are left untouched.
			if (this.Task.Type == SchedulerTaskType.RunOnce || 
			    this.Task.Type == SchedulerTaskType.RunOnceImmediate)
			{
                Log.WriteLine("C:\\PMCSTasks.txt", "RecorderProcess_SetTaskMissed: " + this.task.ObjectID.IDToString());
                Log.WriteLine("C:\\PMCSTasks.txt", "->missed");
                this.Task.Status = SchedulerTaskStatus.missed;
                this.Task.Commit();
			}
		}

		/// <summary>
		/// Reading Recorder here may resolve and cache a recorder as a side effect.
		/// </summary>
		private bool IsRecorderAvailable() 
		{
			if (this.Recorder == null)
			{
				return false;
			}
			if (this.Recorder.IsRecording())
			{
				return false;
			}
			
			return true;
		}
		
		private void Record() 
		{
			this._terminating = false;

            if (!this.bDebugMode)
            {
                this._recordingThread = new Thread(new ThreadStart(RecordWorker));
                this._recordingThread.Start();
                this._recordingThread.Name = this.GetType().Name + ".Execute";

                Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": Wait until recording thread is running");

                this._phase = "start thread";
                // Waits until the worker has begun, or already ended, before moving on, so the main wait
                // loop below does not mistake a thread that has not started yet for a finished
                // one. _terminating is checked as well so a stop request during startup is not
                // blocked here.
                while (!this._terminating && (this._recordingThread.ThreadState != ThreadState.Running && this._recordingThread.ThreadState != ThreadState.WaitSleepJoin && this._recordingThread.ThreadState != ThreadState.Stopped))
                {
                    Thread.Sleep(40);
                }

                Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": Wait until recording loop exits");
            }
            else
            {
                Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": DEGBUGMODE: wait until recording task has reached end or is terminated");
            }

            // The phase is left unchanged when a stop arrived during thread startup.
            if (!this._terminating)
            {
                this._phase = "running";
            }

			// Register for property changes on the task object in case external processes
			// modify start and end time
			this.Task.PropertyChange += this._propertyChangeHandler;
            // Waits in one-second steps while no stop has been requested, the end time is not
            // reached and the thread is alive (in debug mode the thread check is skipped). With
            // zero duration the time test always passes, and a negative duration has EndTime
            // MaxValue, so in both cases only a stop or the thread ending leaves the loop.
            while (
                !this._terminating && 
                (
                    this.Task.Duration.Ticks == 0 || 
                    DateTime.Now.ToUniversalTime() < this.EndTime
                ) &&
                (
                    this.bDebugMode ||
                    (
                        this._recordingThread != null && 
                        this._recordingThread.ThreadState != ThreadState.Stopped
                    )
                )
              )
			{
                try
                {
                    Thread.Sleep( 1000 );
                }
                catch (Exception e)
                {
                    this.SendMessage("Command.Notification", "Warning: Task execution on " + this.Task.Channel.Name + " at " + this.Task.LastRunTime + " has not been finished properly");
                    PTrace.D2("Exception while sleeping on thread");
                    PTrace.DERR(e.Message);
                    PTrace.D2(e.StackTrace);
                }
			}

            Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": _terminating=" + this._terminating.ToString());

			// Detached before the wind-down, so EndTime no longer moves.
			this.Task.PropertyChange -= this._propertyChangeHandler;
			
			if (this._recordingThread != null)
			{
                // Gives the recording thread up to maxWait one-second sleeps to exit on its own.
                int maxWait = 2000000;
                while (maxWait-- > 0 && this._recordingThread.ThreadState != ThreadState.Stopped)
                {
                    try
                    {
                        Thread.Sleep(1000); // Wait a while to stop gracefully
                    }
                    catch (Exception e)
                    {
                        PTrace.D2("Exception while sleeping on thread");
                        PTrace.DERR(e.Message);
                        PTrace.D2(e.StackTrace);
                    }
                }
				// If the thread is still alive, the recorder is stopped through StopRecording
				// before the thread is aborted.
				if (this._recordingThread.ThreadState != ThreadState.Stopped)
				{
					// Force thread stop
                    this._phase = "force stop";
                    Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": stop recording");
					this.StopRecording();


                    if (this._recordingThread != null)
                    {
                        this._recordingThread.Abort();
                    }
					
				}
				this._phase = "join";
                Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": join threads");
				
                // Join is reached on both paths, so the recorder is unlocked only after the thread
                // has ended.
                this._recordingThread.Join();
			}
			
			// Unlock recorder
			this.Recorder.Unlock();			

			this._phase = "finish";
            Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": Done");
		}
		
		/// <summary>
		/// Reached from IPC, StopImplementation and Record. It stops the device and sends Stopping
		/// only if this process holds the lock and the recorder's current task is this task; stop
		/// failures are only traced.
		/// </summary>
		private void StopRecording() 
		{
			PTrace.D2("stop recording initiated");
			this.Task.PropertyChange -= this._propertyChangeHandler;
			
			if (this._recorder != null && this._recorderLocked)
			{
				if (this._recorder.CurrentTask == this.Task)
				{
                    this.SendMessage("SchedulerTask.Stopping", this.Task.ObjectID.IDToString());
                    try
                    {
                        this.Recorder.StopRecording();
                    }
                    catch (Exception e) 
                    {
                        PTrace.DERR(e.Message);
                    }
				}
				this._recorderLocked = false;
			}
			
			// Set unconditionally and last, so Record's wait loops end even when no recorder was
			// locked.
			this._terminating = true;
		}
		
		/// <summary>
		/// Runs on the recording thread. StartRecording failures mark one-off tasks missed and send
		/// a notification, but are not rethrown, so the thread ends normally and Record sees it
		/// stopped.
		/// </summary>
		private void RecordWorker() 
		{
            DateTime startTime = this.StartTime;
			this.SendMessage("SchedulerTask.Started", this.Task.ObjectID.IDToString());

			// Write output data
            Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": start recording in IRecorder: " + this.Task.Channel.Name + " at " + startTime);

			this._delta = DateTime.Now.ToUniversalTime().Ticks - startTime.Ticks;

            Log.WriteLine("C:\\tasktimes.txt", "RecorderProcess.Start  : " + DateTime.Now.ToString());

            // Positive when the start lies ahead. Example: start 20:00:00 at 19:59:50 gives
            // 100,000,000 ticks, logged as 00:00:10; negative values are logged without the
            // TimeSpan.
            long waitTicks = startTime.Ticks - DateTime.Now.ToUniversalTime().Ticks;
            Log.WriteLine("C:\\tasktimes.txt", "RecorderProcess.WaitTicks       : " + waitTicks + (waitTicks >= 0 ? "(" + new TimeSpan(waitTicks).ToString() + ")" : ""));

			try 
			{
				this.Recorder.StartRecording(this.Task.Channel, startTime, this.Task.Duration, this.Task);
			}
			catch (Exception e)
			{
                Log.WriteLine("C:\\PMCSTasks.txt", "RecorderProcess_RecordWorker: " + this.Task.ObjectID.IDToString());
                Log.WriteLine("C:\\PMCSTasks.txt", "->exception");
				this.SetTaskMissed();
				
                // Failed
                this.SendMessage("Command.Notification", "Error: Cannot execute task on " + this.Task.Channel.Name + " at " + this.Task.LastRunTime );
                Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": Error: " + e.Message);
                Log.WriteLine("C:\\recorder.txt", e.StackTrace);
			} 					
		
            Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": Recording ended!");
		}
		
		/// <summary>
		/// RunOnce returns the task's start unchanged. Other types start from today's UTC date plus
		/// the task's time of day. Hourly uses only minute and second once the task's start date is
		/// past, and steps by one hour; Debug keeps only seconds and steps by 10 minutes. All other
		/// types are not stepped.
		/// </summary>
		private DateTime GetStartTime(SchedulerRecordTask task) 
		{
			if (task.Type == SchedulerTaskType.RunOnce)
			{
				return new DateTime(this.Task.StartTime.Ticks);
			}

            long startTime = DateTime.UtcNow.Date.Ticks + this.Task.StartTime.TimeOfDay.Ticks;
            long now = DateTime.Now.ToUniversalTime().Ticks;

            long shiftMinimum = 5 * TimeSpan.TicksPerSecond; // 5 seconds

            long shiftHour = 0L;

            if (task.Type == SchedulerTaskType.Hourly)
            {
                if (DateTime.UtcNow.Date > this.Task.StartTime.Date)
		        {
                    startTime = DateTime.UtcNow.Date.Ticks + this.Task.StartTime.Minute * TimeSpan.TicksPerMinute + this.Task.StartTime.Second * TimeSpan.TicksPerSecond;
		        }
                shiftHour = TimeSpan.FromHours(1).Ticks;
            }
            else if (task.Type == SchedulerTaskType.Debug)
            {
                if (DateTime.UtcNow.Date > this.Task.StartTime.Date)
                {
                    startTime = DateTime.UtcNow.Date.Ticks + this.Task.StartTime.Second * TimeSpan.TicksPerSecond;
                }
                shiftHour = TimeSpan.FromMinutes(10).Ticks;
            }

            if (shiftHour > 0)
            {
                // The steps are measured against UTC now, and the base day comes from the UTC
                // date.
                while (startTime < now - shiftMinimum)
                {
                    startTime += shiftHour;
                }
            }

            return new DateTime(startTime);
		}

        /// <summary>
        /// Errors are logged and swallowed, so RunWorker still sends SchedulerTask.Finished.
        /// </summary>
        private void ImportResult()
        {
            try
            {
                object result = this.Recorder.GetRecordingResult();
                if (result == null)
                {
                    Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": Result: no result");
                }
                else
                {
                    Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": Result: " + result.ToString());
                }
                ImportResult(result);
            }
            catch (Exception e)
            {
                Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": " + e.Message);
                Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": " + e.StackTrace);
            }
        }

        /// <summary>
        /// Only string results are imported: as the storage path of a new media item with the
        /// channel's media type. The flag is set before the create, so a failing create is not
        /// retried. ImportSucceeded is sent only when the item reached the persistent state.
        /// </summary>
        private void ImportResult(object result)
        {
            if (result != null && result is string && !this._resultImported)
            {
                this._resultImported = true;
                BaseMediaItem mediaItem = new BaseMediaItem();
                mediaItem.StoragePath = result as string;
                mediaItem.MediaType = this.Task.Channel.MediaType;
                mediaItem.Create();
                mediaItem.Commit();
                if (mediaItem.State == OOF.ObjectState.StatePersistent) 
                {
                    this.SendMessage("SchedulerTask.Result.ImportSucceeded ", mediaItem.ObjectID.IDToString());
                }                
            }
        }

        /// <summary>
        /// Events from any recorder other than the current one are ignored. The result is
        /// announced, then imported under the same import-once guard.
        /// </summary>
        private void RecordingResultReady(object sender, RecordingResultEventArgs args)
        {
            IRecorder sourceRecorder = sender as IRecorder;
            if (sourceRecorder == null || sourceRecorder != this.Recorder)
            {
                return;
            }

            this.SendMessage("SchedulerTask.Result.Available", args.Result.ToString());
            this.ImportResult(args.Result);
        }

        private void RecordingInterrupted(object sender, EventArgs args)
        {
            IRecorder sourceRecorder = sender as IRecorder;
            if (sourceRecorder == null || sourceRecorder != this.Recorder)
            {
                return;
            }

            SendMessage("SchedulerTask.Error.RecordingInterrupted", this.Task.ObjectID.IDToString()); 
        }
		
        
		/// <summary>
		/// ping.* headers are not logged. Every other header is logged, even ones not handled
		/// below.
		/// </summary>
		private void HandleIPCMessage(object sender, IPCMessage message)
		{
			if (!message.Header.StartsWith("ping."))
			{
                Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": Received Message: " + message.Header);
			}

			if (message.Header == "Command.Recorder.Stop")
			{
				// A stop without data stops whatever task this process runs; with data it stops
				// only when the data equals this task's id.
				if (message.Data == null || 
				    (this.Task != null && this.Task.ObjectID.IDToString() == message.Data))
				{
					this.StopRecording();
				}
			}
			else if (message.Header == "Command.Get.Info")
			{
                // Reply addressed to the sender, for example
                // "ph=running,rt=WaitSleepJoin,tm=False"; "unk" when no thread exists.
                IPCMessage response = new IPCMessage("Recorder.Info", "ph=" + this._phase + ",rt=" + (this._recordingThread != null ? this._recordingThread.ThreadState.ToString() : "unk") + ",tm=" + this._terminating.ToString(), message.Sender);
                this.SendMessage(response);
			}
			else if (message.Header == "Command.Get.Info.Task") 
			{
                if (this.Task != null)
                {
                    string taskID = this.Task.ObjectID.IDToString();
                    // Replies only when no id is given or the id matches; otherwise the process
                    // stays silent.
                    if (message.Data == null || message.Data == taskID)
                    {
                        IPCMessage response = new IPCMessage("Recorder.Info.Task", taskID, message.Sender);
                        this.SendMessage(response);
                    }
                }
			}
			else if (message.Header == "Command.Audio.Mute.Set" && message.Data != null) 
			{
				// Unparsable data leaves false, so it unmutes. Mute applies only when the recorder
				// implements IAudioControl, and the field is used so no recorder is resolved.
				bool bMute = false;
				try {
                        bMute = bool.Parse(message.Data);
				} 
                catch {
                }
                if (this._recorder is IAudioControl)
                {
                    (this._recorder as IAudioControl).Mute = bMute;
                }
            }
		}

		/// <summary>
		/// Any property change recomputes EndTime as StartTime plus Duration; StartTime itself is
		/// not recomputed. Example: with start 20:00 and the duration extended from 60 to 90
		/// minutes, the end becomes 21:30 and Record's loop runs longer.
		/// </summary>
		private void task_PropertyChange(object sender, OOF.PropertyChangeEventArgs args)
		{
            PTrace.D2("Task.PropertyChange: " + args.PropertyName);

			DateTime maybe = this.StartTime.Add(this.Task.Duration);
			if (maybe != this.EndTime) 
			{
				this.EndTime = maybe;
                Log.WriteLine("C:\\recorder.txt", "RecorderProcess." + processID.ToString() + ": EndTime=" + this.EndTime);
                Log.WriteLine("C:\\tasktimes.txt", "RecorderProcess.EndTime=" + this.EndTime);
			}
		}
		
		private void SendMessage(String header) 
		{
			this.SendMessage(header, null);
		}
		
		/// <summary>
		/// Wraps header and data in an IPCMessage with no explicit recipient.
		/// </summary>
		private void SendMessage(String header, String data)
		{
			this.SendMessage(new IPCMessage(header, data));
		}

        /// <summary>
        /// Send failures are only traced, so an IPC error never propagates into the recording flow.
        /// </summary>
        private void SendMessage(IPCMessage message)
        {
            try {
                EventManager.Instance.SendMessage(message);	
            }
            catch (Exception e) {
                BraviVia.QUASL.PTrace.DERR( e.Message );
            }
        }
	}
}
