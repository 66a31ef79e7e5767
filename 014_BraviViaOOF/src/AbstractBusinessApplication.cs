/*
 * Keeps a stack of business processes, the top one being current, and announces each push and pop
 * through ProcessStackChanged. StartProcess pushes a process and subscribes to its ProcessEnding
 * before starting it. When that top process ends, HandleProcessEnd unsubscribes and pops it.
 * Object creation asks the registered persistence managers first and otherwise constructs the type
 * directly.
 */
using System;
using System.Collections;



namespace BraviVia.OOF
{
	/// <summary>
	/// Summary description for AbstractBusinessApplication.
	/// </summary>
	public abstract class AbstractBusinessApplication : PersistenceManagerContainer, IBusinessApplication
	{
		Stack _processStack = null;
		EventHandler _processEndHandler = null;

		public AbstractBusinessApplication()
		{
			_processStack = new Stack();
			_processEndHandler = new EventHandler(HandleProcessEnd);

			// Initialize is virtual and runs from the base constructor, so an override runs before
			// any derived constructor body.
			Initialize();
		}

		protected virtual void Initialize()
		{
		}

		public IBusinessProcess CurrentProcess
		{
			get
			{
				if (_processStack.Count == 0)
				{
					return null;
				}
				return _processStack.Peek() as IBusinessProcess;
			}
		}

		public abstract void Run();

		public virtual void StartProcess(IBusinessProcess process)
		{
			_processStack.Push(process);
			// The subscription goes through CurrentProcess and so relies on the push above; the
			// stack event fires before Start, so listeners see the new process before it runs.
			CurrentProcess.ProcessEnding += _processEndHandler;
			RaiseProcessStackChanged(ApplicationProcessStackChangedReason.ProcessStarted);

			process.Start();
		}

		public virtual void StopCurrentProcess()
		{
			if (CurrentProcess != null)
			{
				CurrentProcess.Stop();
			}
		}

		#region Event handling

		public event ApplicationProcessStackChangedEventHandler ProcessStackChanged;
		#endregion

		private void HandleProcessEnd(Object sender, EventArgs args)
		{
			IBusinessProcess process = sender as IBusinessProcess;
			if (process == null)
			{
				return;
			}
			// Only the top process is popped; an ending process lower in the stack is ignored and
			// keeps its subscription.
			if (process == CurrentProcess)
			{
				process.ProcessEnding -= _processEndHandler;
				_processStack.Pop();
				RaiseProcessStackChanged(ApplicationProcessStackChangedReason.ProcessStopped);
			}
		}
		private void RaiseProcessStackChanged(ApplicationProcessStackChangedReason reason)
		{
			try
			{
				ApplicationProcessStackChangedEventArgs args = new ApplicationProcessStackChangedEventArgs(reason);
				ProcessStackChanged(this, args);
			}
			catch (Exception)
			{
			}
		}

		public override IPersistentObject CreateObject(Type type)
		{
			IPersistentObject obj =  base.CreateObject(type);
			if (obj != null)
			{
				return obj;
			}
			// Without a registered manager the type is built through its parameterless
			// constructor; a type that is not an IPersistentObject yields null.
			return Activator.CreateInstance(type) as IPersistentObject;
		}
	}
}
