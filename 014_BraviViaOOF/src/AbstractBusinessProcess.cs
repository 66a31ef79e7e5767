/*
 * Base for a business process that can start and stop, exposes named actions and owns its own set
 * of persistence managers. Start and Stop wrap StartImplementation and StopImplementation with the
 * ProcessStarting and ProcessEnding events, and Stop raises ProcessEnding while IsRunning still
 * reports true. Manager lookup and object creation try this process's container first and then
 * walk up the parent chain. Commit and Rollback touch only the process's own container.
 */
using System;
using System.Collections;



namespace BraviVia.OOF
{
	/// <summary>
	/// Summary description for AbstractBusinessProcess.
	/// </summary>
	public abstract class AbstractBusinessProcess : System.ComponentModel.Component, IBusinessProcess, ITransactionObject
	{
		IBusinessProcess _parentProcess = null;
		PersistenceManagerContainer _persistenceManagerContainer = null;

		// Fields
		string   _name = null;
		protected bool _isRunning = false;

		public AbstractBusinessProcess()
		{
			_persistenceManagerContainer = new PersistenceManagerContainer();

			// Every other constructor chains to this one, so Initialize runs while Name and
			// ParentProcess are still null.
			Initialize();
		}

		public AbstractBusinessProcess(string name) : this()
		{
			_name = name;
		}

		public AbstractBusinessProcess(IBusinessProcess parentProcess) : this()
		{
			_parentProcess = parentProcess;
		}

		public AbstractBusinessProcess(string name, IBusinessProcess parentProcess) : this(name)
		{
			_parentProcess = parentProcess;
		}

		#region IDisposable support
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Deactivate runs only on explicit disposal, not when disposing is false.
				Deactivate();
			}
			base.Dispose( disposing );
		}
		#endregion

		public IBusinessProcess ParentProcess
		{
			get
			{
				return _parentProcess;
			}
		}

		public IBusinessProcess RootProcess 
		{
			get
			{
				// Climbs ParentProcess links until one has no parent; a process without a parent
				// returns itself.
				IBusinessProcess process = this;

				while (process.ParentProcess != null)
				{
					process = process.ParentProcess;
				}
				return process;
				
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public ICollection Actions
		{
			get
			{
				return (GetActions());
			}
		}

		protected virtual ICollection GetActions()
		{
			// The base process has no actions, so Actions is null and GetAction returns null until
			// a subclass overrides this.
			return null;
		}

		public IActionModel GetAction(string name)
		{
			// Removes every occurrence of the runtime type name plus a dot, so in a class
			// OrderProcess the name "OrderProcess.Save" is looked up as "Save"; the first action
			// whose Name matches exactly wins.
			name = name.Replace(this.GetType().Name + ".", "");
			ICollection actions = Actions;
			if (actions == null || actions.Count == 0)
			{
				return null;
			}
			foreach (IActionModel action in actions)
			{
				if (action.Name == name)
				{
					return action;
				}
			}
			return null;
		}

		protected void RaiseActionsChangedEvent()
		{
			if (ActionsChanged != null)
			{
				try
				{
					ActionsChanged(this, EventArgs.Empty);
				}
				catch
				{
				}
			}
		}

		public virtual void Initialize()
		{
		}

		public bool IsRunning()
		{
			return _isRunning;
		}

		public void Start()
		{
			_isRunning = true;
			RaiseProcessStarting();
			StartImplementation();
		}

		public virtual void Activate()
		{
		}

		public virtual void Deactivate()
		{
		}

		public virtual void StartImplementation()
		{
		}

		public void Stop()
		{
			StopImplementation();
			// ProcessEnding comes after StopImplementation and before the running flag is cleared;
			// the application's stack handler pops the process during this call.
			RaiseProcessEnding();
			_isRunning = false;
		}

		public virtual void StopImplementation()
		{
		}
		

		#region Event handling

		public event System.EventHandler ProcessEnding; 
		
		public event System.EventHandler ProcessStateChanged;
		
		public event System.EventHandler ProcessStarting;

		public event System.EventHandler ActionsChanged;
		#endregion

		protected void RaiseProcessStarting()
		{
			if (ProcessStarting != null)
			{
				try
				{
					ProcessStarting(this, EventArgs.Empty);
				}
				catch (Exception)
				{
				}
			}
		}

		protected void RaiseProcessStateChanged()
		{
			if (ProcessStateChanged != null)
			{
				try
				{
					ProcessStateChanged(this, EventArgs.Empty);
				}
				catch (Exception)
				{
				}
			}
		}

		protected void RaiseProcessEnding()
		{
			if (ProcessEnding != null)
			{
				try
				{
					ProcessEnding(this, EventArgs.Empty);
				}
				catch (Exception)
				{
				}
			}
		}

		public void ConnectAll(DbConnection connection)
		{
			_persistenceManagerContainer.ConnectAll(connection);
		}

		public void AddPersistenceManager(IPersistenceManager pm)
		{
			_persistenceManagerContainer.AddPersistenceManager(pm);
		}

		public IPersistenceManager GetPersistenceManagerForObject(Type type)
		{
			IPersistenceManager pm = _persistenceManagerContainer.GetPersistenceManagerForObject(type);
			if (pm != null)
			{
				return pm;
			}

			// The fallback reaches only parents that derive from this class; any other
			// IBusinessProcess parent ends the search with null.
			if (_parentProcess != null && _parentProcess is AbstractBusinessProcess)
			{
				return (_parentProcess as AbstractBusinessProcess).GetPersistenceManagerForObject(type);
			}

			return null;
		}
		
		public IPersistentObject CreateObject(Type type)
		{
			IPersistentObject obj = _persistenceManagerContainer.CreateObject(type);
			if (obj != null)
			{
				return obj;
			}

			// Each parent repeats this lookup, so direct construction happens only after every
			// container up the chain of AbstractBusinessProcess parents lacks a manager for the
			// type.
			if (_parentProcess != null && _parentProcess is AbstractBusinessProcess)
			{
				return (_parentProcess as AbstractBusinessProcess).CreateObject(type);
			}

			return Activator.CreateInstance(type) as IPersistentObject;
		}

		public void Commit()
		{
			_persistenceManagerContainer.Commit();
		}

		public void Rollback()
		{
			_persistenceManagerContainer.Rollback();
		}
	}
}
