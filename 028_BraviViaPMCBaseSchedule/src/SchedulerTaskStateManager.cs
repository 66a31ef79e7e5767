using BraviVia.OOF;
using BraviVia.PMC.Base;
using System;
using System.Collections;

namespace BraviVia.PMC.Base.Schedule
{
	/// <summary>
	/// Keeps one state per persisted task of the given type and registers with the state manager
	/// only those that count as signaled.
	/// </summary>
	public class SchedulerTaskStateManager
	{
		private ArrayList _taskStates;
		private IPersistenceManager _persistenceManager = null;
		private Type _type;
		private ObjectPersistencyEventHandler _handlerObjectCreated;
		private ObjectPersistencyEventHandler _handlerObjectChanged;
		private ObjectPersistencyEventHandler _handlerObjectDeleted;
		private bool _watchAllStates = false;

		public SchedulerTaskStateManager(Type type)
		{
			_type = type;
			_taskStates = new ArrayList();
			_handlerObjectCreated = new ObjectPersistencyEventHandler(OnObjectCreated);
			_handlerObjectChanged = new ObjectPersistencyEventHandler(OnObjectChanged);
			_handlerObjectDeleted = new ObjectPersistencyEventHandler(OnObjectDeleted);
		}

		/// <summary>
		/// Existing tasks are loaded before subscribing; without a persistence manager for the type
		/// nothing is tracked.
		/// </summary>
		public void Start()
		{
			if (PersistenceManager == null)
				return;

			AddExistingTasks();
			PersistenceManager.ObjectCreateDetected += _handlerObjectCreated;
			PersistenceManager.ObjectChangeDetected += _handlerObjectChanged;
			PersistenceManager.ObjectDeleteDetected += _handlerObjectDeleted;
		}

		/// <summary>
		/// Unsubscribes first so no event can add a state while the list is being emptied.
		/// </summary>
		public void Stop()
		{
			if (PersistenceManager == null)
				return;

			PersistenceManager.ObjectCreateDetected -= _handlerObjectCreated;
			PersistenceManager.ObjectChangeDetected -= _handlerObjectChanged;
			PersistenceManager.ObjectDeleteDetected -= _handlerObjectDeleted;
			RemoveTasks();
		}

		/// <summary>
		/// Gets or sets a value indicating whether we watch all states. Default is false, which only watches for running tasks, for instance
		/// </summary>
		public bool WatchAllStates
		{
			set { _watchAllStates = value; }
			get { return _watchAllStates; }
		}

		public ArrayList TaskStates
		{
			get
			{
				return _taskStates;
			}
		}

		private IPersistenceManager PersistenceManager
		{
			get
			{
				if (_persistenceManager == null)
				{
					_persistenceManager = BraviVia.OOF.BasePersistenceManager.GetPersistenceManagerForObject(_type);
				}

				return _persistenceManager;
			}
		}

		/// <summary>
		/// A create for a task that is already tracked is treated as an update and ignored, so no
		/// duplicate state is added.
		/// </summary>
		private void OnObjectCreated(object sender, ObjectPersistencyEventArgs args)
		{
			/// Check for correct type
			AbstractSchedulerTask task = args.Object as AbstractSchedulerTask;
			if (task == null)
			{
				return;
			}

			/// When object exist, ignore since this is an update to existing object
			SchedulerTaskState existingState = GetStateFromObjectID(args.ObjectID);
			if (existingState != null)
				return;

			/// None existing so we can add this by default
			AddTask(task);
		}

		/// <summary>
		/// Only tracked tasks are handled; each change re-evaluates the status and adds or removes
		/// the state, so the busy state follows the task status.
		/// </summary>
		private void OnObjectChanged(object sender, ObjectPersistencyEventArgs args)
		{
			/// Check for correct type
			AbstractSchedulerTask task = args.Object as AbstractSchedulerTask;
			if (task == null)
			{
				return;
			}

			/// When object doesn't exist, ignore since this isn't yet visible for us
			SchedulerTaskState existingState = GetStateFromObjectID(args.ObjectID);
			if (existingState == null)
				return;

			/// We need to verify if a state change has occurred
			if (IsSignaled(task))
			{
				/// Add state as signaled
				StateManager.Instance.AddState(existingState);
			}
			else
			{
				/// Remove state as signaled
				StateManager.Instance.RemoveState(existingState);
			}
		}

		/// <summary>
		/// The task state is reset before the entry is dropped from both the state manager and the
		/// local list.
		/// </summary>
		private void OnObjectDeleted(object sender, ObjectPersistencyEventArgs args)
		{
			/// When object doesn't exist, ignore since this isn't yet visible for us
			SchedulerTaskState existingState = GetStateFromObjectID(args.ObjectID);
			if (existingState == null)
			{
				return;
			}

			/// Always remove state as signaled
			existingState.Task.State = ObjectState.StateNone; /// Reset state
			StateManager.Instance.RemoveState(existingState);
			TaskStates.Remove(existingState);
		}

		/// <summary>
		/// Adds all existing tasks
		/// </summary>
		private void AddExistingTasks()
		{
			IQuery query = new Query(PersistenceManager.ObjectType);
			IQueryResult result = query.Execute();

			// Every result item is cast to AbstractSchedulerTask, so the query must only return
			// that type or the loop throws.
			foreach (AbstractSchedulerTask task in result)
			{
				AddTask(task);
			}
		}

		/// <summary>
		/// Removes all existing tasks
		/// </summary>
		private void RemoveTasks()
		{
			// Always takes the first entry until the list is empty, which avoids modifying a list
			// under enumeration.
			while (TaskStates.Count > 0)
			{
				StateManager.Instance.RemoveState(TaskStates[0] as IState);
				TaskStates.RemoveAt(0);
			}
		}

		/// <summary>
		/// Every task is tracked, but only signaled ones are reported as busy.
		/// </summary>
		private void AddTask(AbstractSchedulerTask task)
		{
			/// New task so we can add
			SchedulerTaskState state = new SchedulerTaskState(task);
			TaskStates.Add(state);
			if (IsSignaled(task) == true)
			{
				StateManager.Instance.AddState(state);
			}
		}

		private SchedulerTaskState GetStateFromObjectID(IObjectID id)
		{
			foreach (SchedulerTaskState state in TaskStates)
			{
				if (state.Task.ObjectID.IsEqual(id) == true)
				{
					return state;
				}
			}

			return null;
		}

		/// <summary>
		/// With WatchAllStates every task counts; otherwise only preparingToRun, waitingForRuntime
		/// and running do.
		/// </summary>
		private bool IsSignaled(AbstractSchedulerTask task)
		{
			return WatchAllStates || task.Status == SchedulerTaskStatus.preparingToRun || task.Status == SchedulerTaskStatus.waitingForRuntime || task.Status == SchedulerTaskStatus.running;
		}
	}
}
