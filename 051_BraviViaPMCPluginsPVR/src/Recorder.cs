using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

using BraviVia.Misc.IO;
using BraviVia.OOF;
using BraviVia.QUASL;
using BraviVia.PMC.Base;
//using BraviVia.PMC.Base.Components; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.IPC;
//using BraviVia.PMC.Base.IPC.Messages; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC.Base.MediaItems;
//using BraviVia.PMC.Base.OSD; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.Record;
using BraviVia.LORRETOR.Base.Record;
using BraviVia.PMC.Base.Schedule;
//using BraviVia.PMC.Base.ScriptEngine; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC.Plugins.PVR.ComponentMessages;
//using BraviVia.PMC.Plugins.PVR.ItemGenerators.RecordingTimeGenerators; // declared nowhere, and nothing in this file uses it
//using BraviVia.PMC.Plugins.PVR.RecordingConfigurator; // declared nowhere, and nothing in this file uses it
//using BraviVia.PMC.Plugins.PVR.MediaItems; // declared nowhere, and nothing in this file uses it
//using BraviVia.PMC.Plugins.PVR.MediaItemCommands; // declared nowhere, and nothing in this file uses it
//using BraviVia.PMC.Plugins.PVR.TeletextNS; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC.Plugins.PVR.Properties;

using Interop.TaldeVel;

using BraviVia.PMC.Plugins.PVR.RecordingDestinations;

#pragma warning disable 618

namespace BraviVia.PMC.Plugins.PVR
{
	public class Recorder : System.ComponentModel.Component, IRecorder, IAudioControl, IComponentMessageReceiver
	{
        private static int sleepTime = 2000;

        private SchedulerRecordTask _recordingTask = null;
        
        // triggers that someone is recording in this instance of the component
        private bool _recording = false;
        
        // triggers that this instance of a recording component did initiate a recording
        private bool _recordingInInstance = false;
        
        // triggers that another instance of a recording component did initiate a recording
        private bool _componentGroupIsRecording = false;
        
        private long _startTime;
        private long _endTime;
        private long _duration;

        private bool _stopping = false;

        private PropertyChangeEventHandler propertyChangeHandler;

		private PvrAudioController _audioController = null;
		private bool _mutedForRecording = false;

		private PvrComponent _pvrComponent = null;
		private PvrHook _pvrHook = null;

		
		public Recorder(PvrComponent pvrComponent)
		{
			if (pvrComponent==null)
			{
				throw new Exception("invalid argument");
			}
			_pvrComponent = pvrComponent;
            propertyChangeHandler = new PropertyChangeEventHandler(task_PropertyChange);
        }

        
        #region IDeviceControl implementation
        
        public string Name
        {
			get
			{
				return _pvrComponent.FullName;
			}
		}

		public PvrComponent PvrComponent {
			get {
				return _pvrComponent; 
			}
		}

		public IContainer LinkedComponents
		{
            get
            {
                return this.PvrComponent;
            }
        }

        [Browsable(false)]
        [Category("Recording")]
		public object Settings
		{
            get
            {
                return this.PvrComponent.Configuration.RecorderSettings;
            }
		}

        public bool AllowUserConfiguration
        {
            get
            {
                return true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose (disposing);
            _pvrComponent = null;
            _pvrHook = null;
        }
        #endregion
        
        #region IRecorder implementation

        public event RecordingResultEventHandler  RecordingResultReady;
        public event EventHandler                 RecordingInterrupted;
        public event EventHandler                 RecordingTick;

        public SchedulerRecordTask Task
		{
			get
			{
				return _recordingTask;
			}
		}

		public bool CanAcceptDeviceDestination(IRecordingDeviceDestination destination, Object objectToRecord)
		{
            if (_pvrComponent.Configuration == null)
            {
                return false;
            }

			return _pvrComponent.Configuration.CanAcceptDeviceDestination(destination, objectToRecord);
		}

		public void PrepareRecording(object obj, DateTime starttime, TimeSpan duration, SchedulerRecordTask task)
		{
		}

		public void StartRecording(object obj, DateTime starttime, TimeSpan duration, SchedulerRecordTask task)
		{	
			// A second call while a recording runs on this instance is ignored, not queued.
			if (_recording)
			{
				PTrace.D2(PTraceConfig.RecorderTraceModule,"Recording::who is calling us twice?");
				return;
			}

            _recording = true;
            _recordingInInstance = true;
            _stopping = false;

			PTrace.D1(PTraceConfig.RecorderTraceModule,"Source            :"+_pvrComponent.SourceName);
			PTrace.D1(PTraceConfig.RecorderTraceModule,"Tuner             :"+_pvrComponent.TunerName);
			PTrace.D1(PTraceConfig.RecorderTraceModule,"Recorder.time    :"+starttime.ToString());
			PTrace.D1(PTraceConfig.RecorderTraceModule,"Recorder.duration:"+duration.ToString());

			// A zero or negative duration means open-ended; it is capped at 26 hours.
			if (duration.Ticks <= 0)
			{
	            duration = new TimeSpan(0, 26, 0, 0, 0);
				PTrace.D1(PTraceConfig.RecorderTraceModule,"Recorder sets duration to maximum duration "+duration.ToString());
			}
			
			_recordingTask = task;
			_startTime = starttime.Ticks;
			_duration = duration.Ticks;
			// _endTime is a tick count and can be changed later by task property changes or the
			// DVD length limit.
			_endTime = _startTime+_duration;

            _pvrComponent.WatchDog.Start();
			try
			{
				ExecuteRecording(obj as BraviVia.PMC.Base.MediaItems.Channel);
				_recording = false;
				_recordingInInstance = false;
                _recordingTask = null;
                _pvrComponent.WatchDog.Stop();
				PTrace.D2(PTraceConfig.RecorderTraceModule, "Recording successful");
			}
			catch (System.Exception ex)
			{
				_recording = false;
				_recordingInInstance = false;
                _recordingTask = null;
                _pvrComponent.WatchDog.Stop();
				PTrace.DERR(PTraceConfig.RecorderTraceModule, "Recording failed: "+ex.Message);
				throw ex;
			}
		}

		private void ExecuteRecording(BraviVia.PMC.Base.MediaItems.Channel channel)
		{
			if (channel == null)
			{
				throw new System.Exception("no channel for recording");
			}

			_pvrComponent.ActivateInGroup();
			
			_pvrHook = _pvrComponent.CreateHook();
			if (_pvrHook == null)
			{
				throw new Exception("PVR not available");
			}

			// The worker's exception is held back so the hook is always reset, disconnected and
			// the group notified before it is rethrown.
			Exception ex = null;
			try
			{
				ExecuteRecordingWorker(channel);
			}
			catch (Exception e)
			{
				ex = e;
			}

            _audioController = null;
            _mutedForRecording = false;
            
            try
            {
                PTrace.D2(PTraceConfig.RecorderTraceModule,"Unlock PVR");
                _pvrHook.Reset();
                PTrace.D2(PTraceConfig.RecorderTraceModule,"Done");
            }
            catch
            {
                PTrace.DERR(PTraceConfig.RecorderTraceModule,"Reseting PVR failed");
            }
            
            _pvrHook.Disconnect();
            
            _pvrHook = null;
            
            PTrace.D2(PTraceConfig.RecorderTraceModule, "Recorder.finishedAt  :"+DateTime.Now.ToString());
            
            _pvrComponent.Group.Send(new RecordingNotification(_pvrComponent, false));
            _pvrComponent.Group.Send(new StateChangeNotification(_pvrComponent));

            // The recording result is created only when the worker completed without an exception,
            // including a stop before the start time.
            if (ex != null)
            {
                throw ex;
            }
            
            // Runs only after the hook is released and the group notified.
            CreateRecordingResult();

            PTrace.D2(PTraceConfig.RecorderTraceModule, "PVR Recorder exited normally");
        }

		private void ExecuteRecordingWorker(BraviVia.PMC.Base.MediaItems.Channel channel)
		{
			IPvrChannelDescriptor descriptor = _pvrComponent.GetChannelDescriptor(channel);
			if (channel == null)
			{
				throw new System.Exception("ERROR: no channel descriptor");
			}

			PTrace.D2(PTraceConfig.RecorderTraceModule, "Lock PVR");
			try
			{
				_pvrHook.Lock();
			}
			catch (System.Exception ex)
			{
				throw new System.Exception("Locking PVR failed ("+ex.Message+")", ex);
			}
            
			// The group is told about the recording before waiting, so other members see the tuner
			// as taken during the pre-start wait.
			_pvrComponent.Group.Send(new RecordingNotification(_pvrComponent, true, _recordingTask));
            
			PTrace.D2(PTraceConfig.RecorderTraceModule, "Stopping = "+_stopping);
			
			WaitForRuntime(_recordingTask);
			
			// A stop during the wait unlocks the PVR and returns normally, so a result is still
			// created with the original times.
			if (_stopping)
			{
				PTrace.D2(PTraceConfig.RecorderTraceModule, "recording stopped while waiting to start");
				_pvrHook.Unlock();
				return;
			}

            PTrace.D2(PTraceConfig.RecorderTraceModule, "Recorder.initializeAt:"+DateTime.Now.ToString());

			PTrace.D2(PTraceConfig.RecorderTraceModule, "Prepare recording File");
       		// Builds RecorderConfig; every later use of RecorderConfig.Destination depends on this
       		// having run first.
       		InitializeRecordingDeviceDestination(_recordingTask, new DateTime(_startTime));

            PTrace.D2(PTraceConfig.RecorderTraceModule, "Set Task State to running");
            UpdateTaskStatus(SchedulerTaskStatus.running);

	        _mutedForRecording = false;
	        _audioController = null;
          
			PvrTuner tuner = null;

			PTrace.D2(PTraceConfig.RecorderTraceModule, "Get PvrStateManager instance");
			IPvr propertiesPvr   = _pvrHook.Pvr;
			PvrStateManager stateManager = _pvrHook.StateManager;
			
			Exception error = null;
			try
			{
				string language = GetRecordingLanguage();

                // trigger hack scripts for normal running state
				_pvrComponent.Group.Send(new OSDHackTriggerNotification(_pvrComponent,OSDHackState.NoGraph));

				PTrace.D2(PTraceConfig.RecorderTraceModule, "set to recording state");
				stateManager.Set(new PvrStateRecording(RecorderConfig.Destination, RecorderConfig.Format, RecorderConfig.Quality, descriptor, language), propertiesPvr);

                // A failed pre-check only warns; the recording goes on.
                try
                {
                    RecorderConfig.Destination.CheckBeforeRecording();
                }
                catch
                {
                    SendMessage("Command.Notification", "Warning: Diskspace low. Recording may terminate to early");
                    PTrace.D2(PTraceConfig.RecorderTraceModule, "Diskspace low warning");
                }
				
				PTrace.D2(PTraceConfig.RecorderTraceModule, "setup tuner");
				tuner = _pvrHook.Tuner;

				try
				{
					tuner.CurrentChannel = channel;
				}
				catch (Exception e)
				{
					PTrace.D2(PTraceConfig.RecorderTraceModule, e.Message);
					PTrace.D2(PTraceConfig.RecorderTraceModule, e.StackTrace);
					stateManager.Restore();
					_pvrHook.Unlock();
					throw e;
				}
				
				// A tuner that silently keeps another channel counts as a failure, and the device
				// state is restored before throwing.
				if (tuner.CurrentChannel != channel)
				{
					PTrace.DERR(PTraceConfig.RecorderTraceModule, "pvr cannot tune to channel "+channel.Name);
					stateManager.Restore();
					_pvrHook.Unlock();
					throw new Exception("tuning to channel failed");
				}

				PTrace.D2(PTraceConfig.RecorderTraceModule, "setup audio");
				_audioController = _pvrHook.AudioController;
				PTrace.D2(PTraceConfig.RecorderTraceModule, "Volume= "+_audioController.Volume);
				PTrace.D2(PTraceConfig.RecorderTraceModule, "RecVol= "+_audioController.RecordingVolume);
				PTrace.D2(PTraceConfig.RecorderTraceModule, "Mute=   "+_audioController.Mute);

				// Only when there is no earlier state to restore does the recorder take over
				// muting; it mutes later only if audio was audible now, so it never unmutes audio
				// the user had muted.
				if (!stateManager.HasPreviousState() )
				{
					_mutedForRecording = !_audioController.Mute;
				}
				PTrace.D2(PTraceConfig.RecorderTraceModule, "MuteForRecording="+_mutedForRecording);
				PTrace.D2(PTraceConfig.RecorderTraceModule, "Volume= "+_audioController.Volume);
            
				ApplySettings();
				ApplyLanguageSettings();

				// trigger hack scripts for recording state
                _pvrComponent.Group.Send(new OSDHackTriggerNotification(_pvrComponent, OSDHackState.GraphBuild));

				PTrace.D2(PTraceConfig.RecorderTraceModule,"Construct the PVR");
				if (!_pvrHook.Construct())
				{
					PTrace.DERR(PTraceConfig.RecorderTraceModule, "pvr cannot build graph");
					stateManager.Restore();
					_pvrHook.Unlock();
					throw new Exception("graph building failed");
				}

                RecorderConfig.Destination.BeginRecording();
 
				PTrace.D2(PTraceConfig.RecorderTraceModule,"Run the PVR");
				if (!_pvrHook.Run())
				{
					PTrace.DERR(PTraceConfig.RecorderTraceModule, "pvr cannot run graph");
					stateManager.Restore();
					_pvrHook.Unlock();
					throw new Exception("running pvr failed");
				}

				// Muting is applied after Run, and the finally block undoes it only while
				// _mutedForRecording is still true; setting Mute from outside clears that flag.
				if (_mutedForRecording)
				{
					PTrace.D2(PTraceConfig.RecorderTraceModule, "Mute audio while PMC is not running");
					_audioController.Mute = true;
				}

				PTrace.D2(PTraceConfig.RecorderTraceModule, "Recording started using PVR at "+DateTime.Now.ToString());
                _pvrComponent.Group.Send(new OSDHackTriggerNotification(_pvrComponent, OSDHackState.GraphRunning));
                PTrace.D2(PTraceConfig.RecorderTraceModule, "Wait until "+new DateTime(_endTime).ToString()+" and stop recording");

				PTrace.D2(PTraceConfig.RecorderTraceModule, "Recorder.startAt:"+DateTime.Now.ToString());
				PTrace.D2(PTraceConfig.RecorderTraceModule, "Recorder.endAt  :"+new DateTime(_endTime).ToString());
				
				PTrace.D2(PTraceConfig.RecorderTraceModule, "Recorder.startAt:"+DateTime.Now.ToString());
				PTrace.D2(PTraceConfig.RecorderTraceModule, "Recorder.endAt  :"+new DateTime(_endTime).ToString());
				
				if (_recordingTask != null)
				{
					_recordingTask.PropertyChange += propertyChangeHandler;
				}
				
				RecorderConfig.Destination.StartRecording();
				
				int counter = 0;
				// Loop ends at _endTime or when _stopping is set; _endTime can move later or
				// earlier while running, through task_PropertyChange or the DVD duration limit.
				// The deadline is compared against UTC ticks, so _startTime and _endTime are read
				// as UTC here.
				while(DateTime.Now.ToUniversalTime().Ticks < _endTime && !_stopping)
				{
					_pvrComponent.WatchDog.Update();

					// The counter stops at 3, so the language settings are reapplied only on the
					// second and third pass, roughly 2 and 4 seconds after recording starts at the
					// 2000 ms tick.
					if (counter==1 || counter==2)
					{
						// quite a nasty workaround but the only solution if we should not run a 
						// bad filter graph like mainconcept encoders do. this graph is rebuild 
						// after the first seconds of recording and we need to apply the settings 
						// again 
                        PTrace.D2(PTraceConfig.RecorderTraceModule, "Applying language settings for preview");
						ApplyLanguageSettings();
					}
                    if (counter<3)
                    {
                        counter++;
                    }

                    // Exceptions from RecordingTick handlers are swallowed so a subscriber cannot
                    // end the recording.
                    if (RecordingTick != null)
                    {
                        try
                        {
                            RecordingTick(this, EventArgs.Empty);
                        }
                        catch
                        {}
                    }

					// If the destination tick or the sleep throws, the loop ends by setting
					// _stopping, raises RecordingInterrupted, and the normal shutdown in the
					// finally block still runs.
					try
                    {
						RecorderConfig.Destination.RecordingTick();
						Thread.Sleep(sleepTime);
					}
					catch (System.Exception e)
					{
						PTrace.D2(PTraceConfig.RecorderTraceModule, "Error: " + e.Message);
						_stopping = true;

                        if (RecordingInterrupted != null)
                        {
                            RecordingInterrupted(this, EventArgs.Empty);
                        }
					}
				}
                
                PTrace.D2(PTraceConfig.RecorderTraceModule, "RecordingStopped=" + _stopping.ToString());
			}
			catch (System.Exception e)
			{
                PTrace.DERR(PTraceConfig.DefaultTraceModule, e);

                error = e;
			}
            finally
            {
                try
                {
                    PTrace.D2(PTraceConfig.RecorderTraceModule, "shuting down");

					if (_recordingTask != null)
					{
        				_recordingTask.PropertyChange -= propertyChangeHandler;
					}
                    RecorderConfig.Destination.StopRecording();
        			PTrace.D2(PTraceConfig.RecorderTraceModule, "stopping pvr");
					_pvrHook.Stop();
		        	PTrace.D2(PTraceConfig.RecorderTraceModule, "pvr stopped");
					RecorderConfig.Destination.EndRecording();

					if (_mutedForRecording)
					{
						_audioController.Mute = false;
					}
             
					if (stateManager != null)
					{
                        // trigger hack scripts for normal running state
                        _pvrComponent.Group.Send(new OSDHackTriggerNotification(_pvrComponent, OSDHackState.NoGraph));
						PTrace.D2(PTraceConfig.RecorderTraceModule, "Restore PVR state");
						stateManager.Restore();
						stateManager.Reset();
                        _pvrComponent.Group.Send(new OSDHackTriggerNotification(_pvrComponent, OSDHackState.GraphRunning));
					}
                    PTrace.D2(PTraceConfig.RecorderTraceModule, "Shutdown done");
                }
                catch (System.Exception e)
                {
                    PTrace.D2(PTraceConfig.RecorderTraceModule, "Error while shuting down: " + e.Message);
                    PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
                    // An exception from the recording itself wins over one from shutdown; a
                    // shutdown error is rethrown only when recording succeeded.
                    if (error == null)
                    {
                        error = e;
                    }
                }

                RecorderConfig.Destination.FinalizeRecording();
            }
			if (error != null)
			{
				throw error;
			}
		}

        private string GetRecordingLanguage()
        {
            // The task's language wins; otherwise the language property's current value is used,
            // and null when neither has one.
            if (_recordingTask != null && _recordingTask.Language != null && _recordingTask.Language != String.Empty)
            {
                return _recordingTask.Language;
            }

            LanguageProperty prop = GetLanguageProperty();
            if (prop != null)
            {
                object val = prop.Value;
                if (val != null && val.ToString() != String.Empty)
                {
                    return val.ToString();
                }
            }
            return null;
        }

		private void WaitForRuntime(SchedulerRecordTask task)
		{
			// Recording is prepared 2 seconds before the scheduled start: 2000 ms * 10000 ticks
			// per ms. State is checked every 500 ms (5,000,000 ticks).
			long pretimeTicks = 2000*10000;
			long checktimeTicks = 500*10000;

			if (checktimeTicks <= 0)
			{
				checktimeTicks = 1;
			}

			// Despite the name, this value is in ticks, the time still left to wait. Example:
			// start 10 s away gives 100,000,000 - 20,000,000 = 80,000,000 ticks, so 16 sleeps of
			// 500 ms.
			long milliseconds = _startTime-DateTime.Now.ToUniversalTime().Ticks-pretimeTicks;
			PTrace.D2(PTraceConfig.RecorderTraceModule, "Recorder.waitFor:"+new TimeSpan(milliseconds).ToString());
            PTrace.D2(PTraceConfig.RecorderTraceModule, "Recorder.waitFor:"+new TimeSpan(milliseconds).ToString());

			// If the start is less than 2 seconds away or already past, nothing waits and the task
			// status is not set to WaitingForStart.
			if (milliseconds > 0)
			{
				UpdateTaskStatus(SchedulerTaskStatus.waitingForRuntime);

				while(milliseconds > 0 && !_stopping)
				{
					_pvrComponent.WatchDog.Update();
                    
					// The last sleep is cut to the time left, so waiting never overshoots the
					// pre-start point by more than one check.
					TimeSpan sleeptime = new TimeSpan(milliseconds > checktimeTicks ? checktimeTicks : milliseconds);
					Thread.Sleep(sleeptime);
                    
					milliseconds = _startTime-DateTime.Now.ToUniversalTime().Ticks-pretimeTicks;
				}
			}
		}
		
		private void ApplySettings()
		{
            if (_pvrComponent.Configuration == null)
            {
                return;
            }
            if (_pvrComponent.Configuration.PlayerSettings != null)
            {
                ApplySettings(_pvrComponent.Configuration.PlayerSettings as PvrPropertyList);
            }
            if (_pvrComponent.Configuration.RecorderSettings != null)
            {
                ApplySettings(_pvrComponent.Configuration.RecorderSettings as PvrPropertyList);
            }
        }
        
		/// <summary>
		/// The list is connected only while its stored values are written to the hook.
		/// </summary>
		private void ApplySettings(PvrPropertyList list)
		{
            list.Connect(_pvrHook);
            list.Restore();
            list.Disconnect();
        }
        
		private void ApplyLanguageSettings()
		{
            LanguageProperty prop = GetLanguageProperty();
            if (prop != null)
            {
                try
                {
                    prop.Connect(_pvrHook);
                    PTrace.D2(PTraceConfig.RecorderTraceModule,"language settings (before): "+prop.Value);
                    // A null task language restores the stored setting instead of forcing a value.
                    if(_recordingTask.Language!=null)
                    {
                        prop.Value = _recordingTask.Language;
                    }
                    else
                    {
                        prop.Restore();
                    }
                    PTrace.D2(PTraceConfig.RecorderTraceModule,"language settings (after): "+prop.Value);
                    prop.Disconnect();
                }
                catch
                {
                }
            }
        }
        
		private LanguageProperty GetLanguageProperty()
		{
            if (_pvrComponent.Configuration == null)
            {
                return null;
            }

            // Only the first LanguageProperty in the player settings is used.
            ArrayList list = _pvrComponent.Configuration.PlayerSettings as ArrayList;
            if (list == null)
            {
                return null;
            }

            foreach(object obj in list)
            {
                LanguageProperty prop = obj as LanguageProperty;
                if (prop != null)
                {
                    return prop;
                }
            }
            return null;
		}

		/// <summary>
		/// Status errors are ignored so a failing commit cannot stop the recording.
		/// </summary>
		private void UpdateTaskStatus(SchedulerTaskStatus status)
		{
			if (_recordingTask != null)	
			{
                try
                {
                    _recordingTask.Status = status;
                    _recordingTask.Commit();
                }
                catch
                {}
            }
        }

		public Object GetRecordingResult()
		{
            if (this.RecorderConfig.Destination != null)
            {
                return this.RecorderConfig.Destination.Result;
            }
			
			return null;
		}

		/// <summary>
		/// On the instance that owns the recording, stopping only sets a flag; the loop sees it
		/// within one tick, about 2 seconds. Other instances forward the stop as messages using the
		/// task id.
		/// </summary>
		public void StopRecording()
		{
			if(_recordingInInstance)
			{
				try
				{
					if(_recordingTask != null && _recordingTask.Channel != null)
					{
						PTrace.D2(PTraceConfig.RecorderTraceModule, "Stop recording command received ("+_recordingTask.Channel.Name+","+(new DateTime(_startTime)).ToString()+")");
					}
					else
					{
						PTrace.D2(PTraceConfig.DefaultTraceModule, "Stop recording command received");
					}
					PTrace.D2(PTraceConfig.RecorderTraceModule, new StackTrace().ToString());
				}
				catch
				{
				}
				
                _stopping = true;
				return;
			}

			try
			{
				if (_recordingTask != null && _recordingTask.Channel != null)
				{
					EventManager.Instance.SendMessage( "Command.Recorder.Stop", _recordingTask.ObjectID.IDToString());
					EventManager.Instance.SendMessage( "Command.Task.Stop", _recordingTask.ObjectID.IDToString());
				}
			}
			catch
			{
			}
		}

        public void Lock()
        {

        }

        public void Unlock()
        {

        }

        /// <summary>
        /// The component's busy state, this instance's flag and the group flag are each enough to
        /// report recording.
        /// </summary>
        public bool IsRecording()
        {
            if ((_pvrComponent.State.State & PvrComponentBusyState.Recording) != 0)
            {
				return true;
            }

            return (_recording || _componentGroupIsRecording);
        }

        /// <summary>
        /// Scrambled channels are never accepted. A channel reference without a descriptor id uses
        /// the channel's default descriptor; otherwise the id must match one of this component's
        /// descriptors.
        /// </summary>
        public bool CanAcceptForRecording(object obj)
        {
            if (!_pvrComponent.Active)
            {
                return false;
            }

			Channel channel = obj as Channel;
			if (channel != null)
			{
				IPvrChannelDescriptor descriptor = _pvrComponent.GetChannelDescriptor(channel);
                
                if (descriptor != null)
                {
                    return !descriptor.Scrambled;
				}
			}

            IPvrChannelDescriptor channelDescriptor = obj as IPvrChannelDescriptor;
            
            if (channelDescriptor != null)
            {
                if (_pvrComponent.ChannelDescriptors.Contains(channelDescriptor))
                {
                    return !channelDescriptor.Scrambled;
                }
            }

			if (obj is ChannelReference)
			{
				ChannelReference channelReference = obj as ChannelReference;
				
				if (_pvrComponent.CanAccept(channelReference.Channel))
				{
                    if (channelReference.ChannelDescriptorId == null || channelReference.ChannelDescriptorId == "")
                    {
                        IPvrChannelDescriptor descriptor = _pvrComponent.GetChannelDescriptor(channelReference.Channel);
                        return (descriptor != null && !descriptor.Scrambled);
                    }

                    foreach (IPvrChannelDescriptor descriptor in _pvrComponent.ChannelDescriptors)
                    {
                        IObjectID descriptorID = descriptor as IObjectID;
                        if (descriptorID != null && descriptorID.IDToString() == channelReference.ChannelDescriptorId)
                        {
                            return !descriptor.Scrambled;
                        }
                    }
    			}
            }

            return false;
        }

        public SchedulerRecordTask CurrentTask
        {
            get
            {
                return _recordingTask;
            }
        }

        #endregion

        #region IAudioControl implementation
        
        public bool IsAudioAvailable
        {
            get
            {
                return true;
            }
        }
        
        public int Volume
        {
            get
            {
                if (_audioController != null)
                {
                    return _audioController.Volume;
                }
                return 0;
            }
            set
            {
                if (_audioController != null)
                {
                    // The value given is multiplied by 100 before it reaches the controller, while
                    // the getter returns the controller value as it is.
                    _audioController.Volume = value*100;
                }
            }
        }

        public bool Mute
        {
            get
            {
                if (_audioController != null)
                {
                    return _audioController.Mute;
                }
                return false;
            }
            set
            {
                if (_audioController != null)
                {
                    _audioController.Mute = value;
                    // An explicit mute change from outside takes ownership of the mute state, so
                    // the recorder will not unmute it when recording ends.
                    _mutedForRecording = false;
                }
            }
        }
        #endregion

        #region private methods
        
        private void task_PropertyChange(object sender, PropertyChangeEventArgs args)
        {
           PTrace.D2(PTraceConfig.DefaultTraceModule, "Task.PropertyChange: " + args.PropertyName);
            
    		// The end is always recomputed from the original start plus the task's current
    		// duration, whatever property changed.
    		long endTime = _startTime+_recordingTask.Duration.Ticks;
            if (endTime != _endTime)
            {
                _duration = _recordingTask.Duration.Ticks;
                _endTime = endTime;
            }
        }
        
        private void CreateRecordingResult()
        {
            SchedulerRecordTaskResult recordingResult = new SchedulerRecordTaskResult();
            recordingResult.Succeeded = true;
            recordingResult.Task = _recordingTask;

            if (this.RecorderConfig.Destination is FileRecordingDeviceDestination)
            {
                recordingResult.ResultPath = (this.RecorderConfig.Destination as FileRecordingDeviceDestination).Filename;
                recordingResult.Result = (this.RecorderConfig.Destination as FileRecordingDeviceDestination).Result as IPersistentObject;
            }
            else if (this.RecorderConfig.Destination is DVDRecordingDeviceDestination)
            {
                recordingResult.ResultPath = (this.RecorderConfig.Destination as DVDRecordingDeviceDestination).TargetPath;
            }

            recordingResult.StartTime = new DateTime(_startTime);
            recordingResult.EndTime = new DateTime(_endTime);
            recordingResult.Create();
            recordingResult.Commit();
        }


        public bool AdjustScreen(IDestination renderer)
        {
            if (renderer != null)
            {
                // 2 is the default deinterlace setting, used when the setting is missing or cannot
                // be read; only 2 selects deinterlaced output.
                int deinterlace = 2;
                try
                {
                    deinterlace = Convert.ToInt32(SettingsHelper.GetValue("Video.Display.Deinterlace").ToString());
                }
                catch {}
                
                IParameter param = renderer.Parameters["Video.Interlacing"];
                if (param != null)
                {
                    param.Value = (deinterlace==2) ? "Deinterlaced" : "Interlaced";
                }
                return true;
            }
            return false;
        }

        private bool IsPMCRunning()
        {
            try
            {
                Process[] processes = Process.GetProcessesByName("PMC");
            
                return (processes.Length > 0);
            }
            catch
            {}
            return false;
        }

	private void InitializeRecordingDeviceDestination(SchedulerRecordTask recordingTask, DateTime startTime)
	{
		try
		{
       		_recorderConfig = new RecorderConfig(_pvrComponent, recordingTask);

            RecorderConfig.Destination.InitializeRecording(recordingTask, startTime, _recorderConfig.Format, _recorderConfig.Quality);

            if (RecorderConfig.Destination is DVDRecordingDeviceDestination)
            {
                // A DVD can hold less than the scheduled length; the end time is pulled in to fit
                // the selected format and quality.
                TimeSpan maxDuration = (RecorderConfig.Destination as DVDRecordingDeviceDestination).GetMaximumDuration(_recorderConfig.Format, _recorderConfig.Quality);
                if (maxDuration.Ticks < this._duration)
                {
                    PTrace.DW(PTraceConfig.RecorderTraceModule, "limiting duration to " + maxDuration);
                    this._duration = maxDuration.Ticks;
                    this._endTime = this._startTime + this._duration;
                }
            }
        }
        catch (Exception e)
        {
            throw new Exception("destination device configuration error", e);
        }
	}

    private RecorderConfig RecorderConfig
    {
        get
        {
            return _recorderConfig;
        }
    }
    private RecorderConfig _recorderConfig;

	#endregion

	#region IComponentMessageReceiver

	/// <summary>
	/// While recording, a request for another channel is refused by throwing, so the tuner stays on
	/// the recorded channel.
	/// </summary>
	public void Receive(IComponentMessage message)
	{
		if (message is ChannelChangeRequest)
		{
			if (_recording)
			{
				ChannelChangeRequest channelChangeRequest = message as ChannelChangeRequest;
				if (channelChangeRequest.Channel != _recordingTask.Channel)
				{
					throw new Exception("PvrComponent channel switch permited because recording is running");
				}
			}
		}
		else if (message is RecordingNotification)
		{
			RecordingNotification recordingNotification = message as RecordingNotification;
			_componentGroupIsRecording = recordingNotification.Recording;
			// A task announced by another group member is adopted only while this instance is
			// idle, so the running task is never replaced.
			if (!_recording)
			{
				_recordingTask = recordingNotification.Task;
			}
		}
    }

	#endregion

    #region Helpers
    
    private void SendMessage(string header)
    {
        SendMessage(header, null);
    }

    private void SendMessage(string header, string data)
    {
        SendMessage(new IPCMessage(header, data));
    }

    /// <summary>
    /// Send failures are logged and never passed to the caller.
    /// </summary>
    private void SendMessage(IPCMessage message)
    {
        try
        {
            EventManager.Instance.SendMessage(message);
        }
        catch (Exception e)
        {
            PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
        }
    }
    
    #endregion
}
}
