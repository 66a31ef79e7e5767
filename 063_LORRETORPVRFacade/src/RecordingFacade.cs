/*
 * Gives the PVR interface one entry point for recording: static helpers query a player's recorder
 * components, list hard-disk formats and qualities and stop recordings, while instance methods
 * create and start tasks. Each instance keeps the shared static list of recording task items in
 * step with stored SchedulerRecordTask objects, reloading it when the persistence watcher or the
 * events sink reports a change. A reload compares the running-task count with the previous one to
 * raise RecordingStarted or RecordingStopped, then raises ScheduledRecordingChanged.
 * InitializeEventsSink must run after the constructor and before Dispose, EventSinkHandle or any
 * watcher-driven reload.
 */
using System;
using System.Windows.Forms;
using System.Collections;
//using Elreno.Interop; // declared nowhere
//using BraviVia.PMC.Scheduler; // declared nowhere
//using BraviVia.PMC.MediaItems; // declared nowhere
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Record;
//using BraviVia.PMC.MessageServer; // declared nowhere
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.OOF;
//using BraviVia.OSD; // declared nowhere
using BraviVia.Misc.IO;
using BraviVia.Misc.Windows;
//using BraviVia.PMC.Logging; // declared nowhere

namespace LORRETOR.PVR.Facade
{
	public class RecordingFacade
	{
		/// <summary>
		/// Static, so subscribers hear reloads made by any instance.
		/// </summary>
		private static ScheduledRecordingChangedEventHandler m_ScheduledRecordingChanged;
		private EventHandler m_ReattachOSD;
		private EventHandler m_DetachOSD;
		private CurrentObjectChangedHandler m_CurrentObjectChanged;
		private EventHandler m_RecordingStarted;
		private EventHandler m_RecordingStopped;
		/// <summary>
		/// Static cache replaced wholesale on each successful reload and read through
		/// RecordingTaskItems; it stays null until a reload gets a query result.
		/// </summary>
		private static PMCRecordingTaskItem[] m_aRecordingTaskItems;
		private EventsSink m_EventsSinkControl;
		/// <summary>
		/// Running-task count from the previous reload, kept per instance; the next reload compares
		/// its own count with it.
		/// </summary>
		private int m_aActiveRecordingsNumber = 0;
		private static LORRETOR.Logging.ILogger logger = LORRETOR.Logging.Logger.GetLogger( typeof( RecordingFacade ).ToString() );

		public RecordingFacade()
		{
			// Every stored create, change and delete of a recording task is routed to the same
			// handler, which defers the reload to the events sink.
			IPersistenceManager lRecordingTaskPersistenceManager = BasePersistenceManager.GetPersistenceManagerForObject( typeof( SchedulerRecordTask ) );
			if (lRecordingTaskPersistenceManager != null)
			{
				lRecordingTaskPersistenceManager.EnableWatcher = true;
				lRecordingTaskPersistenceManager.ObjectChangeDetected += new ObjectPersistencyEventHandler( OnOOFRecordingTasksChanged );
				lRecordingTaskPersistenceManager.ObjectCreateDetected += new ObjectPersistencyEventHandler( OnOOFRecordingTasksChanged );
				lRecordingTaskPersistenceManager.ObjectDeleteDetected += new ObjectPersistencyEventHandler( OnOOFRecordingTasksChanged );
			}
			else
			{
				logger.Error( "Failed to acquire the persistence manager for recording tasks." );
			}
			// Loads the initial task list. The events sink is not created yet, so change
			// notifications before InitializeEventsSink are skipped.
			OnRecordingTasksChanged( null );
		}

		#region Event handling

		public static event ScheduledRecordingChangedEventHandler ScheduledRecordingChanged
		{
			add 
			{
				m_ScheduledRecordingChanged += value;
			}
			remove 
			{
				m_ScheduledRecordingChanged -= value;
			}
		}

		public event EventHandler ReattachOsd
		{
			add 
			{
				m_ReattachOSD += value;
			}
			remove 
			{
				m_ReattachOSD -= value;
			}
		}

		public event EventHandler DetachOsd
		{
			add 
			{
				m_DetachOSD += value;
			}
			remove 
			{
				m_DetachOSD -= value;
			}
		}

		public event CurrentObjectChangedHandler ChannelChangedSync
		{
			add 
			{
				m_CurrentObjectChanged += value;
			}
			remove 
			{
				m_CurrentObjectChanged -= value;
			}
		}

		public event EventHandler RecordingStarted
		{
			add 
			{
				m_RecordingStarted += value;
			}
			remove 
			{
				m_RecordingStarted -= value;
			}
		}

		public event EventHandler RecordingStopped
		{
			add 
			{
				m_RecordingStopped += value;
			}
			remove 
			{
				m_RecordingStopped -= value;
			}
		}

		#endregion

		public static bool RecordingInProgress()
		{
			// True as soon as any recorder component of the current player reports recording; null
			// entries and a null collection count as not recording.
			ICollection collection = ComponentGroupHelper.GetComponents(PlayerProcess.Instance.Player, typeof(IRecorder));
			if (collection != null)
			{
				foreach (IRecorder recorder in collection)
				{
					if ((recorder != null) &&
						 recorder.IsRecording())
					{
						return true;
					}
				}
			}
			return false;
		}

		public static bool IsDVDRecording()
		{
			// Only the first recording recorder's task is checked, so with several recorders busy
			// the answer reflects that one.
			SchedulerRecordTask srt = GetActiveRecordingTask(PlayerProcess.Instance.Player);
			
			if (srt == null) return false;

			return (srt.RecordingDeviceDestination.Name == ChannelPlayerFacade.DEST_DVD_RECORDER);
		}

		public static bool IsTaskBeingHandled(PMCRecordingTaskItem aTaskItem)
		{
			// Searches every registered recorder, not just one player's, and matches by ObjectID
			// on recorders that are currently recording.
			ArrayList lRecorders = PluginManager.Instance.FindComponents(typeof(IRecorder));
			if ( (lRecorders != null) && (lRecorders.Count > 0) )
			{
				foreach(IRecorder lRecorder in lRecorders)
				{
					if ( (lRecorder.IsRecording() == true) && 
						( lRecorder.Task != null ) &&
						lRecorder.Task.ObjectID.IsEqual( aTaskItem.ObjectID ) )
					{
						return true;
					}
				}
			}
			return false;
		}

		public static Channel CurrentlyRecordingChannel()
		{
			// Null both when nothing is recording and when the recording recorder has no task.
			PMCRecordingTaskItem lTask = RecordingFacade.CurrentlyRecordingTaskForPlayer(PlayerProcess.Instance.Player);

			if (lTask != null)
			{
				return lTask.Channel;
			}
			return null;
		}

		public static PMCRecordingTaskItem CurrentlyRecordingTask(Control aPlayer)
		{
			// A control that is not an IPlayer is passed on as null.
			return CurrentlyRecordingTaskForPlayer(aPlayer as IPlayer);
		}

		internal static PMCRecordingTaskItem CurrentlyRecordingTaskForPlayer(IPlayer aPlayer)
		{

			// Each call wraps the active task in a new PMCRecordingTaskItem rather than returning
			// an entry from the cached list.
			SchedulerRecordTask srt = GetActiveRecordingTask(aPlayer);

			if (srt == null) 
				return null;
			else
				return new PMCRecordingTaskItem( srt );
		}

		public static bool IsPlayerRecording( IPlayer aPlayer )
		{
			// Same test as RecordingInProgress, but for the given player.
			ICollection collection = ComponentGroupHelper.GetComponents(aPlayer, typeof(IRecorder));
			if (collection != null)
			{
				foreach (IRecorder recorder in collection)
				{
					if ((recorder != null) &&
						 recorder.IsRecording())
					{
						return true;
					}
				}
			}
			return false;
		}

		public static string[] GetHddRecordingFormats()
		{
			IRecordingDeviceDestination lHddDestination = GetHddDestination();
			if ( lHddDestination == null )
			{
				return null;
			}
			// Formats are requested with no channel, for video items only; null format entries are
			// skipped.
			IRecordingFormat[] lFormats = lHddDestination.GetSupportedFormats( null, MediaItemType.Video );
			if ( lFormats == null )
			{
				return null;
			}
			ArrayList lStrings = new ArrayList( lFormats.Length );

			foreach ( IRecordingFormat lFormat in lFormats )
			{
				if ( lFormat != null)
				{
					lStrings.Add( lFormat.Name );
				}
			}
			return lStrings.ToArray( typeof( string ) ) as string[];
		}

		public static string[] GetHddQualities( string aFormatName )
		{
			IRecordingDeviceDestination lHddDestination = GetHddDestination();
			if ( lHddDestination == null )
			{
				return null;
			}
			IRecordingFormat[] lFormats = lHddDestination.GetSupportedFormats( null, MediaItemType.Video );
			if ( lFormats == null )
			{
				return null;
			}
			ArrayList lStrings = new ArrayList();

			foreach ( IRecordingFormat lFormat in lFormats )
			{
				// Only the first format whose name matches is used: it yields its qualities as
				// strings, or an empty array when it has none, while no match at all yields null.
				if ( lFormat.Name == aFormatName )
				{
					RecordingQuality[] lQualities = lFormat.SupportedQualities;
					if ( lQualities != null && lQualities.Length > 0 )
					{
						foreach ( RecordingQuality lQuaility in lQualities )
						{
							lStrings.Add( lQuaility.ToString() );
						}
					}
					return lStrings.ToArray( typeof( string ) ) as string[];
				}
			}

			return null;
		}


		public virtual void Dispose()
		{
			// Clean up - remove event sinks etc...
			IPersistenceManager lRecordingTaskPersistenceManager = BasePersistenceManager.GetPersistenceManagerForObject( typeof( SchedulerRecordTask ) );
			if (lRecordingTaskPersistenceManager != null)
			{
				lRecordingTaskPersistenceManager.EnableWatcher = false;
				lRecordingTaskPersistenceManager.ObjectChangeDetected -= new ObjectPersistencyEventHandler( OnOOFRecordingTasksChanged );
				lRecordingTaskPersistenceManager.ObjectCreateDetected -= new ObjectPersistencyEventHandler( OnOOFRecordingTasksChanged );
				lRecordingTaskPersistenceManager.ObjectDeleteDetected -= new ObjectPersistencyEventHandler( OnOOFRecordingTasksChanged );
			}
			// Cached items are disposed here, yet the static array keeps referring to them until
			// another reload replaces it.
			ClearRecordingTaskList();

			// Requires InitializeEventsSink to have run, since the sink field is dereferenced
			// here.
			this.m_EventsSinkControl.RecordingSchedulesChanged -= new RecordingSchedulesChangedHandler(OnRecordingTasksChanged);
			this.m_EventsSinkControl.ReattachOSD -= new EventHandler( this.m_ReattachOSD );
			this.m_EventsSinkControl.DetachOSD -= new EventHandler( this.m_DetachOSD );
			this.m_EventsSinkControl.CurrentObjectChanged -= new CurrentObjectChangedHandler( this.m_CurrentObjectChanged );
			this.m_EventsSinkControl.Dispose();
		}

		public void InitializeEventsSink()
		{
			// The sink receives the OSD and channel delegates as they are at this moment, so
			// handlers added to ReattachOsd, DetachOsd or ChannelChangedSync afterwards are not
			// forwarded.
			this.m_EventsSinkControl = new EventsSink();
			this.m_EventsSinkControl.RecordingSchedulesChanged += new RecordingSchedulesChangedHandler(OnRecordingTasksChanged);
			this.m_EventsSinkControl.ReattachOSD += new EventHandler( this.m_ReattachOSD );
			this.m_EventsSinkControl.DetachOSD += new EventHandler( this.m_DetachOSD );
			this.m_EventsSinkControl.CurrentObjectChanged += new CurrentObjectChangedHandler( this.m_CurrentObjectChanged );
		}

		public void OnRecordingTasksChanged(IObjectID id)
		{
			logger.Info( "Re-loading recording tasks." );
			// Serialises reloads on this instance only; the task list it replaces is static and
			// shared by all instances.
			lock(this)
			{
				try
				{
					IQuery lQuery = new Query(typeof(SchedulerRecordTask));
					IQueryResult lQueryResult = lQuery.Execute();

					// A null result leaves the previous list and running count untouched.
					if (lQueryResult == null)
						return;

					IObjectID lFreshEPGEntryID = null;
					IObjectID lFreshObjectID = null;
					
					// Old items are disposed before the new list is built, so RecordingTaskItems
					// returns disposed items until the assignment below.
					ClearRecordingTaskList();

					ArrayList lRecordingTaskItems = new ArrayList(lQueryResult.Count);

					int Active = 0;

					foreach (SchedulerRecordTask srt in lQueryResult)
					{
						PMCRecordingTaskItem tmpItem = new PMCRecordingTaskItem(srt);
						// When a changed ID is given, the matching task's object and EPG entry IDs
						// are kept to pass to ScheduledRecordingChanged; otherwise both stay null.
						if (id != null)
						{
							if (tmpItem.ObjectID.IsEqual(id))
							{
								lFreshEPGEntryID = tmpItem.EPGEntryID;
								lFreshObjectID = tmpItem.ObjectID;
							}
						}

						lRecordingTaskItems.Add(tmpItem);
						if (tmpItem.IsRunning)
							Active++;
					}

					m_aRecordingTaskItems = lRecordingTaskItems.ToArray(typeof(PMCRecordingTaskItem)) as PMCRecordingTaskItem[];


					// Only the direction of the change matters: going from 1 to 3 running tasks
					// raises RecordingStarted once, and from 2 to 0 raises RecordingStopped once;
					// an equal count raises neither.
					if (Active > m_aActiveRecordingsNumber)
					{
						if (m_RecordingStarted != null)
						{
							m_RecordingStarted(this,EventArgs.Empty);
						}
					}
					
					if (Active < m_aActiveRecordingsNumber)
					{
						if (m_RecordingStopped != null)
						{
							m_RecordingStopped(this,EventArgs.Empty);
						}
					}
					m_aActiveRecordingsNumber = Active;

					if (m_ScheduledRecordingChanged != null)
					{
						m_ScheduledRecordingChanged(lFreshObjectID, lFreshEPGEntryID);
					}
				}
				catch(Exception ex)
				{
					// Any failure, including one thrown by a subscriber, is logged and the reload
					// stops where it failed.
					logger.Error("Failed to reload recording task list.", ex); 
				}
			}
		}

		public PMCRecordingTaskItem StartInstantRecordingDirectly( bool captureToHdd, TimeSpan duration )
		{
			PMCRecordingTaskItem lPMCRecordingTaskItem = null;
			try
			{	
				// Passing true makes CreateRecordingTask return null when no recorder is free, and
				// the task is then committed only under the General.UsePmcs setting.
				lPMCRecordingTaskItem = CreateRecordingTask(captureToHdd, duration, true);
				
				if (lPMCRecordingTaskItem == null)
				{
					return null;
				}

				// Connection, completion handler and task link are all set up before Start is
				// called.
				RecorderProcess lBusinessProcessRecord = new RecorderProcess();
				lBusinessProcessRecord.IPCConnect();

				lBusinessProcessRecord.WorkerDone += new EventHandler( this.OnRecordingDone );

				lPMCRecordingTaskItem.SetRecorderTask(lBusinessProcessRecord);
				lBusinessProcessRecord.Start();
			}
			catch (Exception ex)
			{
				// Any failure in creating or starting returns null, even if the task was already
				// created.
				logger.Error("Failed to start instant recording.", ex);
				return null;
			}
			return lPMCRecordingTaskItem;
		}

		private void OnRecordingDone( object sender, EventArgs e )
		{
			// Aborts only the first cached task whose end time has passed, whichever process
			// finished.
			foreach( PMCRecordingTaskItem aTaskItem in RecordingTaskItems )
			{
				if ( aTaskItem.EndTime <= DateTime.Now )
				{
					aTaskItem.Abort( true );
					return;
				}
			}
		}

		public static bool StopRecording( IPlayer aPlayer, bool instantRecordingOnly )
		{
			ICollection collection = ComponentGroupHelper.GetComponents(aPlayer, typeof(IRecorder));
			if (collection != null)
			{
				foreach (IRecorder recorder in collection)
				{
					if ((recorder != null) &&
						 recorder.IsRecording() &&
						 recorder.Task != null)
					{
						// With instantRecordingOnly false any recording task qualifies; with true
						// only tasks carrying the InstantRecording flag do.
						if (instantRecordingOnly == false ||
							(((uint)recorder.Task.RecordFlags & (uint)SchedulerRecordTaskFlags.InstantRecording) > 0))
						{
							// After stopping, stop commands carrying the task ID are sent and the
							// task is deleted and committed; only the first matching recorder is
							// handled.
							recorder.StopRecording();
							EventManager.Instance.SendMessage("Command.Recorder.Stop",recorder.Task.ObjectID.IDToString());
							EventManager.Instance.SendMessage("Command.Task.Stop",recorder.Task.ObjectID.IDToString());
							recorder.Task.Delete();
							recorder.Task.Commit();
							return true;
						}
					}
				}
			}

			return false;
		}
		public PMCRecordingTaskItem CreateRecordingTask( bool captureToHdd, TimeSpan duration, bool instantRecording )
		{
			// Instant recordings need an idle recorder now; non-instant tasks skip this check.
			if ( instantRecording == true && HaveFreeRecorders() == false )
			{
				return null;
			}

			SchedulerRecordTask lRecordTask = null;

			// A player that acts as a task factory creates the task; otherwise a plain task is
			// built with the player's name as descriptor and the current object, if it is a
			// Channel, as channel.
			ISchedulerTaskFactory lScheduler = PlayerProcess.Instance.Player as ISchedulerTaskFactory;

			if ( lScheduler != null )
			{
				lRecordTask = lScheduler.CreateTask( typeof(SchedulerRecordTask) ) as SchedulerRecordTask;
			}
			else
			{
				lRecordTask = new SchedulerRecordTask();
                if( PlayerProcess.Instance.Player != null )
                {
				    lRecordTask.ChannelDescriptorID = PlayerProcess.Instance.Player.Name;
                }
				lRecordTask.Channel = PlayerProcess.Instance.CurrentObject as Channel;
			}


			lRecordTask.Creator = "PMC";
			// Ticks of local now with unspecified kind are treated as local by ToUniversalTime, so
			// the start is the current moment in UTC.
			lRecordTask.StartTime = new DateTime( DateTime.Now.Ticks ).ToUniversalTime();
			lRecordTask.Duration = duration;
			lRecordTask.Type = SchedulerTaskType.RunOnce;
			lRecordTask.RecordingDeviceDestination = ChannelPlayerFacade.GetDestinationByName( captureToHdd ? ChannelPlayerFacade.DEST_FILE_WRITER : ChannelPlayerFacade.DEST_DVD_RECORDER, lRecordTask.Channel );
			lRecordTask.SyncFromEPG = false;
			lRecordTask.SyncTimeFromEPG = false;
			// The flag is set for every task here and cleared again below for non-instant ones.
			lRecordTask.RecordFlags |= SchedulerRecordTaskFlags.InstantRecording;
			lRecordTask.RecordingStartPadding = TimeSpan.Zero;
			lRecordTask.RecordingEndPadding = TimeSpan.Zero;
			
			if ( instantRecording == true )
			{
				// Instant recordings always use high quality and no explicit format.
				lRecordTask.Quality = RecordingQuality.High;
				lRecordTask.Format = null;
				lRecordTask.RecordFlags |= SchedulerRecordTaskFlags.InstantRecording;
			}
			else
			{
				if ( captureToHdd )
				{
					// Settings text is parsed case-insensitively; a missing or unknown value falls
					// back to High.
					lRecordTask.Quality = GetQualityFromString( BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.Instance.GetProperty( "Capture.Quality" ) );
					lRecordTask.Format = ChannelPlayerFacade.GetFormatByName( lRecordTask.RecordingDeviceDestination, lRecordTask.Channel, BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.Instance.GetProperty( "Capture.Format" ) );
				}
				else
				{
					lRecordTask.Quality = GetQualityFromString( BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.Instance.GetProperty( "General.DVDBurner.Quality" ) );
					lRecordTask.Format = ChannelPlayerFacade.GetFormatByName( lRecordTask.RecordingDeviceDestination, lRecordTask.Channel, BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.Instance.GetProperty( "General.DVDBurner.Format" ) );
				}
				lRecordTask.RecordFlags &= ~SchedulerRecordTaskFlags.InstantRecording;
			}
			lRecordTask.Create();

			// Instant tasks stay uncommitted unless General.UsePmcs is true; it defaults to false
			// when unset.
			if ( instantRecording == false || BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.Instance.GetPropertyAsBool( "General.UsePmcs", false ) )
			{
				lRecordTask.Commit();
			}

			return new PMCRecordingTaskItem( lRecordTask );
		}

		public static PMCRecordingTaskItem[] RecordingTaskItems
		{
			get
			{
				return m_aRecordingTaskItems;
			}
		}

		public IntPtr EventSinkHandle
		{
			get
			{
				// Valid only after InitializeEventsSink.
				return m_EventsSinkControl.Handle;
			}
		}

		private RecordingQuality GetQualityFromString( string aQuality )
		{
			try
			{
				// For example "high" or "HIGH" both parse; null, empty or unknown names end in the
				// catch.
				return ( RecordingQuality )Enum.Parse( typeof( RecordingQuality ), aQuality, true );
			}
			catch
			{
				return RecordingQuality.High;
			}
		}

		private void ClearRecordingTaskList()
		{
			if (m_aRecordingTaskItems != null)
			{
				foreach(PMCRecordingTaskItem lTask in m_aRecordingTaskItems)
				{
					if (lTask != null)
					{
						lTask.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Called from the persistence watcher; once the sink exists, the ID is queued on it and a
		/// window message is posted so the reload runs on the sink's thread rather than the watcher's.
		/// </summary>
		private void OnOOFRecordingTasksChanged( object sender, ObjectPersistencyEventArgs e )
		{
			if (m_EventsSinkControl == null)
				return;

			// Without event args nothing is queued, but the reload is still posted.
			if (e != null)
				m_EventsSinkControl.AddId(e.ObjectID);

			logger.Info( "Tasks changed event." );
			// Posting returns at once, so the watcher thread does not wait for the reload.
			Messages.PostMessage( m_EventsSinkControl.Handle, EventsSink.WM_RELOAD_REC_TASKS, IntPtr.Zero, IntPtr.Zero );
		}

		private bool HaveFreeRecorders()
		{
			// No player means no free recorder, so instant recording is refused.
			if ( PlayerProcess.Instance.Player == null )
			{
				return false;
			}
			ICollection collection = ComponentGroupHelper.GetComponents( PlayerProcess.Instance.Player, typeof( IRecorder ) );
			if ( collection != null )
			{
				foreach ( IRecorder recorder in collection )
				{
					// One idle recorder is enough; recorders that are recording are passed over.
					if ( ( recorder != null ) && !recorder.IsRecording() )
					{
						return true;
					}
				}
			}
			return false;
		}

		internal static SchedulerRecordTask GetActiveRecordingTask( IPlayer aPlayer )
		{
			ICollection collection = ComponentGroupHelper.GetComponents(aPlayer, typeof(IRecorder));
			if (collection != null)
			{
				foreach (IRecorder recorder in collection)
				{
					if ((recorder != null) &&
						 recorder.IsRecording())
					{
						// The first recording recorder wins, and its Task may be null.
						return recorder.Task;
					}
				}
			}

			return null;
		}

		public static bool CanRecordChannel( Channel aChannel )
		{
			return RecorderHelper.HasRecorders( aChannel );
		}

		private static IRecordingDeviceDestination GetHddDestination()
		{
			// Picks the first registered destination named as the file writer; with none,
			// hard-disk format queries return null.
			ArrayList lDestinations = PluginManager.Instance.FindComponents( typeof( IRecordingDeviceDestination ) );
			if ( lDestinations == null )
			{
				return null;
			}
			foreach ( IRecordingDeviceDestination lDestination in lDestinations )
			{
				if ( lDestination.Name == ChannelPlayerFacade.DEST_FILE_WRITER )
				{
					return lDestination;
				}
			}
			return null;
		}
	}
}
