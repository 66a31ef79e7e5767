/*
 * Runs one scheduled recording task on a worker thread and reports its progress over IPC.
 * RunWorker drives the sequence: it takes a process-wide initialisation flag, waits for channel
 * discovery, claims the task, computes start and end times, and picks and locks an idle recorder.
 * Record then starts RecordWorker on its own thread and polls until the end time, a stop request
 * or the end of that thread. Afterwards the recorder is unlocked and unsubscribed, a string result
 * is imported as a media item, and the execution claim is released.
 */
using System;
using System.Threading;
using System.Collections;
using BraviVia.OOF;
using BraviVia.QUASL;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.Processes;
using BraviVia.PMC.Base.MediaItems;

using BraviVia.PMC.Base.Remote;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Record;

namespace BraviVia.PMC.Base.Record 
{
	/// <summary>
	/// Worker process for handling scheduler tasks that are not ready for execution.
    /// The worker checks whether the entities of a task (recorder, ...) are available 
    /// and locks them if possible.
	/// </summary>
	public class RecorderProcess : PMCWorkerProcess 
    {
		#region private members
		
		/// <summary>
		/// Delegates are created once in the constructor and kept, so the exact same instances can
		/// later be removed from the recorder and task events they were added to.
		/// </summary>
		PropertyChangeEventHandler                  _propertyChangeHandler;
		RecordingResultEventHandler                 _handlerRecordingResultReady;
		EventHandler                                _handlerRecordingInterrupted;
		IPCMessageFilter							_ipcMessageFilter;
		IPCMessageEventHandler						_ipcMessageEventHandler;
		
		bool               _removeTaskAfterFinish = true;
		bool               _terminating = false;
		
		/// <summary>
		/// Thread running RecordWorker. Record polls its ThreadState and joins it, and the
		/// Command.Get.Info reply reports its state, or "unk" while it is null.
		/// </summary>
		Thread				_recordingThread;
		
		IRecorder			_recorder;
		/// <summary>
		/// Set when InitializeRecorder locks the recorder. StopRecording asks the recorder to stop
		/// only while this is true, and then clears it.
		/// </summary>
		bool				_recorderLocked = false;
		/// <summary>
		/// True for the whole of RunWorker, on success and on failure; StopImplementation polls it
		/// once a second to wait for the run to unwind.
		/// </summary>
		bool				_recording = false;
		/// <summary>
		/// Reset at the start of each run, so a result delivered both by the RecordingResultReady
		/// event and by GetRecordingResult is stored only once.
		/// </summary>
		bool				_resultImported = false;
        bool                bDebugMode = false;

        /// <summary>
        /// Progress label (startup, start thread, running, force stop, join, finish) that is
        /// returned in the Command.Get.Info reply.
        /// </summary>
        string              _phase = "";

        Guid                processID;

        /// <summary>
        /// Ticks by which the recording started after its planned start; positive when late, e.g. a
        /// planned start of 20:00:00 UTC reached at 20:00:05 UTC gives 50,000,000.
        /// </summary>
        public long         _delta;

        /// <summary>
        /// Static, so it is shared by every RecorderProcess in the application domain. While it is
        /// set, other instances block in _StartInit, so only one recording initialises at a time.
        /// </summary>
        static bool         _initializeRecording = false;
        /// <summary>
        /// Per-instance guard that makes StartInit and EndInit idempotent, so the several EndInit
        /// calls (first tick, after Record, in the catch) release the shared flag at most once per
        /// run.
        /// </summary>
        bool                _initializeRecordingFinished = true;
        bool _channelsInitialized = false;
        bool _executionAnnounced = false;


        private void StartInit()
        {
            if (_initializeRecordingFinished)
            {
                _StartInit();
                _initializeRecordingFinished = false;
            }
        }

        /// <summary>
        /// Polls every 100 ms, up to 1800 times (about 180 seconds), for the shared flag to clear,
        /// then takes it. If it is still set after the last poll, the counter is 0 and the
        /// exception aborts the run.
        /// </summary>
        private static void _StartInit()
        {
            long _timeout = 1800;
            while (_initializeRecording && _timeout > 0)
            {
                _timeout--;
                Thread.Sleep(100);
            }
            if (_timeout == 0)
            {
                throw new Exception("cannot lock recording for initialisation");
            }
            _initializeRecording = true;
        }

        private void EndInit()
        {
            if (_initializeRecordingFinished == false)
            {
                _EndInit();
                _initializeRecordingFinished = true;
            }

        }

        private static void _EndInit()
        {
            _initializeRecording = false;
        }
		#endregion
		
		#region constructor & destructor
		
		/// <summary>
		/// Constructor
		/// </summary>
		public RecorderProcess() : base( "RecorderProcess.title" ) {
			
			// Random ID used to tell instances apart in trace output.
			processID = Guid.NewGuid();
			PTrace.D2( PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": Recorder Process created");
            _handlerRecordingResultReady = new RecordingResultEventHandler(RecordingResultReady);
            _handlerRecordingInterrupted = new EventHandler(RecordingInterrupted);
			_propertyChangeHandler       = new PropertyChangeEventHandler( task_PropertyChange );
			
			_ipcMessageFilter = new IPCMessageFilter("Recorder.Command", new IPCMessageEventHandler(HandleIPCMessage));
			_ipcMessageEventHandler = new IPCMessageEventHandler(HandleIPCMessage);
			
		}
		#endregion
		
		#region Recording related methods
		
		/// <summary>
		/// Do cleanup work for the recorder, remove all event handlers
		/// </summary>
		private void DisposeRecorder( ) {
			  
            // Reads through the Recorder property; with _recorder already set it returns that same
            // instance, so the handlers are removed from the recorder InitializeRecorder
            // subscribed to.
            if( _recorder != null) {
                Recorder.RecordingResultReady -= _handlerRecordingResultReady;
                Recorder.RecordingInterrupted -= _handlerRecordingInterrupted;
            }
		}
		#endregion
		
		#region public methods
		
		SchedulerRecordTask _task;
		
		/// <summary>
		/// Current <see cref="SchedulerRecordTask"/>, that is executed by this worker. Can be <code>null</code>
		/// </summary>
		public SchedulerRecordTask Task {
			get {
				return _task;
			}
			set {
				_task = value;
			}
		}
		
		/// <summary>
		/// Current <see cref="IRecorder"/>, that is used by this worker. Can be <code>null</code>
		/// </summary>
        public IRecorder Recorder
        {
            // Lazily picks a recorder for the task's channel once channel discovery is done. It
            // starts with the first candidate and walks forward past busy ones; the first idle one
            // wins, and if all are busy the first stays selected. Example: with three candidates
            // where the first two are recording, the third is chosen; if all three are recording,
            // the first is kept. InitializeRecorder clears _recorder between attempts to force a
            // fresh pick.
            get
            {
                if (_recorder == null)
                {
                    InitializeChannels();

                    if (Task != null && Task.Channel != null )
                    {
                        PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess_Recorder: " + Task.ObjectID.IDToString());

                        PTrace.D2(PTraceConfig.DefaultTraceModule, "channeldescriptors=" + Task.Channel.ChannelDescriptors.Count);

                        ArrayList recorders = RecorderHelper.GetRecorders (Task) as ArrayList;
                        if (recorders != null && recorders.Count > 0)
                        {
                            _recorder = recorders[0] as IRecorder;
                            
                            IRecorder rec = _recorder;
                            int i = 1;
                            while (i < recorders.Count && rec.IsRecording())
                            {
                                rec = recorders[i++] as IRecorder;
                            }
                            if (rec != null && !rec.IsRecording())
                            {
                                _recorder = rec;
                            }
                        }
                    }
                }
                return _recorder;
            }
            set
            {
                _recorder = value;
            }
        }
		
		/// <summary>
		/// Flag, whether the <see cref="SchedulerRecordTask"/> This worker is working on, should be removed from 
		/// database when it is successfully finished.
		/// </summary>
		public bool RemoveTaskWhenFinished {
			get {
				return _removeTaskAfterFinish;
			}
			set {
				_removeTaskAfterFinish = value;
			}
		}
		#endregion
		
		#region protected methods

        // store start and endtime from task in field, don't use property
        // every time. The reason is that the task may be saved as suspended
        // before recording is complete. The suspended recording will be scheduled again
        // later and the original taskInstance has a wrong EndTime.

		DateTime	_startTime;
		protected DateTime StartTime {
			get {
				return _startTime;
			}
			set {
				PTrace.D2( PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": set start time to " + value.ToString() );
				_startTime = value;
			}
		}
		
		DateTime	_endTime;
		protected DateTime EndTime {
			get {
				return _endTime;
			}
			set {
				PTrace.D2( PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": set end time to " + value.ToString() );
				_endTime = value;
			}
		}
		
		#endregion
		
		
		#region overridden Process methods
		
		/// <summary>
		/// Start recording worker process<p/>
		/// </summary>
		public override void Activate( ) {
		  // Uses the field rather than the Recorder property, so activation never triggers channel
		  // discovery or a recorder lookup; with no recorder chosen yet, only the base process is
		  // activated.
		  IComponentControl recorder = _recorder as IComponentControl;

		  if( recorder != null ) {
			 recorder.Activate();
		  }
		  
		  base.Activate();
		}
		
		public override void Deactivate (  ) {
			IComponentControl recorder = _recorder as IComponentControl;

			if( recorder != null ) {
				recorder.Deactivate();
			}
			// Also deactivates the shared channel finder instance, not only this process's
			// recorder.
			ChannelFinderProcess.Instance.Deactivate();
			base.Deactivate();
		}
		#endregion
		
		#region overridden PMCWorkerProcess methods
		/// <summary>
		/// StopRecording sets _terminating, which ends Record's wait loops. This method then
		/// blocks, checking once a second, until RunWorker clears _recording at its very end.
		/// </summary>
		public override void StopImplementation(  ) {
			  
			PTrace.D2( PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": StopImplementation called");
			StopRecording();
			while( _recording) {
			  Thread.Sleep( 1000 );
			}  
			base.StopImplementation();
		}
		
		/// <summary>
		/// Run worker<p/>
		/// If a task is defined, get recorder from base process and start 
		/// the recording task. The worker thread waits until the task is
		/// finished and notifies BaseProcess when done.
		/// </summary>
		protected override void RunWorker() { 
	
			_recording = true;
			_resultImported = false;
			PTrace.D2( PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": run recording process");
			
			try {
                // Takes the static init flag before channel setup; it is released on the first
                // recording tick, after Record returns, or in the catch block.
                StartInit();
                _phase = "startup";
                InitializeAll();

                // Recorder is non-null here because InitializeRecorder either locked one or threw.
                // Its name is stored on the task and committed while the recording runs, and it is
                // cleared again after the import.
                Task.CurrentRecorderName = Recorder.Name;
                Task.Commit();

				Record();
                EndInit();
				
                // The result and interrupt handlers are removed before ImportResult, so the
                // explicit GetRecordingResult call is the last path by which a result gets
                // imported.
                DisposeRecorder();

                SendMessage("SchedulerTask.Result.Importing", Task.ObjectID.IDToString());
                ImportResult();
                Task.CurrentRecorderName = null;
                Task.Commit();
                SendMessage("SchedulerTask.Finished", Task.ObjectID.IDToString());
				
				PTrace.D2( PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": recording done!");
					
			} catch( Exception e ) {
                EndInit();
				PTrace.D2( PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": " + e.Message + "\n" + e.StackTrace);
                SendMessage("SchedulerTask.Error", e.Message);
                // Stores a failed result with this process's start and end times; if the failure
                // happened before InitializeRecordingTimes, these are still default DateTime
                // values.
                CreateRecordingErrorResult(e.Message);
			}
			
			// Runs after success and after failure, so the execution claim from
			// AnnounceExecutionBegin is always released once this process has taken it.
			if (Task != null && _executionAnnounced)
            {
				Task.AnnounceExecutionEnd();
                Task.Commit();
                _executionAnnounced = false;
			}

			_recording = false;
		}
		
		#endregion
		
		#region private methods for recording
		
		/// <summary>
		/// Order matters: InitializeTask runs first because it throws on a missing task or channel
		/// and claims the task, and the times must be set before InitializeRecorder, whose retry
		/// loop compares the current time with EndTime.
		/// </summary>
		private void InitializeAll()
		{
            PTrace.D2(PTraceConfig.DefaultTraceModule, "InitializeChannels");
			InitializeChannels();
            PTrace.D2(PTraceConfig.DefaultTraceModule, "InitializeTask");
			InitializeTask();
            PTrace.D2(PTraceConfig.DefaultTraceModule, "InitializeRecorder");
			InitializeRecordingTimes();
            PTrace.D2(PTraceConfig.DefaultTraceModule, "SendMessage");
			SendMessage("SchedulerTask.Starting", Task.ObjectID.IDToString());
            PTrace.D2(PTraceConfig.DefaultTraceModule, "InitializeChannels");
            InitializeRecorder();
		}
		
		/// <summary>
		/// Initialize channels and evtl. recorder<p/>
		/// Is called before recording.
		/// </summary>
		private void InitializeChannels() {
			// Discovery runs at most once per process. The Recorder getter also calls this, so
			// whichever runs first pays for the wait.
			if (_channelsInitialized)
			{
				return;
			}

            // Starts the shared channel finder and polls every 100 ms, with no timeout, until it
            // is no longer running.
            ChannelFinderProcess.InitializeChannels();
            while (ChannelFinderProcess.Instance.IsRunning())
            {
                Thread.Sleep(100);
            }
            _channelsInitialized = true;
		}
		
		private void InitializeTask() {
			if( Task == null ) {
                SendMessage("Command.Notification", @"Error: no task to execute");
				throw new System.Exception( "No task to process" );
			}		
			
			// AnnounceExecutionBegin returns false when another process already runs the task.
			// _executionAnnounced is set only after it returns true, so RunWorker releases only a
			// claim this process actually took.
			if( ! Task.AnnounceExecutionBegin() ) {
				PTrace.D2( PTraceConfig.DefaultTraceModule, "Task is already executed by another process" );
				throw new System.Exception( "Task is already executed by another process" );
			}
			_executionAnnounced = true;
			
			PTrace.D2( PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": Task Channel ID: " + Task.ChannelID.IDToString() );
			
			if( Task.Channel == null ) {
                PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess_InitializeTask: " + Task.ObjectID.IDToString() + " -> no channel");
				// SetTaskMissed changes the status only for RunOnceImmediate tasks; other task
				// types keep their status.
				SetTaskMissed();
                SendMessage("Command.Notification", @"Error: task has no valid channel");
				throw new System.Exception( "No task to process" );
			}
			
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Channel= " + Task.Channel.DisplayName + "\n" +
			          "run at " + (Task.Status == SchedulerTaskStatus.running ? Task.LastRunTime : Task.NextRunTime) + " in state " + Task.Status + "\n" +
			          "Start=" + (Task.StartTime != DateTime.MinValue ? Task.StartTime + " (" + Task.StartTime.ToLocalTime() + " localtime)" : "now") + 
			          "\nEnd=" + (Task.EndTime != DateTime.MinValue ? Task.EndTime + " (" + Task.EndTime.ToLocalTime() + " localtime)" : "now") +
			          "\nDuration=" + Task.Duration +
			          "\nType=" + Task.Type +
			          "\nDestination=" + (Task.RecordingDeviceDestinationClassName != null ? Task.RecordingDeviceDestinationClassName : "none") +
			          "\nFormat=" + (Task.FormatClassName != null ? Task.FormatClassName : "none") +
                "\nQuality=" + Task.Quality.ToString() +
                "\n");

		}
		
		/// <summary>
		/// Retries while the duration is unlimited or non-positive, or the end time has not been
		/// reached. In each round: no recorder marks the task missed and throws; an idle recorder
		/// is locked, subscribed to and kept; a busy one, when the task does not wait, also throws;
		/// otherwise the method sleeps a second and selects again. Example: EndTime is 21:30 UTC,
		/// the task waits, and every recorder stays busy until then, so the loop exits and the
		/// final "recording time has passed" exception is thrown.
		/// </summary>
		private void InitializeRecorder()
		{

			InitializeChannels();

            PTrace.D2(PTraceConfig.DefaultTraceModule, "Duration is unlimited = " + (Task.Duration == TimeSpan.MinValue) );
            PTrace.D2(PTraceConfig.DefaultTraceModule, "Duration is lesser 0 = " + (Task.Duration.Ticks <= 0) );
            PTrace.D2(PTraceConfig.DefaultTraceModule, "Endtime is not reached = " + (DateTime.Now.ToUniversalTime() < EndTime) + " (" + DateTime.Now.ToString() + ", " + EndTime.ToLocalTime() + ")");
			
			while (   Task.Duration == TimeSpan.MinValue 
				   || Task.Duration.Ticks <= 0
                   || DateTime.Now.ToUniversalTime() < EndTime) {
				
				if (Recorder == null) 
				{
					PTrace.D2(PTraceConfig.DefaultTraceModule, "no recorder found");
                    PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess_InitializeRecorder: " + Task.ObjectID.IDToString() + " ->no recorder");
					SetTaskMissed();
					SendMessage("Command.Notification", "Error:@recordingErrorNoRecorder;" + Task.Channel.Name);
                    SendMessage("SchedulerTask.Error.NoRecorder", Task.ObjectID.IDToString());
					throw new System.Exception( "no recorder found for task on channel " + Task.Channel.DisplayName );
				}
				
				if( IsRecorderAvailable() ) {
					Recorder.Lock();
					_recorderLocked = true;
					Recorder.RecordingResultReady += _handlerRecordingResultReady;
					Recorder.RecordingInterrupted += _handlerRecordingInterrupted;
					PTrace.D2(PTraceConfig.DefaultTraceModule, "recorder found and available");
					return;
				} 

				if (!Task.WaitUntilRecorderIsReady ) {
                    PTrace.D2(PTraceConfig.DefaultTraceModule, "skip recorder lookup while we are not waiting for a recorder to be ready");
                    PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess_LockRecorder: " + Task.ObjectID.IDToString() + "->no recorder available");
					SetTaskMissed();
                    SendMessage("Command.Notification", "Error:@recordingErrorBusy;" + Task.Channel.Name + ";" + (Task.LastRunTime != DateTime.MinValue ? Task.LastRunTime.ToLocalTime().ToString() : "never"));
                    SendMessage("SchedulerTask.Error.RecorderBusy", Task.ObjectID.IDToString());
                    throw new System.Exception( "recorder is busy for channel " + Task.Channel.DisplayName );
                }

				Thread.Sleep(1000);
				// Clearing the field makes the next Recorder read run selection again, so a
				// recorder that has become idle in the meantime can be picked.
				_recorder = null;
				
			}
			
			PTrace.D2( PTraceConfig.DefaultTraceModule, "no idle recorder found and recording time passed");
			PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess_LockRecorder: " + Task.ObjectID.IDToString() + "-> no recorder available and recording time missed");
			SetTaskMissed();
			SendMessage("Command.Notification", "Error:@recordingErrorBusy;" + Task.Channel.Name + ";" + (Task.LastRunTime != DateTime.MinValue ? Task.LastRunTime.ToLocalTime().ToString() : "never"));
			SendMessage("SchedulerTask.Error.RecorderBusy", Task.ObjectID.IDToString());
			throw new System.Exception( "recorder is busy for channel " + Task.Channel.DisplayName + " and the recording time has passed");
                              	
		}
		
		/// <summary>
		/// Evaluate StartTime and EndTime for recording.
		/// </summary>
		private void InitializeRecordingTimes() {
			
			PTrace.D2( PTraceConfig.DefaultTraceModule, "RecorderProcess.StartRecording:" +
		           "\nRecorderProcess.Now             : " + DateTime.Now +
		           "\nRecorderProcess.Task.StartTime  : " + Task.StartTime +
		           "\nRecorderProcess.Task.NextRunTime: " + Task.NextRunTime +
		           "\nRecorderProcess.Task.LastRunTime: " + Task.LastRunTime + 
		           "\nRecorderProcess.Task.Duration   : " + Task.Duration +
		           "\nRecorderProcess.Task.Preload    : " + Task.PreloadTime);
			           
			StartTime = GetStartTime( Task );			
			// EndTime = StartTime + Duration; e.g. start 20:00 UTC with 90 min gives 21:30 UTC.
			// A negative (unlimited) duration gives no end time.
			// Kept in a field because the task may be rescheduled and its own EndTime changed.
			EndTime = Task.Duration.Ticks < 0 ? DateTime.MaxValue : new DateTime( StartTime.Ticks + Task.Duration.Ticks );
		
			PTrace.D2( PTraceConfig.DefaultTraceModule,
				"RecorderProcess.Task.StartTime  : " + (Task.StartTime != DateTime.MinValue ? Task.StartTime + " (" + Task.StartTime.ToLocalTime() + " localtime)" : "now" ) );
			PTrace.D2( PTraceConfig.DefaultTraceModule,
				"RecorderProcess.StartTime  : " + (StartTime != DateTime.MinValue ? StartTime + " (" + StartTime.ToLocalTime() + " localtime)" : "now" ) );
			PTrace.D2( PTraceConfig.DefaultTraceModule,
				"RecorderProcess.Task.EndTime  : " + (Task.EndTime != DateTime.MinValue ? Task.EndTime + " (" + Task.EndTime.ToLocalTime() + " localtime)" : "now" ) );
			PTrace.D2( PTraceConfig.DefaultTraceModule,
				"RecorderProcess.EndTime  : " + (EndTime != DateTime.MinValue ? EndTime + " (" + EndTime.ToLocalTime() + " localtime)" : "now" ) );
			
		}
		
		/// <summary>
		/// Execute work necessary, when ticks elapse.
		/// </summary>
		public void Prepare() {
			
			// Missed, waiting and suspended tasks are left alone; only tasks that can still run
			// are checked for conflicts and recorder availability.
			if (	Task.Status == SchedulerTaskStatus.missed 
				 || Task.Status == SchedulerTaskStatus.waitingForRuntime
				 || Task.Suspended
				  )
				return;
			
			// True means this task has just suspended itself, so the availability check is
			// skipped.
			if( SolveConflicts() ) {
				return;
			}
			
			// With no idle recorder and a task that does not wait, the next run is suspended now
			// instead of failing later in InitializeRecorder.
			if( ! IsRecorderAvailable() && ! Task.WaitUntilReady ) {
				SendMessage("Command.Notification", "Warning: task on channel " + Task.Channel.Name + " at " + Task.NextRunTime + " suspend because no recorder available" );
				Task.SuspendedNextRun = true;
				Task.Commit();
			}
		}
		
		/// <summary>
		/// Returns true only when this task suspended itself; in every other case it returns false
		/// after stopping or suspending conflicts with a smaller Priority value.
		/// </summary>
		private bool SolveConflicts() {
			
			ICollection conflicts = ConflictDetector.CreateConflictDetector().GetConflicts( Task );			
			if( conflicts != null && conflicts.Count > 0 ) {
				
				ArrayList higherOrEqualPriorityConflicts = new ArrayList();
				ArrayList lowerPriorityConflicts         = new ArrayList();
				
				// Conflicts with a smaller Priority value than this task go to the first list. An
				// active conflict with a larger value makes this task suspend itself and return at
				// once, before the stop loop below, so nothing is stopped. Example: Task.Priority
				// 2 with conflicts of value 1 and of value 3 (active) returns true and leaves
				// conflict 1 running. Conflicts with an equal value never cause a stop or a
				// suspension.
				foreach( SchedulerRecordTask conflict in conflicts ) {
					if( conflict.Priority < Task.Priority ) {
						higherOrEqualPriorityConflicts.Add( conflict );
					} else {
						if( conflict.Status != SchedulerTaskStatus.missed && ! conflict.Suspended && conflict.Status != SchedulerTaskStatus.waitingForRuntime) {
							if( Task.Priority < conflict.Priority ) {
								Task.SuspendedNextRun = true;
								Task.Commit();
								SendMessage("Command.Notification", "Warning: task on channel " + Task.Channel.Name + " at " + Task.NextRunTime + " suspend because other tasks have higher priority" ); 
								return true; // task should not run, even other task with higher priority got stopped  
							} else {
								lowerPriorityConflicts.Add( conflict );
							}
						}
					}
				}
				
				TransactionContext con = new TransactionContext();
				// Pending, preparing or running conflicts are stopped by broadcasting
				// Command.Recorder.Stop with their ID, which HandleIPCMessage acts on in the
				// process running that task; the others get SuspendedNextRun and are committed
				// together in one transaction.
				foreach( SchedulerRecordTask task in higherOrEqualPriorityConflicts ) {
					if( task.Status == SchedulerTaskStatus.pending || task.Status == SchedulerTaskStatus.preparingToRun || task.Status == SchedulerTaskStatus.running ) {
						SendMessage( "Command.Recorder.Stop", task.ObjectID.IDToString() );
						SendMessage( "Command.Notification", "Warning: stopping task on channel " + task.Channel.Name + " at " + task.NextRunTime + " because other tasks have higher priority" );
					} else {
						task.SuspendedNextRun = true;
						con.Add( task );
						SendMessage( "Command.Notification", "Warning: task on channel " + task.Channel.Name + " at " + task.NextRunTime + " suspend because other tasks have higher priority" );
					}
				}
				con.Commit();
			}
			return false;
		}
		
		/// <summary>
		/// Must be called for HandleIPCMessage to receive stop, info and mute commands;
		/// IPCDisconnect removes the same delegate instance.
		/// </summary>
		public void IPCConnect() {
			EventManager.Instance.MessageReceived += _ipcMessageEventHandler;
		}
		
		public void IPCDisconnect() {
			EventManager.Instance.MessageReceived -= _ipcMessageEventHandler;
		}
		
		private void SetTaskMissed() {
			if( Task.Type == SchedulerTaskType.RunOnceImmediate ) {
				PTrace.D2( PTraceConfig.DefaultTraceModule, "RecorderProcess_SetTaskMissed: " + Task.ObjectID.IDToString());
                PTrace.D2(PTraceConfig.DefaultTraceModule, "->missed");
				Task.Status = SchedulerTaskStatus.missed;
				Task.Commit();
			}
		}
		
		/// <summary>
		/// Reading Recorder may trigger discovery and selection. A recorder counts as busy when
		/// IsRecording returns true.
		/// </summary>
		private bool IsRecorderAvailable() {
			
			if( Recorder == null ) {
				return false;
			}
			
			if( Recorder.IsRecording() ) {
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Starts RecordWorker on its own thread and waits until the end time passes, a stop
		/// request arrives or the thread ends. It then gives the thread a long grace period,
		/// force-stops it if needed, joins it and unlocks the recorder.
		/// </summary>
		private void Record() {
			
			_terminating = false;
			
			if( ! bDebugMode ) {
                _recordingThread = new Thread(new ThreadStart(RecordWorker));

				_recordingThread.Name = this.GetType().Name + ".Execute";
				_recordingThread.Start();
					   
				PTrace.D2( PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": Wait until recording thread is running");
				_phase = "start thread";
				// Waits until the thread is running, sleeping or already ended; _terminating ends
				// the wait early if a stop arrives first.
				while( ! _terminating && _recordingThread.ThreadState != ThreadState.Running && _recordingThread.ThreadState != ThreadState.WaitSleepJoin && _recordingThread.ThreadState != ThreadState.Stopped ) {
					Thread.Sleep( 40 );
				}
			
				PTrace.D2( PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": Wait until recording loop exits");
			} else {
				PTrace.D2( PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": DEGBUGMODE: wait until recording task has reached end or is terminated");
			}
			if( ! _terminating ) {
				_phase = "running";
			}

			// wait until recording is done
			Task.PropertyChange += _propertyChangeHandler; // when task is changes during recording (like adaptive end time), also update EndTime
			// Keeps waiting while no stop was requested, the duration is zero (then only a stop or
			// the thread ending exits) or EndTime is still ahead, and the recording thread is
			// alive. Unlimited negative durations have EndTime MaxValue, so the time check keeps
			// them waiting.
			while( ! _terminating &&
			       (    Task.Duration.Ticks == 0
			            || DateTime.Now.ToUniversalTime() < EndTime )
			       && (    bDebugMode 
			                || ( _recordingThread != null && _recordingThread.ThreadState != ThreadState.Stopped ) ) ) {
				try {
					Thread.Sleep(1000);
				} catch( System.Exception e ) {
					SendMessage("Command.Notification", "Warning: Task execution on " + Task.Channel.Name + " at " + Task.LastRunTime + " has not been finished properly");
					PTrace.D2(  "PMC.Base.Record", "Exception while sleeping on thread");
					PTrace.DERR("PMC.Base.Record", "PMC.Base.Record", e);
					PTrace.D2(  "PMC.Base.Record", e.StackTrace);
				}
			}
            PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": _terminating=" + _terminating.ToString());
			
			Task.PropertyChange -= _propertyChangeHandler;
			
			// Allows up to 20000 one-second waits (about 5.5 hours) for the thread to finish on
			// its own; after that StopRecording and Thread.Abort force it to end before the join.
			if( _recordingThread != null ) {
				int timeout = 20000;
				try {
					while( timeout-- > 0 && _recordingThread.ThreadState != ThreadState.Stopped ) {
						try {
							Thread.Sleep( 1000 );
						} catch( System.Exception e ) {
							PTrace.D2(  "PMC.Base.Record", "Exception while sleeping on thread");
							PTrace.DERR("PMC.Base.Record", "PMC.Base.Record", e);
							PTrace.D2(  "PMC.Base.Record", e.StackTrace);
						}
					}
				} catch( System.Exception e ) {
					PTrace.D2(  "PMC.Base.Record", "Exception while waiting for thread to stop");
					PTrace.DERR( "PMC.Base.Record", e.Message );
					PTrace.D2( "PMC.Base.Record", e.StackTrace );
				}
			
				// if thread is still running now, kill it
				if( _recordingThread.ThreadState != ThreadState.Stopped ) {
					
					_phase = "force stop";
					
		            PTrace.D2( PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": stop recording");
		            StopRecording();
		
		            if (_recordingThread != null)
		            {
                        _recordingThread.Abort();
					}
				}
			
				// When RecordWorker() has returned, sync into main worker thread
				_phase = "join";
				PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": join threads");
				_recordingThread.Join();
			}
            // Releases the lock taken in InitializeRecorder, only after the recording thread has
            // been joined.
            Recorder.Unlock();
            _phase = "finish";
			PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": Done");
		}
		
		/// <summary>
		/// Stop recording<p/>
		/// If was recording, stop it
		/// </summary>
		private void StopRecording() {
			
			PTrace.D2( "PMC.Base.Record", "stop recording initiated" );
			
			// Unsubscribed first so that EndTime stops following task changes once stopping has
			// begun.
			Task.PropertyChange -= _propertyChangeHandler;
			if( _recorder != null && _recorderLocked ) {
				
				// The recorder is told to stop only if it is still working on this task.
				// Exceptions from it are logged rather than rethrown, because this also runs from
				// IPC and StopImplementation callers.
				if( _recorder.CurrentTask == Task ) {
					SendMessage("SchedulerTask.Stopping", Task.ObjectID.IDToString());
					try {
						
                        Recorder.StopRecording();
					} catch( Exception ex ) {
						PTrace.DERR("PMC.Base.Record", "PMC.Base.Record", ex);
					}
				}
				_recorderLocked = false;
			}
			// Always set, even with no locked recorder, so the startup wait and the recording wait
			// in Record both end.
			_terminating = true;
		}
		
		
		/// <summary>
		/// Runs on _recordingThread. The thread ends when StartRecording returns or throws, and
		/// Record treats that Stopped state as the end of the recording.
		/// </summary>
		private void RecordWorker() {

            DateTime startTime = StartTime;
			{
				
				  SendMessage("SchedulerTask.Started", Task.ObjectID.IDToString());
                PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": start recording in IRecorder: " + Task.Channel.Name + " at " + startTime);
                
				_delta = (DateTime.Now.ToUniversalTime()).Ticks - startTime.Ticks;
				
				PTrace.D2( PTraceConfig.DefaultTraceModule,
				           "RecorderProcess.Start  : " + DateTime.Now);
				
				// Positive ticks remaining until the planned start, negative when late; it is
				// printed as a TimeSpan only when non-negative.
				long waitTime = startTime.Ticks - DateTime.Now.ToUniversalTime().Ticks;
				PTrace.D2( PTraceConfig.DefaultTraceModule, 
				           "RecorderProcess.WaitTicks       : " + waitTime +	( waitTime >= 0 ? "(" + new TimeSpan(waitTime).ToString() + ")" : "" ) );
				
				// start recording
				Recorder.RecordingTick += new EventHandler(Recorder_RecordingTick);
				
				try {
                    Recorder.StartRecording(Task.Channel, startTime, Task.Duration, Task);
				} catch( Exception e ) {
					PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess_RecordWorker: " + Task.ObjectID.IDToString());
					PTrace.D2(PTraceConfig.DefaultTraceModule, "->exception");
					SetTaskMissed();
					SendMessage("Command.Notification", "Error: Cannot execute task on " + Task.Channel.Name + " at " + Task.LastRunTime);
					PTrace.D2( PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": Error: " + e.Message );
					PTrace.D2( PTraceConfig.DefaultTraceModule, e.StackTrace );
				}
				// A new delegate for the same method and target is equal to the one added above,
				// so this removes that subscription.
				Recorder.RecordingTick -= new EventHandler(Recorder_RecordingTick);
			}
			PTrace.D2( PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": Recording ended!");
		}
		
		/// <summary>
		/// The first tick releases the shared initialisation flag so another RecorderProcess can
		/// start initialising while this one records; because EndInit is idempotent, later ticks do
		/// nothing.
		/// </summary>
		private void Recorder_RecordingTick(object sender, EventArgs e)
		{
            EndInit();
		}
		
		/// <summary>
		/// Immediate one-off tasks start at their own StartTime; every other type uses
		/// GetNextRunTime(true).
		/// </summary>
		private DateTime GetStartTime( SchedulerRecordTask task ) {	
			
			if( task.Type == SchedulerTaskType.RunOnceImmediate ) {
				return new DateTime( Task.StartTime.Ticks );   
			} else {
				return new DateTime( Task.GetNextRunTime( true ).Ticks );
			}
			
		}

		#endregion

		#region Result
		private void CreateRecordingErrorResult(string message)
		{
			SchedulerRecordTaskResult result = new SchedulerRecordTaskResult();
			result.Succeeded = false;
			result.Error = message;
			result.StartTime = _startTime;
			result.EndTime = _endTime;
			result.Task = Task;
			result.Create();
			result.Commit();
		}
		
		/// <summary>
		/// Asks the recorder for its result after recording. Exceptions are logged and swallowed,
		/// so a failed import does not turn a finished recording into an error result.
		/// </summary>
		private void ImportResult()
		{
			try {
				object result = Recorder.GetRecordingResult();
				if (result == null)
				{
                    PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": Result: no result");
				}
				else
				{
                    PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": Result: " + result.ToString());
				}
				ImportResult(result);
			} catch ( Exception e ) {
                PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": " + e.Message );
                PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": " + e.StackTrace );
			}
		}
		
						
		private void ImportResult(object result)
		{
			// Only string results are imported, as the media item's storage path with the
			// channel's media type; the success message is sent only if the item ended up
			// persistent.
			if (result != null && result is string && !_resultImported)
			{
				_resultImported = true;
				BaseMediaItem mediaItem = new BaseMediaItem();
				mediaItem.StoragePath = result as string;
				mediaItem.MediaType = Task.Channel.MediaType;
				mediaItem.Create();
				mediaItem.Commit();
				if (mediaItem.State == ObjectState.StatePersistent)
				{   
					SendMessage("SchedulerTask.Result.ImportSucceeded ", mediaItem.ObjectID.IDToString());
				}
			}
		}
		
		/// <summary> Handle event of recording result<p/>
		/// Announce the result and import it as media item.
		/// </summary>
		private void RecordingResultReady( Object sender, RecordingResultEventArgs args ) {
			
			// Ignores events raised by any recorder other than the one this process selected.
			if( ! (sender is IRecorder) || sender != Recorder ) {
				return;
			}
				
			SendMessage("SchedulerTask.Result.Available", args.Result.ToString());
			ImportResult(args.Result);
		}
		
		private void RecordingInterrupted( Object sender, EventArgs args ) {
			
			if( ! (sender is IRecorder) || sender != Recorder ) {
				return;
			}
			
			SendMessage("SchedulerTask.Error.RecordingInterrupted", Task.ObjectID.IDToString());
		}
		
		#endregion
		
		#region private event handler
		
		private void HandleIPCMessage(object sender, IPCMessage message) 
		{
			// Ping messages are not traced, which keeps frequent keep-alive traffic out of the
			// log.
			if (message.Header.StartsWith("ping.") == false)
			{
				PTrace.D2( PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": Received Message: " + message.Header);
			}
			if (message.Header == "Command.Recorder.Stop") 
			{
				// Null data stops whatever this process is running; otherwise it stops only when
				// the data equals the current task's ID.
				if (message.Data == null || ( Task != null && Task.ObjectID.IDToString() == message.Data))
				{
					StopRecording();
				}
			} 
			else if (message.Header == "Command.Get.Info") 
			{
				// Reply addressed to the sender, e.g. "ph=running,rt=WaitSleepJoin,tm=False".
				IPCMessage answer = new IPCMessage("Recorder.Info", "ph=" + _phase + ",rt=" + (_recordingThread != null ? _recordingThread.ThreadState.ToString() : "unk")+ ",tm=" + _terminating, message.Sender);
				SendMessage(answer);
			} else if (message.Header == "Command.Get.Info.Task") 
			{
				if (Task != null)
				{
					string taskID = Task.ObjectID.IDToString();
					// Answers only when no task ID was asked for or the ID matches, so a broadcast
					// query gets replies just from the process holding that task.
					if (message.Data == null || message.Data == taskID)
					{
						IPCMessage answer = new IPCMessage("Recorder.Info.Task", taskID, message.Sender);
						SendMessage(answer);
					}
				}
			} else if (message.Header == "Command.Audio.Mute.Set" && message.Data != null) {
				// Data that cannot be parsed leaves mute false and so unmutes; only recorders
				// implementing IAudioControl are affected.
				bool mute = false;
				try {
					mute = bool.Parse(message.Data);
				} catch {
					
				}
				if (_recorder is IAudioControl) {
					(_recorder as IAudioControl).Mute = mute;
				}
			}
		}
		
		/// <summary>
		/// Recomputes the end from the stored StartTime and the task's current Duration. Example:
		/// start 20:00 UTC with the duration changed from 90 to 120 minutes moves EndTime from
		/// 21:30 to 22:00, which lengthens the wait in Record; a negative duration gives MaxValue.
		/// </summary>
		private void task_PropertyChange( object sender, PropertyChangeEventArgs args ) {
			PTrace.D2( "PMC.Base.Record", "Task.PropertyChange: " + args.PropertyName);
			long endTicks = Task.Duration.Ticks < 0 ? DateTime.MaxValue.Ticks : StartTime.Ticks + Task.Duration.Ticks;
            if (endTicks != EndTime.Ticks)
            {
                EndTime = new DateTime(endTicks);
                PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess." + processID.ToString() + ": EndTime=" + EndTime);
                PTrace.D2(PTraceConfig.DefaultTraceModule, "RecorderProcess.EndTime=" + EndTime);
			}
		}
		#endregion
		
		#region IPC
		
		private void SendMessage( string header ) {
			SendMessage (header, null);
		}
		
		private void SendMessage( string header, string data ) {
			SendMessage( new IPCMessage(header, data) );
		}
		
		/// <summary>
		/// Send failures are logged and swallowed, so reporting problems never interrupt recording
		/// or cleanup.
		/// </summary>
		private void SendMessage( IPCMessage message ) {
			try {
				EventManager.Instance.SendMessage( message );
			} catch ( Exception ex ) {
				PTrace.DERR( "PMC.Base.Record", "PMC.Base.Record", ex);
			}
		}
		
		#endregion
	}
}
